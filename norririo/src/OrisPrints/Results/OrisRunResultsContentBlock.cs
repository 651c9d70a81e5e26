/*
 * Prints a heat group's result list, one block per competitor in group-rank order. The constructor
 * ranks the entries once through RankingAndOrdering.GetRanking, sets LineCount to their count and
 * lays out a ten-column template. GetCurrentLine then fills rt_Data for the entry at
 * CurrentLineIndex. Row 0 holds rank, bib, name with warning codes, nation, date of birth,
 * position, reaction time, result or state code, points and record codes. Row 1 carries the
 * applied rule, and rows from 2 list relay members.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.Results
{
    public class OrisRunResultsContentBlock : TableLinebasedPrintBlock
    {
        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// Fixed at construction, so entries added to the heat group afterwards do not print;
        /// CurrentLineIndex must stay below LineCount.
        /// </summary>
        readonly List<SingleEntry> orderedEntries;

        public OrisRunResultsContentBlock(HeatGroup hg)
        {
            this.heatgroup = hg;
            this.Type = PrintBlockType.Content;
            // Round?.Event hands null to the ranking when the group has no round; the ranked
            // order, not the entry order, decides the print order.
            orderedEntries = RankingAndOrdering.GetRanking(RankType.GroupRank, heatgroup.Entries, heatgroup.Round?.Event).ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.8d, UnitTypeEnum.Cm); //rank
            rt_Template.Cols[1].Width = new Unit(1.5d, UnitTypeEnum.Cm); //bib
            rt_Template.Cols[2].Width = new Unit(7d, UnitTypeEnum.Cm); //name
            rt_Template.Cols[3].Width = new Unit(1.5d, UnitTypeEnum.Cm); //ctry
            rt_Template.Cols[4].Width = new Unit(4d, UnitTypeEnum.Cm); //date of birth
            rt_Template.Cols[5].Width = new Unit(1.5d, UnitTypeEnum.Cm); //position
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm); //reaction
            rt_Template.Cols[7].Width = new Unit(2.5, UnitTypeEnum.Cm); //result
            rt_Template.Cols[8].Width = new Unit(2.5, UnitTypeEnum.Cm); //points
            rt_Template.Cols[9].Width = new Unit(3.5, UnitTypeEnum.Cm); //records and warnings
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        public override RenderObject GetCurrentLine()
        {
            var ervc = new norririo.Converter.EntryValueConverter();
            var ebvc = new norririo.competition.Converter.EntryBestsValueConverter();
            SingleEntry currentEntry = orderedEntries[CurrentLineIndex];

            string name;
            string dateOfBirth;
            string result;
            string stindoor;

            // Grouprank?.ToString() leaves the rank cell empty for unranked entries.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(currentEntry.Grouprank?.ToString(), PrintBlock.smallerFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(currentEntry.Competitor.Bib, PrintBlock.smallerFont, AlignHorzEnum.Center);

            name = currentEntry.Competitor.Name;
            // Warning text and the localized lane-infringement code are appended to the name,
            // separated by spaces, so they print in the name cell.
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                name = name + " " + currentEntry.Competitor.PrintWarningText;
            }
            if (currentEntry.PreviousLaneInfringements != null && currentEntry.PreviousLaneInfringements.Any())
            {
                name = name + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }
            // Entries of type WE get the localized without-evaluation label in parentheses and a
            // larger bold font than other names.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", PrintBlock.boldFont10, AlignHorzEnum.Left);
            }
            else
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(name, PrintBlock.smallerBoldFont, AlignHorzEnum.Left);
            }


            rt_Data.Cells[0, 3].RenderObject = new RenderText(currentEntry.Competitor.Nation, PrintBlock.smallerFont, AlignHorzEnum.Left);

            dateOfBirth = "";
            // Only year of birth prints when month or day is zero; when they form a valid date the
            // full date replaces it, e.g. 1998, 3, 7 gives "7 MAR 1998" under an English culture.
            if (currentEntry.Competitor.Yob > 0)
            {
                dateOfBirth = dateOfBirth + currentEntry.Competitor.Yob;
            }
            // The range checks come before DaysInMonth and short-circuit, so DaysInMonth never
            // gets an out-of-range year or month and the DateTime constructor never gets an
            // impossible day. For example, 2001, 2, 29 fails because February 2001 has 28 days, so
            // only "2001" prints.
            if (currentEntry.Competitor.Mob != 0 && currentEntry.Competitor.Dob != 0
                && currentEntry.Competitor.Yob >= 1 && currentEntry.Competitor.Yob <= 9999
                && currentEntry.Competitor.Mob >= 1 && currentEntry.Competitor.Mob <= 12
                && currentEntry.Competitor.Dob >= 1
                && currentEntry.Competitor.Dob <= DateTime.DaysInMonth(currentEntry.Competitor.Yob, currentEntry.Competitor.Mob))
            {
                DateTime dob = new DateTime(currentEntry.Competitor.Yob, currentEntry.Competitor.Mob, currentEntry.Competitor.Dob);
                dateOfBirth = dob.ToString("d MMM yyyy").ToUpper();
            }


            rt_Data.Cells[0, 4].RenderObject = new RenderText(dateOfBirth, PrintBlock.smallerFont, AlignHorzEnum.Center);

            rt_Data.Cells[0, 5].RenderObject = new RenderText(currentEntry.PositionForDisplay, PrintBlock.smallerFont, AlignHorzEnum.Center);

            if (currentEntry.ReactionTime != null)
            {
                // Three fixed decimals under the invariant culture always use a dot, e.g. 0.1234
                // prints "0.123"; a null reaction time leaves the cell empty.
                rt_Data.Cells[0, 6].RenderObject = new RenderText(currentEntry.ReactionTime.Value.ToString("F3", CultureInfo.InvariantCulture), PrintBlock.smallerFont, AlignHorzEnum.Center);
            }

            result = "";
            // Entries without a fail state print their best value with "ogV" replaced by "NM". For
            // fail states only Dsq, Dnf and Dns map to codes, and any other state leaves the cell
            // empty.
            if (!currentEntry.HasFailState())
            {
                result = currentEntry.Best.PrintString().Replace("ogV", "NM");
            }
            else
            {
                switch (currentEntry.State)
                {
                    case Dradetra.Athletics.Enums.EntryState.Dsq:
                        result = "DQ";
                        break;
                    case Dradetra.Athletics.Enums.EntryState.Dnf:
                        result = "DNF";
                        break;
                    case Dradetra.Athletics.Enums.EntryState.Dns:
                        result = "DNS";
                        break;
                    default:
                        break;
                }
            }
            rt_Data.Cells[0, 7].RenderObject = new RenderText(result, PrintBlock.smallerBoldFont, AlignHorzEnum.Center);

            List<string> points = currentEntry.getMultiPointsStringList();
            rt_Data.Cells[0, 8].RenderObject = new RenderText(points.ToDelimitedString(","), PrintBlock.smallerBoldFont, AlignHorzEnum.Center);

            stindoor = currentEntry.GetRecordString(6);
            
            List<string> lstindoor = new List<string>();
            // Record codes are regrouped into lines. An item is appended after a comma while the
            // running text plus the item stays within 11 characters; otherwise the text so far
            // becomes a line and the item starts the next one. E.g. "AAAA,BBBB,CCCC": ",AAAA" plus
            // "BBBB" has length 9 and joins, ",AAAA,BBBB" plus "CCCC" has length 14, so the lines
            // are "AAAA,BBBB" and "CCCC".
            if (!string.IsNullOrWhiteSpace(stindoor))
            {
                string[] stindoors = stindoor.Split(',');
                string ret = "";
                foreach (var item in stindoors)
                {
                    if ((ret + item).Length <= 11)
                    {
                        ret = ret + "," + item;
                    }
                    else
                    {
                        lstindoor.Add(ret.TrimStart(',').TrimEnd(','));
                        ret = item;
                    }
                }
                // The last pending group is added after the loop; trimming removes the leading
                // comma left by appending to the empty starting text.
                lstindoor.Add(ret.TrimStart(',').TrimEnd(','));

                stindoor = lstindoor.ToDelimitedString(Environment.NewLine);
            }
            if (!string.IsNullOrEmpty(currentEntry.AppliedRuleCode))
            {
                // The rule code follows the record lines directly with no separator, so it prints
                // in the same cell.
                stindoor += currentEntry.AppliedRuleCode;
            }
            rt_Data.Cells[0, 9].RenderObject = new RenderText(stindoor, PrintBlock.smallerFont, AlignHorzEnum.Center);

            // The rule code, with its optional description in parentheses, also goes into row 1
            // starting at the result column and spans the result, points and record columns.
            if (!string.IsNullOrEmpty(currentEntry.AppliedRuleCode))
            {
                string rule = currentEntry.AppliedRuleCode;
                if (!string.IsNullOrEmpty(currentEntry.AppliedRuleDescription))
                    rule += " (" + currentEntry.AppliedRuleDescription + ")";
                rt_Data.Cells[1, 7].RenderObject = new RenderText(rule, PrintBlock.smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[1, 7].SpanCols = 3;
            }

            // Relay members print in ascending Order. Index() yields 0-based positions, so the
            // first member lands in row 2, below the rule row, with the bib in column 1 and the
            // name in column 2.
            if (heatgroup.Round.Event.IsRelayEvent && currentEntry.RelayMembers.Any())
            {
                var rmList = currentEntry.RelayMembers.OrderBy(r => r.Order);
                foreach (var rm in rmList.Index())
                {
                    rt_Data.Cells[rm.Key + 2, 1].RenderObject = new RenderText(rm.Value.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Center);
                    rt_Data.Cells[rm.Key + 2, 2].RenderObject = new RenderText(rm.Value.Competitor.Name, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Left);
                }
            }

            return rt_Data;
        }
    }
}
