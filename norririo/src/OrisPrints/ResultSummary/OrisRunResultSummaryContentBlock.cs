/*
 * Prints one row per ranked entry of a round's result summary, with a relay team's members listed
 * under the team row. The constructor ranks the round's single entries by round rank once and sets
 * LineCount to that count. It also configures rt_Template with the same twelve column widths as
 * OrisRunResultSummaryHeaderBlock, so data and labels line up. GetCurrentLine then takes the entry
 * at CurrentLineIndex, writes its cells into rt_Data and returns it. Because the ranking is fixed
 * at construction, entries changed or added afterwards are not reflected.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Printing;
using norririo.competition;
using norririo.Converter;
using MoreLinq;
using norririo.resources;
using norririo.competition.Helper;
using norririo.resources.Internationalization;
using norririo.competition.Comparer;
using norririo.competition.Converter;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.ResultSummary {
    public class OrisRunResultSummaryContentBlock : TableLinebasedPrintBlock {
        /// <summary>
        /// This is the ranked snapshot taken in the constructor; CurrentLineIndex indexes into it,
        /// so it must stay the same length as LineCount.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private Round round;

        public OrisRunResultSummaryContentBlock(Round rd) {
            round = rd;
            Type = PrintBlockType.Content;
            // Round rank decides the print order, and ToList materialises it so the index lookups
            // in GetCurrentLine do not re-run the ranking.
            orderedEntries = RankingAndOrdering.GetRanking(
                RankType.RoundRank,
                round.SingleEntries, round?.Event, null, true).ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(7, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[4].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[7].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[8].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[9].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[10].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[11].Width = new Unit(3, UnitTypeEnum.Centimeter);

            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        /// <summary>
        /// Row 0 carries the entry itself and rows from 2 onward carry relay members. Cells whose
        /// condition fails (no group rank, no heat wind, no tie) are not assigned here.
        /// </summary>
        public override C1.C1Preview.RenderObject GetCurrentLine() {
            SingleEntry entry = orderedEntries[CurrentLineIndex];

            //ROW OF NEW ATHLETE
            rt_Data.Cells[0, 0].RenderObject = new RenderText(entry.Roundrank?.ToString(), OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Center);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            string cName = entry.Competitor.Name;
            // The warning text and then the localized lane-infringement code are each appended to
            // the name after a space.
            if (entry.Competitor.Warnings != CompetitorWarnings.None) {
                cName = cName + " " + entry.Competitor.PrintWarningText;
            }
            if (entry.PreviousLaneInfringements != null && entry.PreviousLaneInfringements.Any()) {
                cName = cName + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }

            // WE entries get the localized without-evaluation label in brackets after the name and
            // any appended codes.
            if (entry.Type == EntryType.WE) {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(cName + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", OrisPrintDefaults.TextResultFontBold);
            } else {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(cName, OrisPrintDefaults.TextResultFontBold);
            }

            rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Competitor.Nation, OrisPrintDefaults.TextFont);
            rt_Data.Cells[0, 4].RenderObject = new RenderText(entry.HeatGroup.HeatNr.ToString(), OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 5].RenderObject = new RenderText(entry.PositionForDisplay, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            if (entry.Grouprank.HasValue) {
                rt_Data.Cells[0, 6].RenderObject = new RenderText(entry.Grouprank.Value.ToString(), OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
            }
            String resultString = "";
            // Valid results print Best with "ogV" replaced by "NM". Failed entries show DQ, DNF or
            // DNS, and any other fail state leaves the result cell empty.
            if (!entry.HasFailState()) {
                resultString = entry.Best.PrintString().Replace("ogV", "NM");
            } else {
                switch (entry.State) {
                    case Dradetra.Athletics.Enums.EntryState.Dsq:
                        resultString = "DQ";
                        break;
                    case Dradetra.Athletics.Enums.EntryState.Dnf:
                        resultString = "DNF";
                        break;
                    case Dradetra.Athletics.Enums.EntryState.Dns:
                        resultString = "DNS";
                        break;
                    default:
                        break;
                }
            }

            // Wind comes from the heat, so all entries of one heat show the same value. The format
            // signs non-zero values: for example, 1.23 prints +1.2, -0.5 prints -0.5 and 0 prints
            // 0.0.
            if (entry.HeatGroup.Wind != null) {
                rt_Data.Cells[0, 7].RenderObject = new RenderText(entry.HeatGroup.Wind.Value.ToString("+0.0;-0.0;0.0"), OrisPrintDefaults.TextResultFont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[0, 8].RenderObject = new RenderText(resultString, OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Center);

            // For the tie-break, this entry's rounded Best is compared with each Set or Finished
            // entry of the round, which includes the entry itself when its state qualifies, so a
            // count above one means a shared rounded value. Any exception in this block is logged
            // at Debug level and only the tie-break cell is skipped.
            try {
                if (round.SingleEntries.Where(o => ((o.State == Dradetra.Athletics.Enums.EntryState.Set || o.State == Dradetra.Athletics.Enums.EntryState.Finished)
                     && Math.Abs(o.Best.RoundedValue - entry.Best.RoundedValue) < double.Epsilon)).Count() > 1) {
                    // Only positive values with Resolution above 1 show the detail, which is the
                    // millisecond part of the unrounded Value: Value 10234 gives Milliseconds 234
                    // and prints " (.234)".
                    if (entry.Best.RoundedValue > 0 && entry.Best.Resolution > 1) {
                        int thousands = TimeSpan.FromMilliseconds(entry.Best.Value).Milliseconds;
                        string stHun = thousands.ToString("000");
                        RenderText rthunds = new RenderText(" (." + stHun + ")", norririo.resources.Printing.PrintBlock.smallerFont);
                        rthunds.Style.Padding = new Offsets("0mm", "5doc", "0mm", "0mm");
                        rt_Data.Cells[0, 9].RenderObject = rthunds;
                    }
                }
            } catch (Exception ex) {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Debug);
            }

            // All point values of the entry are joined with commas into one cell.
            var lPoints = entry.getMultiPointsStringList();
            rt_Data.Cells[0, 10].RenderObject = new RenderText(lPoints.ToDelimitedString(","), OrisPrintDefaults.TextFont, AlignHorzEnum.Center);

            // Record codes are packed greedily into lines, and the length test ignores the joining
            // comma. For "WR,CR,NR,PB,SB", adding PB checks 9+2=11 and passes, then adding SB
            // checks 12+2=14 and fails, giving "WR,CR,NR,PB" and "SB" on two lines.
            string sRM = entry.GetRecordString();
            List<string> lst = new List<string>();
            if (!string.IsNullOrWhiteSpace(sRM)) {
                string[] seperated = sRM.Split(',');
                string line = "";
                foreach (var str in seperated) {
                    if ((line + str).Length <= 11) {
                        line = line + "," + str;
                    } else {
                        lst.Add(line.TrimStart(',').TrimEnd(','));
                        line = str;
                    }
                }
                // The pending line is flushed after the loop, because inside it a line is added
                // only when the next code overflows.
                lst.Add(line.TrimStart(',').TrimEnd(','));
                sRM = lst.ToDelimitedString(Environment.NewLine);
            }

            // The rule code is appended with no separator, so it follows directly on the last
            // wrapped record line.
            if (!string.IsNullOrEmpty(entry.AppliedRuleCode)) {
                sRM = sRM + entry.AppliedRuleCode;
            }
            rt_Data.Cells[0, 11].RenderObject = new RenderText(sRM, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);

            //THE PARTICIPANTS OF A RELAY
            if (round.Event.IsRelayEvent && entry.RelayMembers.Any()) {
                foreach (var item in entry.RelayMembers.OrderBy(r => r.Order).Index()) {

                    rt_Data.Cells[item.Key + 2, 1].RenderObject = new RenderText(item.Value.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
                    rt_Data.Cells[item.Key + 2, 2].RenderObject = new RenderText(item.Value.Competitor.Name, OrisPrintDefaults.TextResultFont);
                }
            }

            return rt_Data;
        }
    }
}
