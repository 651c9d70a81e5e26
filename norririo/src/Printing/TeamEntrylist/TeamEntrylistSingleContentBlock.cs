/*
 * Builds the printed content of a team entry list, where each print line is one team entry (a
 * MultiEntry) rendered as a table of its relay members. A club-based block collects the entries of
 * all the club's teams and prints the team competitor's name above each entry. A single-entry
 * block prints one entry without that heading. SetupDefaults fixes the line count, the sorting and
 * the five-column template, and GetCurrentLine then fills rt_Data for the entry at
 * CurrentLineIndex.
 */
using C1.C1Preview;
using MoreLinq;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing.TeamEntrylist
{
    public class TeamEntrylistSingleContentBlock : TableLinebasedPrintBlock
    {
        public TeamEntrylistSingleContentBlock(Club club, PrintOptions po)
        {
            this.Club = club;
            // Flattens the multi entries of every team of the club, in team order and then entry
            // order; keeping the club makes GetCurrentLine add a name heading per entry.
            TeamEntries = Club.Teams.SelectMany(t => t.MultiEntries).ToList();

            SetupDefaults(po);
        }

        public TeamEntrylistSingleContentBlock(MultiEntry teamEntry, PrintOptions po)
        {
            // Club stays null here, so GetCurrentLine omits the per-entry competitor name heading;
            // the matching header block names the team entry's competitor instead.
            TeamEntries = new List<MultiEntry>() { teamEntry };
            SetupDefaults(po);
        }

        protected void SetupDefaults(PrintOptions po)
        {
            this.Type = PrintBlockType.Content;
            // A null print options object falls back to bib sorting.
            CompetitorSorting = po?.CompetitorSorting ?? CompetitorSorting.Bib;
            // Must run after TeamEntries is assigned, as both constructors do; this gives one
            // print line per team entry.
            LineCount = TeamEntries.Count;

            rt_Template = new RenderTable();

            // Star widths are relative: of 15.5 parts, bib gets 1, name 6, year of birth 1, an
            // empty gap 0.5 and the event list 7, which is about 45% of the width.
            rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Star);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Star);
            rt_Template.Cols[2].Width = new Unit(1, UnitTypeEnum.Star);
            rt_Template.Cols[3].Width = new Unit(0.5, UnitTypeEnum.Star);
            rt_Template.Cols[4].Width = new Unit(7, UnitTypeEnum.Star);
        }

        public Club Club { get; set; }
        public List<MultiEntry> TeamEntries { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }

        public override RenderObject GetCurrentLine()
        {
            int row = 0;

            MultiEntry entry = TeamEntries[CurrentLineIndex];

            // Only the club constructor sets Club, so this heading row appears in club lists
            // alone.
            if (Club != null)
            {
                rt_Data.Cells[row, 0].RenderObject = new RenderText(entry.Competitor.Name, PrintBlock.boldFont, AlignHorzEnum.Left);
                rt_Data.Cells[row, 0].SpanCols = 5;
                rt_Data.Rows[row].Height = PrintBlock.normalHeaderHeight;
                row++;
            }

            rt_Data.Cells[row, 0].RenderObject = new RenderText(entry.Round.Event.Name + " (" + entry.Round.Event.getClassesString(false, false, true) + ")", PrintBlock.boldFont, AlignHorzEnum.Left);
            rt_Data.Cells[row, 0].SpanCols = 5;
            rt_Data.Rows[row].Height = PrintBlock.normalHeaderHeight;
            row++;

            var RelayMembers = entry.RelayMembers.ToList();

            // OrderBy on a bool puts false first, so individual competitors precede relay-type
            // competitors in both modes; any other sorting value keeps the members in the entry's
            // own order.
            switch (CompetitorSorting)
            {
                case CompetitorSorting.Bib:
                    RelayMembers = RelayMembers.OrderBy(rm => rm.Competitor.Type == CompetitorType.Relay).ThenBy(rm => rm.Competitor.NumericBib).ThenBy(rm => rm.Competitor.Name).ToList();
                    break;
                case CompetitorSorting.Name:
                    RelayMembers = RelayMembers.OrderBy(rm => rm.Competitor.Type == CompetitorType.Relay).ThenBy(rm => rm.Competitor.Name).ToList();
                    break;
            }

            foreach (RelayMember rm in RelayMembers)
            {
                rt_Data.Cells[row, 0].RenderObject = PrintHelper.getCompetitorBib(rm.Competitor);
                rt_Data.Cells[row, 1].RenderObject = new RenderText(rm.Competitor.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                if (rm.Competitor.Yob > 0)
                {
                    rt_Data.Cells[row, 2].RenderObject = new RenderText(rm.Competitor.Yob.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                }

                // Collects the member's first-round entries (PreviousRound null) in events that
                // have this team event among their parents, ordered by event order.
                List<Entry> entries = rm.Competitor.Entries.Where(e => (e.Round.PreviousRound == null) && e.Round.Event.Parents.Any(p => p.Parent == entry.Round.Event)).OrderBy(e => e.Round.Event.Order).ToList();

                // Column 4 lists the short names of those events, joined by commas, leaving out
                // events flagged IsKiLaSingleCompetitorEvent; column 3 stays empty as a gap.
                rt_Data.Cells[row, 4].RenderObject = new RenderText(string.Join(", ", entries.Where(e => !e.Round.Event.IsKiLaSingleCompetitorEvent).Select(e => e.Round.Event.Short)), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[row, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

                // A relay-type member gets one extra row per relay event, holding the relay area
                // across columns 1 to 4, and the row above it gets top spacing. With two relay
                // events, the second pass applies that spacing to the first relay area row.
                if (rm.Competitor.Type == CompetitorType.Relay)
                {
                    foreach (Entry e in entries.Where(e => e.Round.Event.IsRelayEvent))
                    {
                        rt_Data.Cells[row, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffsetWithTopSpace;

                        if (rt_Data.Cells[row, 4].RenderObject != null)
                        {
                            rt_Data.Cells[row, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffsetWithTopSpace;
                        }

                        row++;
                        rt_Data.Cells[row, 1].RenderObject = PrintHelper.getRelayArea(e, true, false);
                        rt_Data.Cells[row, 1].SpanCols = 4;
                        rt_Data.Cells[row, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                    }
                }
                // Moves past the member's own row, or past its last relay area row.
                row++;
            }

            // Closes the entry with a blank row one normal line high, measured in millimetres.
            RenderEmpty rt_empty = new RenderEmpty(BreakEnum.None);
            rt_empty.Height = new Unit(PrintBlock.normalLineHeight, UnitTypeEnum.Mm);
            rt_Data.Cells[row, 0].RenderObject = rt_empty;
            row++;

            return rt_Data;
        }
    }
}
