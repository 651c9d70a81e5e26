/*
 * Prints one table row per competitor in a competitor list, filling in the bib, name, birth data,
 * nation, club, an optional class and the events entered. The constructor sets seven column widths
 * on rt_Template and sets LineCount to the list size. The line-based base class then asks
 * GetCurrentLine for the row at CurrentLineIndex. Column widths and the international-printout
 * switches match CompetitorlistHeaderBlock, so the two must change together.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;

namespace norririo.Printing.Competitorlist
{
    public class CompetitorlistContentBlock : TableLinebasedPrintBlock
    {
        public CompetitorlistContentBlock(Competition competition, List<Competitor> competitors, PrintOptions options)
        {
            this.competition = competition;
            _options = options;
            Type = PrintBlockType.Content;

            _competitors = competitors;

            rt_Template = new RenderTable();
            // International printouts widen the name column (8 instead of 5 inches) and the birth
            // column (5 instead of 1.5), and shrink the club column to 1 inch because the club
            // cell is blanked there.
            rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
            rt_Template.Cols[1].Width = competition.IsInternationalPrintout ? new Unit(8, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
            rt_Template.Cols[2].Width = competition.IsInternationalPrintout ? new Unit(5, UnitTypeEnum.Inch) : new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[4].Width = competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(6, UnitTypeEnum.Inch);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[6].Width = competition.IsInternationalPrintout ? new Unit(4, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);

            rt_Template.BreakAfter = BreakEnum.None;
            // There is one line per competitor, and GetCurrentLine indexes _competitors with
            // CurrentLineIndex, so that index must stay below this count.
            LineCount = competitors.Count;


        }

        public Competition competition { get; set; }

        public override RenderObject GetCurrentLine()
        {
            Competitor competitor = _competitors[CurrentLineIndex];

            if(this.competition.BibsOfficial)
            {
                rt_Data.Cells[0, 0].RenderObject = PrintHelper.getCompetitorBib(competitor);
            } else
            {
                // A single space fills the bib cell when bibs are not official, matching the blank
                // bib heading.
                rt_Data.Cells[0, 0].RenderObject = new RenderText(" ", boldFont);
            }

            

            rt_Data.Cells[0, 1].RenderObject = new RenderText(competitor.GetGdprFilteredName(_options.IgnoreGdpr), boldFont);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(competitor, _options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 3].RenderObject = new RenderText(NationText.ToSelectedNationText(competitor), defaultfont);
            rt_Data.Cells[0, 4].RenderObject = new RenderText(competitor.Club == null || competition.IsInternationalPrintout ? " " : competitor.Club.GetNameWithSuffix(),
                defaultfont);
            if(_options.ClassColumn)
            {
                rt_Data.Cells[0, 5].RenderObject = new RenderText(competitor.BestFittingClassShort, defaultfont);
            }
            string events = "";

            

            // Collects every entry that should name an event: relay participations, the multi
            // entries of the competitor's teams, qualifying single entries and the competitor's
            // own multi entries.
            List<Entry> x = new List<Entry>();
            x.AddRange(competitor.getRelayParticipations());

            List<Competitor> competitorTeams = competitor.getCompetitorTeams();
            x.AddRange(competitorTeams.SelectMany(ct => ct.MultiEntries)); // entry to competitors team

            foreach (SingleEntry se in competitor.SingleEntries)
            {
                // A single entry is kept if none of its parents has a multi entry, or if some
                // parent's multi entry is a team entry. Single entries under any other multi entry
                // are dropped here, so their event appears only through competitor.MultiEntries,
                // added below.
                if (se.Parents.Where(p => p.MultiEntry != null).Count() == 0)
                {
                    x.Add(se);
                } else if (se.Parents.Any(p => p.MultiEntry != null && p.MultiEntry.isTeamEntry))
                {
                    x.Add(se);
                }

                
            }

            x.AddRange(competitor.MultiEntries);

            // Entries are sorted by event order, reduced to short names and deduplicated. For
            // example, one entry in "LJ" (order 1) and two in "100m" (order 2) give "LJ, 100m".
            events += MoreLinq.MoreEnumerable.ToDelimitedString(x.OrderBy(e => e.Round.Event.Order).Select(e => e.Round.Event.Short).Distinct(), ", ");


            rt_Data.Cells[0, 6].RenderObject = new RenderText(events, defaultfont);

            rt_Data.Cells[0, 2].RenderObject.Style.Spacing = normalLineOffset;
            
            if (_options.SpeakerComment)
            {
                // The speaker comment goes in the second row and spans three columns, from name to
                // nation.
                rt_Data.Cells[1, 1].RenderObject = new RenderText(competitor.SpeakerComment, defaultfont);
                rt_Data.Cells[1, 1].SpanCols = 3;
            }

            return rt_Data;
        }

        private readonly List<Competitor> _competitors;
        private PrintOptions _options;

    }
}
