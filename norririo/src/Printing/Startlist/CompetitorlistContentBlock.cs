/*
 * Prints a competitor list with one row per single competitor who has a bib. Each row shows bib,
 * name, year of birth, nation, club and a comma-separated list of the disciplines the competitor
 * is entered in. The constructor selects and sorts the competitors once. lastindex is a cursor:
 * getContentWithHeight emits a page-sized slice starting from it and advances it, and Height
 * reports the space the remaining rows need.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using MoreLinq;

namespace norririo.Printing.Startlist
{
    public class CompetitorlistContentBlock : PrintBlock
    {
        private readonly List<Competitor> competitors;
        public CompetitorlistContentBlock(Competition competition, ListSorting ls = ListSorting.Bib)
        {
            this.competition = competition;
            this.LineHeight = normalLineHeight;
            this.Type = PrintBlockType.Content;

            //Select different competitors with a bib assigned
            this.competitors = new List<Competitor>(competition.Competitors.Where(e => e.Type == CompetitorType.Single && e.Bib != null));

            // Bib sorting uses int.Parse, so ordering is numeric ("9" before "10") and any
            // non-numeric bib throws. Club sorting uses a null key for competitors without a club,
            // and the default string comparer places those first. Any other ListSorting value
            // keeps the competition's own order.
            switch (ls)
            {
                case ListSorting.Bib:
                    competitors = competitors.OrderBy(e => int.Parse(e.Bib)).ToList();
                    break;
                case ListSorting.Nation:
                    competitors = competitors.OrderBy(e => e.Nation).ToList();
                    break;
                case ListSorting.Club:
                    competitors = competitors.OrderBy(e => e.Club?.Name).ToList();
                    break;
                default:
                    break;
            }

            this.lastindex = 0;
        }

        public Competition competition { get; set; }

        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            double gesamt = 0;
            RenderArea ra = new RenderArea();

            //Setup Table
            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(7, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(5, UnitTypeEnum.Cm);
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;

            // The total starts at one LineHeight before any row, so the budget reserves an extra
            // line. With a height of 3*LineHeight, the totals go 2L then 3L, so two rows print.
            gesamt += LineHeight;

            int rowcounter = 0;

            // There is no guard for an exhausted cursor. Once every competitor is printed, the
            // result is an empty table plus the 3 mm spacer.
            for (int i = lastindex; i < competitors.Count; i++)
            {
                rt.Cells[rowcounter, 0].RenderObject = PrintHelper.getCompetitorBib(competitors[i]);
                rt.Cells[rowcounter, 1].RenderObject = new RenderText(competitors[i].Name, PrintBlock.boldFont);
                rt.Cells[rowcounter, 2].RenderObject = new RenderText(Helper.Format.getShortDate(competitors[i].Yob), PrintBlock.boldFont);
                rt.Cells[rowcounter, 3].RenderObject = new RenderText(norririo.competition.Helper.NationText.ToSelectedNationText(competitors[i]), PrintBlock.defaultfont);
                rt.Cells[rowcounter, 4].RenderObject = new RenderText(competitors[i].Club == null ? " " : competitors[i].Club.Name, PrintBlock.defaultfont);

                string disciplines = "";

                // Disciplines are gathered from relay participations, the multi entries of the
                // competitor's teams, and the competitor's own multi entries. Single entries are
                // also included when they have no parent or have at least one parent whose multi
                // entry is a team entry. Single entries whose parents are all non-team multi
                // entries are left out.
                List<Entry> allentries = new List<Entry>();
                //All Teams for Relay and Multi Teams
                allentries.AddRange(competitors[i].getRelayParticipations());
                var competitorTeams = competitors[i].getCompetitorTeams();
                allentries.AddRange(competitorTeams.SelectMany(ct => ct.MultiEntries));

                foreach (var se in competitors[i].SingleEntries)
                {
                    if (se.Parents.Count == 0)
                    {
                        allentries.Add(se);
                    }
                    else if (se.Parents.Any(p => p.MultiEntry.isTeamEntry))
                    {
                        allentries.Add(se);
                    }
                }

                allentries.AddRange(competitors[i].MultiEntries);
                // Entries are sorted by event order, mapped to the event short name and
                // deduplicated. An event entered in two rounds therefore shows once. MoreLinq's
                // ToDelimitedString joins the names with ", ".
                disciplines += allentries.OrderBy(e => e.Round.Event.Order).Select(e => e.Round.Event.Short).Distinct().ToDelimitedString(", ");
                rt.Cells[rowcounter, 5].RenderObject = new RenderText(disciplines, PrintBlock.defaultfont);

                rt.Cells[rowcounter, 2].RenderObject.Style.Spacing = normalLineOffset;

                gesamt += LineHeight;
                rowcounter++;

                lastindex++;

                if (gesamt >= height)
                    break;
            }

            ra.Children.Add(rt);
            var line = new RenderEmpty();
            line.Height = new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(line);

            return ra;
        }

        public override double Height()
        {
            if (lastindex >= competitors.Count)
                return 0;
            // This is the remaining rows plus one LineHeight, matching the extra line counted at
            // the start of getContentWithHeight.
            return LineHeight * (competitors.Count - lastindex) + LineHeight;
        }
    }
}
