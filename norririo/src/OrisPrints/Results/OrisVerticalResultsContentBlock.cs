/*
 * Prints a height event's results for one heat group as table lines, one entry per line. The
 * constructor ranks the group's entries by group rank and lays out a 16-column template. Its
 * widths match the ones OrisVerticalResultsHeaderBlock gives its header table, so the columns line
 * up. GetCurrentLine writes the entry's data and its attempts at each height into rt_Data. Eight
 * heights fit in one row; further heights wrap into further rows, the same way the header lays out
 * the height labels.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using MoreLinq.Extensions;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.OrisPrints.Results
{
    /// <summary>
    /// OrisVerticalResultsContentBlock
    /// </summary>
    public class OrisVerticalResultsContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Keeps the heat group so that GetCurrentLine can read its height list on every line.
        /// </summary>
        public OrisVerticalResultsContentBlock(HeatGroup hg)
        {
            heatgroup = hg;

            Type = PrintBlockType.Content;

            // Ranks the group's entries once, at construction. Each line then prints
            // orderedEntries[CurrentLineIndex], so LineCount is set to the same count.
            orderedEntries = RankingAndOrdering.GetRanking(RankType.GroupRank, heatgroup.Entries,
                heatgroup.Round?.Event).ToList();

            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            // Columns 5 to 12 hold eight heights per row. Columns 13, 14 and 15 hold result,
            // points and records. The widths must stay in step with the header table.
            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(7.5, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[11].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[12].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[13].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt_Template.Cols[14].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt_Template.Cols[15].Width = new Unit(3.5, UnitTypeEnum.Cm);

            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }


        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// Fills cells for the current entry. It can use more than one row: height attempts wrap
        /// after eight heights, and row 1 also carries the applied rule text.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            var ev = new EntryValueConverter();
            var evc = new EntryBestsValueConverter();
            var item = orderedEntries[CurrentLineIndex];

            // Grouprank is nullable, so an unranked entry prints an empty rank.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(item.Grouprank?.ToString(), smallerFont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(item.Competitor.Bib, smallerFont, AlignHorzEnum.Right);
            var name = item.Competitor.Name;
            if (item.Competitor.Warnings != CompetitorWarnings.None)
            {
                name += " " + item.Competitor.PrintWarningText;
            }

                    if (item.PreviousLaneInfringements != null && item.PreviousLaneInfringements.Any())
                    {
                        name += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
                    }

            // A WE entry's name is shown with a different bold font and the localized "without
            // evaluation" suffix.
            if (item.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", boldFont10, AlignHorzEnum.Left);
            }
            else
            {

                rt_Data.Cells[0, 2].RenderObject = new RenderText(name, smallerBoldFont, AlignHorzEnum.Left);
            }

            rt_Data.Cells[0, 3].RenderObject = new RenderText(item.Competitor.Nation, smallerFont, AlignHorzEnum.Left);
            var yob = item.Competitor.Yob.ToString();

            // Prints a full upper-cased date such as "5 MAR 1999" only when year, month and day
            // are all non-zero; otherwise it prints the year alone.
            if (item.Competitor.Yob > 0 && item.Competitor.Mob != 0 && item.Competitor.Dob != 0)
            {
                // Day is known, so print as full date
                var d = new DateTime(item.Competitor.Yob, item.Competitor.Mob, item.Competitor.Dob);
                yob = d.ToString("d MMM yyyy").ToUpper();
            }

            rt_Data.Cells[0, 4].RenderObject = new RenderText(yob, smallerFont, AlignHorzEnum.Right);

            var c = 0;
            var row = 0;

            // Walks the heights in Order so that each attempt string lands under its header label.
            // A height the entry has no result for leaves its cell empty but still takes its
            // column.
            foreach (var h in heatgroup.Heights.OrderBy(h => h.Order))
            {
                // Matches the entry's result to the height using the Height equality test.
                var res = item.Results.FirstOrDefault(r => r.Height == h);
                if (res != null)
                {
                    rt_Data.Cells[row, 5 + c].RenderObject = new RenderText(res.Highjumptries, smallerBoldFont, AlignHorzEnum.Right);
                }

                c++;
                // After eight heights the column counter restarts at 5 on the next row. With ten
                // heights, heights 1 to 8 fill columns 5 to 12 of row 0, and heights 9 and 10 fill
                // columns 5 and 6 of row 1.
                if (c == 8)
                {
                    c = 0;
                    row++;
                }
            }


            // Result
            string result = "";

            // Entries without a fail state show their best mark, or "NM" when there is none. Any
            // "ogV" token in the printed mark becomes "NM".
            if (!item.HasFailState())
            {
                if (item.Best == null)
                {
                    result = "NM";
                }
                else
                {
                    result = item.Best.PrintString(true, false, null).Replace("ogV", "NM");
                }
            }
            else
            {
                // Only Dsq, Dnf and Dns map to a code; any other fail state prints an empty
                // result.
                switch (item.State)
                {
                    case EntryState.Dsq:
                        result = "DQ"; break;
                    case EntryState.Dnf:
                        result = "DNF"; break;
                    case EntryState.Dns:
                        result = "DNS"; break;
                }

            }

            rt_Data.Cells[0, 13].RenderObject = new RenderText(result, smallerBoldFont, AlignHorzEnum.Right);

            // Points
            var pointstrs = item.getMultiPointsStringList(true);
            // All point strings from the entry are joined with commas into one cell.
            rt_Data.Cells[0, 14].RenderObject =
                new RenderText(pointstrs.ToDelimitedString(","), smallerBoldFont, AlignHorzEnum.Right);


            // Records
            var recap = item.GetRecordString(6);
            var recapres = new List<string>();
            
            // Packs the comma-separated record codes into lines of roughly 11 characters. The test
            // counts the current line's leading comma but not the comma about to be added, so
            // "AA,BB,CC,DD" fits on one line and a fifth code starts a new one.
            if (string.IsNullOrWhiteSpace(recap) == false)
            {
                var recs = recap.Split(',');
                string curstr = "";

                foreach (var r in recs)
                {
                    if ((curstr + r).Length <= 11)
                    {
                        curstr += "," + r;
                    }
                    else
                    {
                        recapres.Add(curstr.TrimStart(',').TrimEnd(','));
                        curstr = r;
                    }
                }
                // Adds the last line that is still open, without its leading comma.
                recapres.Add(curstr.TrimStart(',').TrimEnd(','));
                

                recap = recapres.ToDelimitedString(Environment.NewLine);
            }

            // The rule code is appended directly after the records with no separator. The same
            // code appears again, with its description, in row 1 below.
            if (!string.IsNullOrEmpty(item.AppliedRuleCode))
            {
                recap += item.AppliedRuleCode;
            }


            rt_Data.Cells[0,15].RenderObject = new RenderText(recap, smallerFont, AlignHorzEnum.Right);

            // The rule text goes in row 1 from column 13 and spans result, points and records. It
            // does not clash with wrapped height attempts, which only use columns 5 to 12.
            if (!string.IsNullOrEmpty(item.AppliedRuleCode))
            {
                var rule = item.AppliedRuleCode;
                if (!string.IsNullOrEmpty(item.AppliedRuleDescription))
                {
                    rule += " (" + item.AppliedRuleDescription + ")";
                }

                rt_Data.Cells[1, 13].RenderObject = new RenderText(rule, smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[1, 13].SpanCols = 3;
            }

            return rt_Data;
        }

        /// <summary>
        /// Entries in group-rank order, filled once by the constructor and read by index in
        /// GetCurrentLine.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
    }

}
