/*
 * Prints a round's result summary as one table line per entry. The constructor ranks the round's
 * single entries by round rank, sets LineCount to that count and lays out an 11-column template.
 * For each line index, GetCurrentLine fills row 0 of rt_Data with that entry's rank, bib, name
 * with markers, nation, date of birth, heat number, position, result, wind, points and records. It
 * then returns rt_Data.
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
using norririo.OrisPrints;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.OrisPrints.ResultSummary
{
    /// <summary>
    /// OrisHorizontalResultSummaryContentBlock
    /// </summary>
    public class OrisHorizontalResultSummaryContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Entries in round-rank order; position N here is printed as line N, so CurrentLineIndex
        /// must stay below orderedEntries.Count (which is also LineCount).
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private Round round;

        public OrisHorizontalResultSummaryContentBlock(Round rd)
        {
            round = rd;

            Type = PrintBlockType.Content;

            // Ranks the round's single entries once, at construction; entries added to the round
            // later are not printed by this block.
            orderedEntries = RankingAndOrdering.GetRanking(RankType.RoundRank,round.SingleEntries,round?.Event).ToList();

            // Makes one printed line per ranked entry; an empty round gives zero lines.
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            // Column order is rank, bib, name, nation, birth date, heat, position, result, wind,
            // points, records; GetCurrentLine writes cells 0 to 10 in that same order.
            rt_Template.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(1.8, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(6.5, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[9].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Template.Cols[10].Width = new Unit(3, UnitTypeEnum.Cm);

            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        /// <summary>
        /// Builds the line for orderedEntries[CurrentLineIndex] by writing one RenderText into each
        /// cell of row 0 of rt_Data, then returns rt_Data itself.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            var ev = new EntryValueConverter();
            var evc = new EntryBestsValueConverter();
            var item = orderedEntries[CurrentLineIndex];

            // Roundrank is nullable, so an unranked entry gets an empty rank cell.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(item.Roundrank?.ToString(), OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Right);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(item.Competitor.Bib, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);
            var name = item.Competitor.Name;
            // The name collects markers in order: first the competitor's warning text, then the
            // localized lane-infringement code if the entry has any earlier lane infringements.
            if (item.Competitor.Warnings != CompetitorWarnings.None)
            {
                name += " " + item.Competitor.PrintWarningText;
            }

            if (item.PreviousLaneInfringements != null && item.PreviousLaneInfringements.Any())
            {
                name += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }

            // WE entries also get the localized "without evaluation" text in parentheses after the
            // name.
            if (item.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Left);
            }
            else
            {

                rt_Data.Cells[0, 2].RenderObject = new RenderText(name, OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Left);
            }

            rt_Data.Cells[0, 3].RenderObject = new RenderText(item.Competitor.Nation, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Left);

            // Shows the year alone unless month and day are both known. Yob 1999, Mob 3, Dob 5
            // becomes "5 MAR 1999" in an English culture. Yob 1999 with Dob 0 stays "1999". The
            // month name follows the current culture and is upper-cased.
            var yob = item.Competitor.Yob.ToString();

            if (item.Competitor.Yob > 0 && item.Competitor.Mob != 0 && item.Competitor.Dob != 0)
            {
                // Day is known, so print as full date
                var d = new DateTime(item.Competitor.Yob, item.Competitor.Mob, item.Competitor.Dob);
                yob = d.ToString("d MMM yyyy").ToUpper();
            }

            rt_Data.Cells[0, 4].RenderObject = new RenderText(yob, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);


            rt_Data.Cells[0, 5].RenderObject = new RenderText(item.HeatGroup.HeatNr.Number2String(true), OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);
            
            // Platzierung
            rt_Data.Cells[0, 6].RenderObject = new RenderText(item.PositionForDisplay, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);

            // Result
            string result = "";

            // Entries without a fail state show their best performance, or "NM" when they have
            // none.
            if (!item.HasFailState())
            {
                if (item.Best == null)
                {
                    result = "NM";
                }
                else
                {
                    // Any "ogV" token in the printed best is replaced by "NM".
                    result = item.Best.PrintString(true, false, null).Replace("ogV", "NM");
                }
            }
            else
            {
                // Only Dsq, Dnf and Dns get a code; any other fail state leaves the result cell
                // empty.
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
            rt_Data.Cells[0, 7].RenderObject = new RenderText(result, OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Right);
 
            // Wind
            if (item.getWind() != null)
            {
                // Commas in the printed wind become points, so "1,2" prints as "1.2". The wind
                // cell is written only when the entry has a wind value.
                rt_Data.Cells[0, 8].RenderObject = new RenderText(item.getPrintWind().Replace(",", ".")??"", OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);
            }
            // Point codes 
            var pointstrs = item.getMultiPointsStringList(true);
            // All point strings from the entry go into one cell, joined by commas.
            rt_Data.Cells[0, 9].RenderObject =
                new RenderText(pointstrs.ToDelimitedString(","), OrisPrintDefaults.TextResultFontBold, AlignHorzEnum.Right);



            // Records
            var recap = item.GetRecordString(6);
            // Breaks the comma-separated record codes into lines for the narrow records column.
            var recapres = new List<string>();
                        
            if (string.IsNullOrWhiteSpace(recap) == false)
            {
                var recs = recap.Split(',');
                string curstr = "";

                foreach (var r in recs)
                {
                    // The length test counts the leading comma but not the comma about to be
                    // added. So "AA,BB,CC,DD" still fits on one line (",AA,BB,CCDD" is 11
                    // characters). Adding "EE" would make 14, so "AA,BB,CC,DD" is stored and "EE"
                    // starts the next line.
                    if ((curstr + r).Length <= 11)
                    {
                        curstr += "," + r;
                    }
                    else
                    {
                        // Trims the leading comma that the first code on a line brings with it.
                        recapres.Add(curstr.TrimStart(',').TrimEnd(','));
                        curstr = r;
                    }
                }

                // Flushes the last line that is still open.
                recapres.Add(curstr.TrimStart(',').TrimEnd(','));

                recap = recapres.ToDelimitedString(Environment.NewLine);
            }

            // The applied rule code is appended straight after the last record line, with no
            // separator.
            if (!string.IsNullOrEmpty(item.AppliedRuleCode))
            {
                recap += item.AppliedRuleCode;
            }
            rt_Data.Cells[0, 10].RenderObject = new RenderText(recap, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Right);

            return rt_Data;
        }

    }
}
