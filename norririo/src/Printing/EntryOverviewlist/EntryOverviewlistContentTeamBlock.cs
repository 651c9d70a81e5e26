/*
 * Prints the team section of an entry overview with one print-block line per competitor, taken
 * from a caller-ordered list and drawn as rows of a six-column table. The constructor sets the
 * column widths and copies the list size into LineCount. Each GetCurrentLine call fills rt_Data
 * for the competitor at CurrentLineIndex: bib, name, birth year and gender, start count, one row
 * per entry, then rows for multi entries of the competitor's teams. Entries from all rounds are
 * listed, sorted by event order, event name with class and competitor name. Team events without a
 * class show the event's class list instead. The first line adds a heading.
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

    public class EntryOverviewlistContentTeamBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// CurrentLineIndex reads this list by position; LineCount is taken from its Count once, at
        /// construction.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;
        /// <summary>
        /// Printed after the localized teams heading on the first line; empty unless given.
        /// </summary>
        private readonly string _cls = "";

        public EntryOverviewlistContentTeamBlock(List<Competitor> competitors, string keyclass = "")
        {
            orderedCompetitors = competitors;
            _cls = keyclass;
            this.Type = PrintBlockType.Content;
            this.LineCount = orderedCompetitors.Count;

            // Columns are 0 bib, 1 name, 2 birth year and gender, 3 start count, 4 event, 5 entry
            // value, 21.5 cm in total.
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
            // Next free row in rt_Data; it is 0 for the competitor's row unless the heading and
            // spacer occupy rows 0 and 1.
            int rowindex = 0;
            Competitor teamcompetitor = orderedCompetitors[CurrentLineIndex];

            List<Entry> entries = new List<Entry>();

            // Single entries with no multi entry parent, plus those with at least one non-relay
            // multi entry parent. The two conditions exclude each other, so nothing is added
            // twice. No round filter is applied, so later rounds are listed too.
            entries.AddRange(teamcompetitor.SingleEntries.Where(e => e.Parents.Where(p => p.MultiEntry != null).Count() == 0));
            entries.AddRange(teamcompetitor.SingleEntries.Where(e => e.Parents.Any(p => p.MultiEntry != null && !p.MultiEntry.Round.Event.IsRelayEvent)));

            // Multi entries are added unfiltered after the single entries.
            entries.AddRange(teamcompetitor.MultiEntries);

            // Multi entries of each team the competitor belongs to, printed after the sorted
            // entries.
            List<MultiEntry> QualiPoints = teamcompetitor.getCompetitorTeams().SelectMany(g => g.MultiEntries).ToList();

            // Heading and spacer are written only for the first competitor.
            if (CurrentLineIndex == 0)
            {
                rt_Data.Cells[rowindex, 0].RenderObject = new RenderText($"{NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams")} {_cls}", PrintBlock.bigBoldFont)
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

            // A blank bold cell stands in for the bib when bibs are not official.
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
            // Year of birth is shown only when Yob is above 0; otherwise only the gender appears
            // in brackets.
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

            // The label is a fixed English string, and the number comes from StartsCount(true).
            string entryCount = $"Starts: {teamcompetitor.StartsCount(true).ToString()}";
            rt_Data.Cells[rowindex, 3].RenderObject = new RenderText(entryCount, PrintBlock.defaultfont)
            {
                HorzAlign = AlignHorzEnum.Left
            };

            // Ties on event order are broken by event name with class, then by competitor name.
            // The null-conditional lets an entry without a competitor sort with a null name, which
            // the default string comparer places first.
            foreach (Entry entry in entries.OrderBy(e => e.Round.Event.Order).ThenBy(e => e.Round.Event.NameWithClass).ThenBy(e => e.Competitor?.Name))
            {
                string eventinfo = entry.Round.Event.Name;
                if (entry.Class != null)
                {
                    eventinfo = $"{eventinfo} {entry.Class.Short}";
                }
                else if(entry.Round.Event!=null&& entry.Round.Event.IsTeamEvent)
                {
                    // An entry without a class in a team event shows the event's class list.
                    eventinfo = $"{eventinfo} {entry.Round.Event.ClassesShortList}";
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
                // For relays the relay area goes on an extra row spanning columns 1 to 4, and the
                // line spacing is applied to that row instead of the event cell.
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
                // Covers columns 4 and 5, since these rows have no entry value.
                rt_Data.Cells[rowindex, 4].SpanCols = 2;
                rt_Data.Cells[rowindex, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                rowindex++;
            }

            // When nothing was listed, rowindex is still the competitor's row, so the separator
            // goes under it.
            if (entries.Count == 0 && QualiPoints.Count == 0)
            {
                rt_Data.Rows[rowindex].Style.Borders.Bottom = PrintBlock.thinLine;
                rt_Data.Cells[rowindex, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            {
                // Otherwise the separator and spacing go on the last written row, rowindex - 1;
                // relay competitors get none here.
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
