/*
 * Prints an entry overview with one print-block line per competitor, taken from a list the caller
 * has already ordered and drawn as rows of a six-column table. The constructor sets the column
 * widths and sets LineCount to the list size. For each line the base class calls GetCurrentLine
 * with CurrentLineIndex pointing at the competitor to render. Each call fills rt_Data with the
 * competitor's bib, name, birth year and gender, entry count and one row per first-round entry,
 * then with rows for multi entries of the competitor's teams. The first line also carries a
 * heading.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;


namespace norririo.Printing.EntryOverviewlist
{

    public class EntryOverviewlistContentSingleBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// CurrentLineIndex indexes this list directly, and LineCount is copied from its Count
        /// once, in the constructor.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;
        /// <summary>
        /// Appended after the localized heading text on the first line; empty by default.
        /// </summary>
        private readonly string _cls = "";
        public Club Club { get; set; }
        public EntryOverviewlistContentSingleBlock(List<Competitor> competitors, string keyclass = "")
        {
            orderedCompetitors = competitors;
            _cls = keyclass;
            this.Type = PrintBlockType.Content;
            this.LineCount = orderedCompetitors.Count;

            // Columns are 0 bib, 1 name, 2 birth year and gender, 3 entry count, 4 event, 5 entry
            // value; the widths add up to 21.5 cm.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(6.0, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(3.0, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(3.0, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(6.0, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(2.0, UnitTypeEnum.Cm);
        }

        public override RenderObject GetCurrentLine()
        {
            // Counts the rows written into rt_Data for this competitor; the competitor's own row
            // is 0, or 2 when the heading and spacer come first.
            int rowindex = 0;
            Competitor teamcompetitor = orderedCompetitors[CurrentLineIndex];

            List<Entry> entries = new List<Entry>();

            // Takes single entries with no parent holding a multi entry. The next line adds those
            // with at least one non-relay multi entry parent. The two sets are disjoint, and an
            // entry whose only multi entry parents are relays is left out.
            entries.AddRange(teamcompetitor.SingleEntries.Where(e => e.Parents.Where(p => p.MultiEntry != null).Count() == 0));
            entries.AddRange(teamcompetitor.SingleEntries.Where(e => e.Parents.Any(p => p.MultiEntry != null && !p.MultiEntry.Round.Event.IsRelayEvent)));
            // Drops entries of any round that has a previous round, so only first rounds remain.
            // This runs before the multi entries are added, so those are kept whatever their
            // round.
            entries.RemoveAll(r => r.Round.PreviousRound != null);

            entries.AddRange(teamcompetitor.MultiEntries);

            // Multi entries of every team returned for this competitor; they are printed after the
            // events with the team name and event short name.
            List<MultiEntry> QualiPoints = teamcompetitor.getCompetitorTeams().SelectMany(g => g.MultiEntries).ToList();

            // Only the first competitor gets the heading and a spacer row, which moves its own row
            // down to index 2.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[rowindex, 0].RenderObject = new RenderText($"{NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes")} {_cls}", PrintBlock.bigBoldFont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
                rt_Data.Cells[rowindex, 0].SpanCols = 3;
                rowindex++;

                rt_Data.Cells[rowindex, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
                rowindex++;
            }

            // Without official bibs the bib column gets a blank bold placeholder so the cell is
            // not empty.
            if (teamcompetitor.Competition.BibsOfficial)
            {
                rt_Data.Cells[rowindex, 0].RenderObject = PrintHelper.getCompetitorBib(teamcompetitor);
            }
            else
            {
                rt_Data.Cells[rowindex, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont)
                {
                    HorzAlign = AlignHorzEnum.Center
                };
            }
            

            rt_Data.Cells[rowindex, 1].RenderObject = new RenderText(teamcompetitor.Name, PrintBlock.defaultfont)
            {
                HorzAlign = AlignHorzEnum.Left
            };
            // A Yob of 0 or less is treated as unknown and only the gender is printed in brackets;
            // with a year both are shown, separated by a comma.
            if (teamcompetitor.Yob > 0)
            {
                rt_Data.Cells[rowindex, 2].RenderObject = new RenderText($"({teamcompetitor.Yob.ToString()}, {teamcompetitor.GenderShort})", PrintBlock.defaultfont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
            }
            else
            {
                rt_Data.Cells[rowindex, 2].RenderObject = new RenderText($"({teamcompetitor.GenderShort})", PrintBlock.defaultfont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
            }

            string entryCount = $"{NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries")}: {teamcompetitor.EntriesCount(true).ToString()}";
            rt_Data.Cells[rowindex, 3].RenderObject = new RenderText(entryCount, PrintBlock.defaultfont)
            {
                HorzAlign = AlignHorzEnum.Left
            };

            // rowindex is not advanced before the loop, so the first event shares the competitor's
            // row; each later event starts a new row.
            foreach (Entry entry in entries.OrderBy(e => e.Round.Event.Order))
            {
                string eventinfo = entry.Round.Event.Name;
                // The class short name and then the squad name in brackets are appended to the
                // event name when present.
                if (entry.Class != null)
                {
                    eventinfo = $"{eventinfo} {entry.Class.Short}";
                }
                if (entry.Squad != null)
                {
                    eventinfo = $"{eventinfo} ({entry.Squad.PrintName})";
                }
                rt_Data.Cells[rowindex, 4].RenderObject = new RenderText(eventinfo, PrintBlock.defaultfont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
                rt_Data.Cells[rowindex, 5].RenderObject = new RenderText(entry.EntryValueDetail, PrintBlock.defaultfont)
                {
                    HorzAlign = AlignHorzEnum.Right
                };
                // Relay competitors get an extra row under each event, where the relay area spans
                // columns 1 to 4. The spacing then goes on that row's cell instead of the event
                // cell.
                if (teamcompetitor.Type == CompetitorType.Relay)
                {
                    rowindex++;
                    rt_Data.Cells[rowindex, 1].RenderObject = PrintHelper.getRelayArea(entry, true, false);
                    rt_Data.Cells[rowindex, 1].SpanCols = 4;
                }
                if (teamcompetitor.Type == CompetitorType.Relay)
                {
                    rt_Data.Cells[rowindex, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }
                else
                {
                    rt_Data.Cells[rowindex, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }
                rowindex++;
            }

            foreach (MultiEntry entry in QualiPoints)
            {
                rt_Data.Cells[rowindex, 4].RenderObject = new RenderText($"{entry.Competitor.Name} ({entry.Round.Event.Short})", PrintBlock.defaultfont)
                {
                    HorzAlign = AlignHorzEnum.Left
                };
                // Spans columns 4 and 5 because these rows carry no entry value.
                rt_Data.Cells[rowindex, 4].SpanCols = 2;
                rt_Data.Cells[rowindex, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                rowindex++;
            }

            // With nothing listed, rowindex still points at the competitor row, so that row
            // receives the separator line.
            if (entries.Count == 0 && QualiPoints.Count == 0)
            {
                rt_Data.Rows[rowindex].Style.Borders.Bottom = PrintBlock.thinLine;
                rt_Data.Cells[rowindex, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            {
                // Here rowindex is one past the last row written, hence rowindex - 1. Relay
                // competitors get no separator line from this block.
                if ((teamcompetitor.Type != CompetitorType.Relay))
                {
                    rt_Data.Rows[rowindex - 1].Style.Borders.Bottom = PrintBlock.thinLine;
                    rt_Data.Cells[rowindex - 1, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }
            }

            return rt_Data;
        }

    }
}
