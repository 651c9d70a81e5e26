/*
 * Builds the content rows of a team event list, one printed line per counted index, for a team
 * entry's member entries and for its joker events that have no entry. The constructor fixes the
 * member list, the counted and scratched lists and the set of unused joker events, then sets
 * LineCount so the caller knows how many lines to request. For each line index, GetCurrentLine
 * fills cells of the inherited rt_Data table and returns it: member entries first, then a
 * placeholder row per unused event. Columns hold event name, bib, name, birth date, nation, result
 * and points, matching the header block's widths.
 */
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using System.Collections.Generic;
using C1.C1Preview;
using System.Linq;
using System.Windows.Documents;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using norririo.resources;
using norririo.Converter;
using norririo.resources.Internationalization;
using norririo.resources.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using MoreLinq;

namespace norririo.Printing.Teameventlist
{
    public class TeameventlistContentBlock : TableLinebasedPrintBlock
    {
        private readonly List<Entry> _countedEntries;
        private readonly IEnumerable<EventItem> _notusedEvents;
        private readonly List<Entry> _scratchedEntries;

        public TeameventlistContentBlock(MultiEntry parentEntry, List<Entry> singleEntries, List<Entry> countedEntries,
            List<Entry> scratchedEntries, Subevent untilEvent, bool withoutDetails, bool hideScratches)
        {
            this.singleEntries = singleEntries.ToList();
            this.parentEntry = parentEntry;
            this.untilEvent = untilEvent;
            Type = PrintBlockType.Content;
            _countedEntries = countedEntries;
            _scratchedEntries = scratchedEntries;
            HideScratches = hideScratches;
            WithoutDetails = withoutDetails;

            Name = parentEntry.ToString();
            // Keeps joker events whose event has no entry in singleEntries and whose parent link
            // to the team event has an Order not above untilEvent.Order; with untilEvent.Order 3,
            // a parent at Order 3 is kept and one at Order 4 is dropped. The query is deferred, so
            // it runs again on every Count() or ToList() call.
            _notusedEvents = parentEntry.JokerEvents.Where(je => !singleEntries.DistinctBy(ce => ce.Round.Event).Select(ce => ce.Round.Event).Contains(je.Evt))
                .Where(je =>
                {
                    Subevent parent = je.Evt?.Parents?.FirstOrDefault(p => p.Parent == parentEntry.Round.Event);
                    return parent != null && !(parent.Order > untilEvent.Order);
                });

            // With 5 entries and 2 unused events the block has 7 lines; indices 0 to 4 print
            // entries and 5 to 6 print placeholders.
            LineCount = singleEntries.Count + _notusedEvents.Count();

            // These eight column widths match the header table exactly, so the header titles sit
            // above the right data columns.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(1, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(3, UnitTypeEnum.Cm);
        }

        public List<Entry> singleEntries { get; set; }
        public MultiEntry parentEntry { get; set; }
        public Subevent untilEvent { get; set; }

        public bool WithoutDetails { get; set; }
        public bool HideScratches { get; set; }

