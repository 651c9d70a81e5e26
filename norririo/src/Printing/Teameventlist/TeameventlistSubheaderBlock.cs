/*
 * Renders the one-row subheader that precedes a team's results in a team event list, showing rank,
 * team name and the team's total. The rank comes from the alternative evaluation when one is
 * passed, otherwise from the entry's round rank. Entries marked WE show a localized
 * without-evaluation label in the rank column. Entries in a fail state show no rank and print
 * their localized state in place of the total, which is otherwise formatted from multipoints
 * according to the kind of child events.
 */
using C1.C1Preview;
using System;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Teameventlist
{
    public class TeameventlistSubheaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Team total to print; getContentBlock picks its format from the event's points table and
        /// child event types.
        /// </summary>
        private readonly double multipoints;

        public TeameventlistSubheaderBlock(Entry entry, double multipoints, Subevent untilEvent, AlternativeEvaluationMultiEntry aeme = null)
        {
            this.entry = entry;
            this.multipoints = multipoints;
            this.untilEvent = untilEvent;
            this.Type = PrintBlockType.SubHeader;
            this.Name = entry.ToString();
            // Starts false; setting it true before rendering appends a localized continued suffix
            // to the name.
            Continue = false;

            this.AeMe = aeme;
        }

        public Round round { get; set; }
        public Entry entry { get; set; }
        public Subevent untilEvent { get; set; }
        public AlternativeEvaluationMultiEntry AeMe { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea retValue = new RenderArea();
            RenderTable innerTable = new RenderTable();

            // Eight star-sized columns totalling 16 parts: rank takes 1.5, the name spans columns
            // 1 to 3 (7.5 parts), and the total sits in the last column of 3.
            innerTable.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Star);
            innerTable.Cols[1].Width = new Unit(3, UnitTypeEnum.Star);
            innerTable.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Star);
            innerTable.Cols[3].Width = new Unit(3, UnitTypeEnum.Star);
            innerTable.Cols[4].Width = new Unit(1, UnitTypeEnum.Star);
            innerTable.Cols[5].Width = new Unit(1, UnitTypeEnum.Star);
            innerTable.Cols[6].Width = new Unit(2, UnitTypeEnum.Star);
            innerTable.Cols[7].Width = new Unit(3, UnitTypeEnum.Star);
            innerTable.BreakAfter = BreakEnum.None;

            // True when the points table is not performance-oriented or any child event is itself
            // a team or multi event; in that case the total is printed as plain points.
            bool NotPerformance = !PointTableHelper.IsPerformanceOriented(entry?.Round?.Event?.PointsTable)
                                    || ((entry?.Round?.Event?.Children != null)
                                        && (entry.Round.Event.Children.Any(c => EventTypeHelper.isTeamOrMultiEvent(c.Child.Type))));

            // WE entries show only the label in the rank column; the name and the total or fail
            // state are still filled in below.
            if (entry.Type == EntryType.WE)
            {
                innerTable.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else
            {
                if (!entry.HasFailState())
                {
                    // first colums (rank) only for non Failstate
                    if (AeMe == null)
                    {
                        innerTable.Cells[0, 0].RenderObject = new RenderText(entry.Roundrank.ToString() + ".", PrintBlock.boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        innerTable.Cells[0, 0].RenderObject = new RenderText(AeMe.Rank.ToString() + ".", PrintBlock.boldFont, AlignHorzEnum.Center);
                    }
                }
            }


            string name = entry.Competitor.Name;

            if (Continue)
            {
                name += " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            innerTable.Cells[0, 1].RenderObject = new RenderText(name, PrintBlock.boldFont, AlignHorzEnum.Left);
            innerTable.Cells[0, 1].SpanCols = 3;

            if (entry.HasFailState())
            {
                // The localization key is built from the state's enum name, so each fail state
                // needs a matching EntryState_ resource.
                innerTable.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State.ToString()), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else
            {
                string multipleResultString = "";
                if (!NotPerformance)
                {
                    // Comparing with true makes a null Children list fall through to the numeric
                    // format, while an empty list satisfies All and takes the time branch.
                    if (entry?.Round?.Event?.Children?.All(c => EventTypeHelper.isRun(c.Child.Type)) == true)
                    {
                        // The total is scaled by 1000 before being passed to the time formatter
                        // with a precision argument of 2.
                        multipleResultString = TextHelper.GetTimeNormalString(multipoints * 1000, 2);
                    }
                    else if (entry?.Round?.Event?.Children?.All(c => EventTypeHelper.isTechnicalEvent(c.Child.Type)) == true)
                    {
                        multipleResultString = TextHelper.TechMeterResultToString(multipoints);
                    }
                    else
                    {
                        // Other performance totals keep two to three decimals with grouping; for
                        // example, 1234.5 prints as 1,234.50 and 12.3456 as 12.346 under a culture
                        // using comma grouping.
                        multipleResultString = String.Format("{0:#,0.00#}", multipoints);
                    }
                }
                else
                {
                    // Points print with up to two decimals; for example, 1234 prints as 1,234 and
                    // 1234.567 as 1,234.57.
                    multipleResultString = String.Format("{0:#,0.##}", multipoints);
                }

                innerTable.Cells[0, 7].RenderObject = new RenderText(multipleResultString, PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            // The name cell holds a RenderText on every path by this point, so setting its spacing
            // here cannot hit a null render object.
            innerTable.Cells[0, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

            retValue.Children.Add(innerTable);
            return retValue;
        }
    }
}
