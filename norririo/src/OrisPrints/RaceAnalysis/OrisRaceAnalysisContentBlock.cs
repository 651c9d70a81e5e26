/*
 * Renders one ranked line per entry of a heat group for a race-analysis print, with split times
 * laid out beneath each athlete. The constructor ranks the group's entries by group rank and sets
 * LineCount to the entry count. It also sets up an 11-column template of 1.5 cm columns, the same
 * widths as the matching header block. Each GetCurrentLine call takes the entry at
 * CurrentLineIndex and fills rt_Data. Row 0 holds rank, bib, name, country, birth date, result,
 * time behind and records. The rows after it come in pairs, up to ten intermediate times per pair:
 * the time and rank sit in the upper row and the split in the lower one.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.Converter;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.OrisPrints.RaceAnalysis
{
    public class OrisRaceAnalysisContentBlock : TableLinebasedPrintBlock
    {

        /// <summary>
        /// Entries in group-rank order; CurrentLineIndex indexes this list, and LineCount equals
        /// its count, so each entry yields exactly one printed line.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private HeatGroup hg;
        public OrisRaceAnalysisContentBlock(HeatGroup hg)
        {
            this.hg = hg;
            Type = PrintBlockType.Content;
            // The event is passed as null when the heat group has no Round.
            orderedEntries = RankingAndOrdering.GetRanking(RankType.GroupRank, hg.Entries, hg.Round?.Event).ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            // Column widths must match OrisRaceAnalysisHeaderBlock so each value sits under its
            // title.
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }
        public override RenderObject GetCurrentLine()
        {
            EntryValueConverter confEntryValue = new EntryValueConverter();
            EntryBestsValueConverter confEntryValueMoreThan1 = new EntryBestsValueConverter();

            var line = orderedEntries[CurrentLineIndex];
            rt_Data.Style.Spacing.Top = new Unit(1, UnitTypeEnum.Mm);


            // Shows Roundrank, although the list is ordered by group rank; a null rank gives empty
            // text.
            rt_Data.Cells[0, 0].RenderObject = 
                new RenderText(line.Roundrank?.ToString(), OrisPrintDefaults.TextFontBold, AlignHorzEnum.Right);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(line.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);
            string cmpname = line.Competitor.Name;
            // Decorations are appended in this order: the competitor warning text, then the
            // localized lane-infringement code if any earlier infringement exists. A WE entry also
            // gets the localized "without evaluation" note in brackets, set in a different bold
            // font.
            if (line.Competitor.Warnings != CompetitorWarnings.None)
                cmpname += $" {line.Competitor.PrintWarningText}";
            if (line.PreviousLaneInfringements != null && line.PreviousLaneInfringements.Any() )
                cmpname += $" {norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode")}";
            if (line.Type == EntryType.WE)
                rt_Data.Cells[0, 2].RenderObject = new RenderText(cmpname +" ("+ WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation")+")", 
                    norririo.resources.Printing.PrintBlock.boldFont10, AlignHorzEnum.Left);
            else
                rt_Data.Cells[0, 2].RenderObject = new RenderText(cmpname, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Left);
            // Name spans columns 2–4, as the "Name" title does in the header.
            rt_Data.Cells[0, 2].SpanCols = 3;
            rt_Data.Cells[0, 5].RenderObject = new RenderText(line.Competitor.Nation, smallerFont, AlignHorzEnum.Left);
            // Only single competitors get a birth date; for other competitor types columns 6–7
            // stay empty.
            if (line.Competitor.Type == Dradetra.Athletics.Enums.CompetitorType.Single)
            {
                string dob = line.Competitor.Yob.ToString();
                // A full date needs a positive year and nonzero month and day; otherwise only the
                // year is printed. For example, Yob 1998 and Mob 0 gives "1998", while 1998/3/5
                // gives "5 MAR 1998", with the month name from the current culture, upper-cased.
                if (line.Competitor.Yob > 0 && line.Competitor.Mob != 0 && line.Competitor.Dob != 0)
                    dob = new DateTime(line.Competitor.Yob, line.Competitor.Mob, line.Competitor.Dob).ToString("d MMM yyyy").ToUpper();
                rt_Data.Cells[0, 6].RenderObject = new RenderText(dob, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Right);
                rt_Data.Cells[0, 6].SpanCols = 2;
            }
            string result = "";
            // For entries in a fail state, only Dsq, Dnf and Dns map to text; any other state
            // leaves the result cell empty.
            if (!line.HasFailState())
                result = line.Best.PrintString(true).Replace("ogV", "NM");
            else
                switch (line.State)
                {
                    case EntryState.Dsq: result = "DQ"; break;
                    case EntryState.Dnf: result = "DNF"; break;
                    case EntryState.Dns: result = "DNS"; break;
                }
            rt_Data.Cells[0, 8].RenderObject = new RenderText(result, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Right);
            // Time behind is measured against the first entry in the heat group whose Grouprank is
            // 1; a null Grouprank counts as 0 and never matches. An empty text leaves the cell
            // unset.
            string bd = line.GetDiffText(line.HeatGroup.Entries.FirstOrDefault(f=>f.Grouprank.GetValueOrDefault()==1), 2, -1, ".");
            if (!string.IsNullOrEmpty(bd))
                rt_Data.Cells[0, 9].RenderObject = new RenderText(bd,OrisPrintDefaults.TextFontBold,AlignHorzEnum.Right);
            string rec = line.GetRecordString(6);
            List<string> recLines = new List<string>();
            // Comma-separated record codes are packed into lines for the narrow column; the length
            // test omits the comma about to be added. Example "WR,AR,NR,PB,SB": the first four
            // codes fit because ",WR,AR,NR"+"PB" is 11 long, which gives "WR,AR,NR,PB". Adding
            // "SB" would test 14 characters, so it starts a new line.
            if (!string.IsNullOrWhiteSpace(rec))
            {
                var recses = rec.Split(new char[] { ',' });
                string toadd = "";
                foreach (var r in recses)
                {
                    if ((toadd+r).Length <= 11)
                        toadd += "," + r;
                    else
                    {
                        recLines.Add(toadd.TrimStart(new char[] { ',' }).TrimEnd(new char[] { ',' }));
                        toadd = r;
                    }
                }
                recLines.Add(toadd.TrimStart(new char[] { ',' }).TrimEnd(new char[] { ',' }));

                rec = recLines.ToDelimitedString(Environment.NewLine);
            }
            rt_Data.Cells[0, 10].RenderObject = new RenderText(rec, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Right);
            // count is the column (1–10) of the next intermediate, and curspot is the upper row of
            // the current row pair. Column 0 stays empty under the rank.
            int count = 1;
            int curspot = 1;
            rt_Data.Rows[curspot].Height = new Unit(2.9, UnitTypeEnum.Mm);
            rt_Data.Rows[curspot + 1].Height = new Unit(2.9, UnitTypeEnum.Mm);
            rt_Data.Cells[curspot, 1].Style.Borders.Left = thinLine;
            rt_Data.Cells[curspot + 1, 1].Style.Borders.Left = thinLine;
            rt_Data.Cells[curspot, 10].Style.Borders.Right = thinLine;
            rt_Data.Cells[curspot + 1, 10].Style.Borders.Right = thinLine;
            // Uses the same filter and order as the header, so the Nth printed intermediate lines
            // up with the Nth header name.
            foreach (var inter in hg.Round.Event.IntermediateTimes.Where(i=>i.PrintRaceAnalysis ).OrderBy(i=>i.Distance))
            {
                // With no timeline for this intermediate the cells stay blank, but count still
                // advances below so later times keep their columns.
                Timeline tl = line.Timelines.FirstOrDefault(f => f.IntermediateTime == inter);
                if (tl != null)
                {
                    RenderArea ra = new RenderArea();
                    // A lapped timeline shows only "LAP", with no rank or split.
                    if (tl.Lapped)
                    {
                        ra.Children.Add(new RenderText("LAP", OrisPrintDefaults.SmallestFont, AlignHorzEnum.Center));
                    }
                    else
                    {
                        ra.Children.Add(new RenderText(tl.FormattedTimeValue, OrisPrintDefaults.SmallestFont, AlignHorzEnum.Center));
                        if (tl.Rank.HasValue)
                        {
                            RenderText rank = new RenderText("("+tl.Rank.Value+")", OrisPrintDefaults.SmallestFont, AlignHorzEnum.Right);
                            // The "prev.Y" expression puts the rank on the same vertical position
                            // as the time before it, right-aligned within the same cell.
                            rank.Y = "prev.Y";
                            ra.Children.Add(rank);
                        }
                        // The split since the previous intermediate goes in the lower row of the
                        // pair, under its time.
                        if (tl.DiffToPreviousIntermediate.HasValue)
                            rt_Data.Cells[curspot + 1, count].RenderObject = new RenderText(TextHelper.GetTimeMinutesString(tl.DiffToPreviousIntermediate.Value, 2, -1, "."), OrisPrintDefaults.SmallestFont, AlignHorzEnum.Center);
                    }
                    rt_Data.Cells[curspot, count].RenderObject = ra;
                    rt_Data.Cells[curspot, count].Style.Borders.Top = thinLine;
                    rt_Data.Cells[curspot+1, count].Style.Borders.Bottom = thinLine;
                }
                count++;
                // After column 10 the next intermediates move two rows down. For 12 intermediates
                // the first ten fill rows 1–2 and the last two go to rows 3–4, columns 1–2.
                if (count == 11)
                {
                    curspot += 2;
                    count = 1;
                    rt_Data.Cells[curspot, 1].Style.Borders.Left = thinLine;
                    rt_Data.Cells[curspot + 1, 1].Style.Borders.Left = thinLine;
                    rt_Data.Cells[curspot, 10].Style.Borders.Right = thinLine;
                    rt_Data.Cells[curspot + 1, 10].Style.Borders.Right = thinLine;
                    rt_Data.Rows[curspot].Height = new Unit(2.9, UnitTypeEnum.Mm);
                    rt_Data.Rows[curspot + 1].Height = new Unit(2.9, UnitTypeEnum.Mm);
                }
            }
            // Columns left in the last row pair get blank text with top and bottom borders, so the
            // boxed grid stays closed across all ten columns.
            if (count < 11) {
                for (int i = count; i < 11; i++)
                {
                    rt_Data.Cells[curspot,i].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
                    rt_Data.Cells[curspot,i].Style.Borders.Top = thinLine;
                    rt_Data.Cells[curspot+1,i].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
                    rt_Data.Cells[curspot + 1, i].Style.Borders.Bottom = thinLine;
                }
            }
            return rt_Data;
        }
    }
}