        /// <summary>
        /// Writes the row (or two rows for a relay) for CurrentLineIndex into rt_Data and returns
        /// that table. When the details are switched off, or when a row is skipped, the table comes
        /// back without new cells.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            if (singleEntries.Count >= 0 && !WithoutDetails)
            {
                bool pointsNotPerformance = !PointTableHelper.IsPerformanceOriented(parentEntry?.Round?.Event?.PointsTable);
                // "{0:#,0.##}" prints up to two decimals with group separators, e.g. 1234.5 as
                // "1,234.5"; the performance format "{0:#,0.00#}" prints two or three, e.g. 12.5
                // as "12.50".
                string winround = "{0:#,0.##}";
                string poinround = "{0:#,0.##}";

                if (!pointsNotPerformance)
                {
                    poinround = "{0:#,0.00#}";
                }

                int rindex = 0;

                if (CurrentLineIndex < singleEntries.Count)
                {
                    Entry entry = singleEntries[CurrentLineIndex];

                    // A single entry with no heat group gets no row, and its line stays empty.
                    if (entry is SingleEntry single && single.HeatGroup == null)
                        return rt_Data;

                    string eventname = entry.Round.Event.Name;

                    // The round name is added only when the event has more than one round, and the
                    // class short name only in a mixed-gender team event.
                    if (entry.Round.Event.Rounds.Count > 1)
                    {
                        eventname += " (" + entry.Round.Name + ")";
                    }

                    if (parentEntry.Round.Event.Gender == Gender.Mixed)
                    {
                        eventname += " (" + entry.Class.Short + ")";
                    }

                    EventItem currentItem = parentEntry.JokerEvents.FirstOrDefault(je => je.Evt == entry.Round.Event);

                    bool hide = false;
                    bool striked = false;

                    // Entries outside the counted list show their points in parentheses, e.g.
                    // "850" becomes "(850)", and are marked as struck.
                    string multvalue = string.Format(poinround, entry.MultiPointsValue(parentEntry));

                    if (!_countedEntries.Contains(entry))
                    {
                        multvalue = "(" + multvalue + ")";
                        striked = true;
                    }

                    // An asterisk flags a joker event whose multiplicator is not 1, except in team
                    // events where IsTeamSVM is set.
                    if (currentItem != null && currentItem.Multiplicator != 1 && !parentEntry.Round.Event.IsTeamSVM)
                    {
                        multvalue += "*";
                    }

                    if (_scratchedEntries.Contains(entry))
                    {
                        hide = true;
                    }

                    // With HideScratches, both scratched and uncounted entries produce no row.
                    if (HideScratches && (hide || striked))
                    {
                        return rt_Data;
                    }

                    rt_Data.Cells[rindex, 1].RenderObject = new RenderText(eventname, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rt_Data.Cells[rindex, 5].RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);

                    // A failed entry shows its localized state, looked up by a key ending in the
                    // State value, and its comment instead of result and points.
                    if (entry.HasFailState())
                    {
                        rt_Data.Cells[rindex, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State), PrintBlock.defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[rindex, 7].RenderObject = new RenderText(entry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        ResultValueWindConverter windConverter = new ResultValueWindConverter();
                        string windstring;
                        string print = "";

                        if (entry is SingleEntry singleEntry)
                        {
                            if (singleEntry.Best == null)
                            {
                                print = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                            }
                            else
                            {
                                print = singleEntry.Best.PrintString(true, false);
                            }

                            if (singleEntry.Round.Event.Wind)
                            {
                                // Running events take the wind from the heat group, formatted
                                // "+0.0;-0.0;0.0": 1.2 prints " (+1.2)", -0.4 prints " (-0.4)",
                                // and with no wind value only " ()" is added.
                                if (EventTypeHelper.isRun(entry.Round.Event.Type))
                                {
                                    windstring = " (";
                                    if (singleEntry.HeatGroup.Wind.HasValue)
                                    {
                                        windstring += singleEntry.HeatGroup.Wind.Value.ToString("+0.0;-0.0;0.0");
                                    }

                                    windstring += ")";
                                }
                                else
                                {
                                    // Other events take the wind from the best result through the
                                    // converter. The wind text is dropped when the best value is
                                    // negative; with no best result the comparison is false and
                                    // the text stays.
                                    windstring = " (" + (string)windConverter.Convert(singleEntry.Best, typeof(string), null, null) + ")";
                                    if (singleEntry.Best?.Value < 0)
                                    {
                                        windstring = "";
                                    }
                                }
                                print += windstring;
                            }

                            // Until the round has passed the start-list-set state, result and
                            // points are blanked to a single space.
                            if (entry.Round.OverallMinimalRoundSquadTimeslotState <= RoundState.StartlistSet)
                            {
                                print = " ";
                                multvalue = " ";
                            }
                        }
                        else if (entry is MultiEntry multipleEntry)
                        {
                            // A nested team entry shows its own points in the result column, using
                            // the two-decimal format.
                            print = string.Format(winround, multipleEntry.MultiPoints);
                        }

                        // For performance-oriented tables column 6 stays blank and column 7 shows
                        // the result, struck through when scratched or uncounted. Otherwise column
                        // 6 holds the result and column 7 the points, struck through only when
                        // scratched, since uncounted points already carry parentheses.
                        if (PointTableHelper.IsPerformanceOriented(parentEntry.Round?.Event?.PointsTable))
                        {
                            rt_Data.Cells[rindex, 6].RenderObject = new RenderText(" ", PrintBlock.defaultfont, AlignHorzEnum.Right);
                            bool strike = hide || striked;
                            rt_Data.Cells[rindex, 7].RenderObject = new RenderText(print, strike ? PrintBlock.defaultstrikeoutfont : PrintBlock.defaultfont, AlignHorzEnum.Center);
                        }
                        else
                        {
                            rt_Data.Cells[rindex, 6].RenderObject = new RenderText(print, PrintBlock.defaultfont, AlignHorzEnum.Right);
                            rt_Data.Cells[rindex, 7].RenderObject = new RenderText(multvalue, hide ? PrintBlock.defaultstrikeoutfont : PrintBlock.defaultfont, AlignHorzEnum.Center);
                        }
                    }

                    // A relay prints the team name across columns 3 and 4, then puts the relay
                    // area on the next row across columns 1 to 4. The spacing below then applies
                    // to that second row.
                    if (entry.Round.Event.IsRelayEvent)
                    {
                        rt_Data.Cells[rindex, 3].RenderObject = new RenderText(entry.Competitor.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                        rt_Data.Cells[rindex, 3].SpanCols = 2;
                        rindex++;
                        rt_Data.Cells[rindex, 1].RenderObject = PrintHelper.getRelayArea(entry, false, false);
                        rt_Data.Cells[rindex, 1].SpanCols = 4;
                    }
                    else
                    {
                        rt_Data.Cells[rindex, 2].RenderObject = PrintHelper.getCompetitorBib(entry.Competitor);
                        rt_Data.Cells[rindex, 3].RenderObject = new RenderText(entry.Competitor.NameSeperated, PrintBlock.defaultfont, AlignHorzEnum.Left);
                        rt_Data.Cells[rindex, 4].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    }

                    rt_Data.Cells[rindex, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

                    rindex++;

                    return rt_Data;
                }
                else
                {
                    // Placeholder lines follow the entries, so the index is shifted by the entry
                    // count; ToList re-evaluates the deferred query each time.
                    EventItem currEventItem = _notusedEvents.ToList()[CurrentLineIndex - singleEntries.Count];
                    string eventname = currEventItem.Evt.Name;

                    if (parentEntry.Round.Event.Gender == Gender.Mixed)
                    {
                        eventname += " (" + currEventItem.Evt.getClassesString(false, true, true) + ")";
                    }

                    rt_Data.Cells[rindex, 1].RenderObject = new RenderText(eventname, PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rt_Data.Cells[rindex, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:no_competitor"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                    rt_Data.Cells[rindex, 3].SpanCols = 2;
                    // A struck-out "(0)" marks that the unused event contributes no points.
                    rt_Data.Cells[rindex, 7].RenderObject = new RenderText("(0)", PrintBlock.defaultstrikeoutfont, AlignHorzEnum.Center);

                    rt_Data.Cells[rindex, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

                    return rt_Data;
                }
            }
            return rt_Data;
        }
    }
}
