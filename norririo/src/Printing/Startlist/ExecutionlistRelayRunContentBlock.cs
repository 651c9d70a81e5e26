/*
 * Lays out the execution list rows for a relay heat group, one slot per lane or lane/sub-position.
 * It can print real entries, blank forms or numbered empty lanes. The constructor orders the
 * entries and fixes the slot count. Each call to getContentWithHeight then prints as many slots as
 * fit the given height and records where it stopped in lastindex and lastsub, so the next call
 * resumes there. Height() reports what is still left from count, which is lowered only for slots
 * that were actually printed.
 */
#region

using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

#endregion

namespace norririo.Printing.Startlist
{
    public class ExecutionlistRelayRunContentBlock : PrintBlock
    {
        /// <summary>
        /// When set, every slot prints as two blank rows and entries are ignored.
        /// </summary>
        private readonly bool blanko;
        /// <summary>
        /// When set, lanes with no entry print a numbered placeholder instead of being skipped.
        /// </summary>
        private readonly bool emptylanes;
        private readonly List<SingleEntry> orderedEntries;
        private readonly bool printClassColumn;
        /// <summary>
        /// Slots still to print. Height() and the fits-on-page test in getContentWithHeight depend
        /// on it, so it must go down in step with printed slots.
        /// </summary>
        private int count;
        /// <summary>
        /// The 1-based sub-position to resume at within the lane lastindex.
        /// </summary>
        private int lastsub;

        public ExecutionlistRelayRunContentBlock(HeatGroup hg, PrintOptions options)
        {
            heatgroup = hg;
            LineHeight = 21;
            Type = PrintBlockType.Content;
            // Sorting by lane, then sub-position, keeps the list in print order. Lookups below
            // still search it by position pairs.
            orderedEntries = heatgroup.Entries
                .OrderBy(e => e.HeatPosition)
                .ThenBy(e => e.HeatSubPosition).ToList();

            lastindex = 0;
            blanko = options.Blanko;
            emptylanes = options.EmptyLanes;
            printClassColumn = options.ClassColumn;
            lastindex = 0;
            // Blank or empty-lane printing shows every lane, so count comes from the lane count,
            // doubled when each lane has two subs. For example, 8 lanes in Double mode give 16.
            // Otherwise only real entries count.
            if (blanko || emptylanes)
            {
                count = heatgroup.Round.Event.AvailableLanes;
                // 2 subs per lane in case of 4 lane races.
                if (heatgroup.Round.Event.SetMode == SetMode.Double ||
                    heatgroup.Round.Event.SetMode == SetMode.Groups)
                    count *= 2;
            }
            else
            {
                count = orderedEntries.Count;
            }

            lastsub = 1;
        }
        public HeatGroup heatgroup { get; set; }
        public int lastindex { get; set; }
        /// <summary>
        /// Continues from lastindex/lastsub and adds slots until the height used reaches the height
        /// given, then leaves the resume point for the next call.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            var oheight = 0.0;
            RenderTable rtData;

            var rac = new RenderArea();
            // A remainder of fewer than 12 slots is not split. For example, with count 5 it needs
            // 21 × 5 + 21 = 126, so a height of 100 returns an empty area and all five slots print
            // together later. With 12 or more slots, the layout goes ahead and splits across
            // calls.
            if (LineHeight * this.count + LineHeight > height && this.count < 12) return rac;
            rtData = new RenderTable();

            rtData.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rtData.Cols[1].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rtData.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rtData.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rtData.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rtData.Cols[4].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rtData.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rtData.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);

            rtData.Name = "rtData";
            rtData.BreakAfter = BreakEnum.None;
            // Rows are filled from index 1 upward, and rtc moves by a different amount for each
            // kind of slot.
            var rtc = 1;
            var sub = 1;
            // Normal mode loops lanes × 1 sub, and Double mode lanes × 2. Groups mode swaps the
            // axes into 2 groups × AvailableLanes subs, so 8 lanes still give 16 slots, matching
            // count.
            var laneCount = heatgroup.Round.Event.AvailableLanes;
            if (heatgroup.Round.Event.SetMode == SetMode.Double)
            {
                sub = 2;
            }
            if (heatgroup.Round.Event.SetMode == SetMode.Groups)
            {
                laneCount = 2;
                sub = heatgroup.Round.Event.AvailableLanes;
            }

            for (var p = this.lastindex; p < laneCount; p++)
            {
                for (var s = lastsub; s < sub + 1; s++)
                {
                    rtData.Rows[rtc].Style.Borders.All = thinLine;
                    rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;
                    // Blank forms put two empty rows per slot to write in by hand.
                    if (blanko)
                    {
                        rtData.Rows[rtc].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Pixel);
                        rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;
                        rtData.Cells[rtc, 0].RenderObject = new RenderText("  ", boldFont,
                            AlignHorzEnum.Center);
                        rtc++;
                        rtData.Rows[rtc].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Pixel);
                        rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;
                        rtData.Cells[rtc, 0].RenderObject = new RenderText("  ", boldFont,
                            AlignHorzEnum.Center);
                        rtc++;
                    }
                    else
                    {
                        // The entry is matched on 1-based lane p + 1 and sub-position s. With no
                        // match and neither option set, the slot prints nothing.
                        var single =
                            orderedEntries.Where(
                                e =>
                                    e.HeatPosition == p + 1 &&
                                    e.HeatSubPosition == s)
                                .FirstOrDefault();
                        if (single != null)
                        {
                            rtData.Rows[rtc].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Pixel);
                            rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;
                            rtData.Cells[rtc, 0].RenderObject = new RenderText(single.Position, boldFont,
                                AlignHorzEnum.Center);
                            var name = single.Competitor.Name;
                            if (single.Competitor.Warnings != CompetitorWarnings.None)
                            {
                                // The warning text is appended to the name only when some warning
                                // flag is set.
                                name = name + " " + single.Competitor.PrintWarningText;
                            }
                            rtData.Cells[rtc, 1].RenderObject =
                                new RenderText(name, boldFont);
                            rtData.Cells[rtc, 1].SpanCols = 2;
                            rtData.Cells[rtc, 3].RenderObject = new RenderText(
                                NationText.ToSelectedNationText(single.Competitor), defaultfont,
                                AlignHorzEnum.Center);
                            rtData.Cells[rtc, 4].RenderObject = new RenderText(
                                single.Competitor.Club?.Name, defaultfont);
                            rtData.Cells[rtc, 5].Style.Borders.All = thinLine;

                            rtData.Cells[rtc, 6].Style.Borders.All = thinLine;
                            // Entries of type WE get a "without evaluation" note in the last
                            // column. Other entries get a blank cell that keeps the box.
                            if (single.Type == EntryType.WE)
                            {
                                rtData.Cells[rtc, 6].RenderObject =
                                    new RenderText(
                                        LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"),
                                        AlignHorzEnum.Center);
                            }
                            else
                            {
                                rtData.Cells[rtc, 6].RenderObject =
                                    new RenderText(
                                        " ", AlignHorzEnum.Center);
                            }
                            rtc++;
                            // The second row of an entry carries the relay area from PrintHelper,
                            // across columns 1–4.
                            rtData.Cells[rtc, 1].RenderObject = PrintHelper.getRelayArea(single);
                            rtData.Cells[rtc, 1].SpanCols = 4;
                        }
                        else if (emptylanes)
                        {
                            rtData.Rows[rtc].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Pixel);
                            rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;

                            rtData.Cells[rtc, 5].Style.Borders.All = thinLine;

                            rtData.Cells[rtc, 6].Style.Borders.All = thinLine;
                            // The label shows the lane, and in two-sub modes also the sub. For
                            // example, lane 3, sub 2 prints "3/2".
                            var name2 = (p + 1).ToString();
                            if (heatgroup.Round.Event.SetMode == SetMode.Double ||
                                heatgroup.Round.Event.SetMode == SetMode.Groups)
                            {
                                name2 = name2 + "/" + s;
                            }
                            rtData.Cells[rtc, 0].RenderObject =
                                new RenderText(name2, boldFont, AlignHorzEnum.Center);

                            rtc++;
                            rtData.Rows[rtc].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Pixel);
                            rtData.Rows[rtc].Style.TextAlignVert = AlignVertEnum.Center;

                            rtData.Cells[rtc, 0].RenderObject = new RenderText("  ", boldFont,
                                AlignHorzEnum.Center);
                            rtc++;
                        }
                    }
                    // Each slot ends with a thin spacer row. Two-sub modes skip one more row so
                    // that slots stay visually grouped.
                    rtc++;
                    rtData.Cells[rtc, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
                    if (heatgroup.Round.Event.SetMode == SetMode.Double ||
                        heatgroup.Round.Event.SetMode == SetMode.Groups)
                    {
                        rtc++;
                    }
                    // Each printed slot uses up one line of the remaining height. Empty slots
                    // that are not printed use none.
                    if (blanko || emptylanes ||
                        orderedEntries.Any(e => e.HeatPosition == p + 1 && e.HeatSubPosition == s))
                    {
                        count--;
                        oheight = oheight + LineHeight;
                    }
                    // lastsub moves on before the height test, so a break here leaves it pointing
                    // at the next unprinted slot.
                    lastsub++;
                    if (oheight >= height) break;
                }

                // Only a finished lane moves lastindex on and resets lastsub to 1. A break
                // mid-lane keeps both, so the next call resumes in the same lane.
                if (lastsub > sub)
                {
                    lastsub = 1;
                    lastindex++;
                }
                rtc++;
                // Slots are counted at LineHeight each, not at the real row heights, and this same
                // total stops the outer loop.
                if (oheight >= height) break;
            }
            rac.Children.Add(rtData);
            var re = new RenderEmpty { Height = new Unit(3, UnitTypeEnum.Pixel) };
            rac.Children.Add(re);

            return rac;
        }

        /// <summary>
        /// Reports the remaining slots plus one extra line, or 0 once none are left. For example,
        /// count 8 gives 21 × 8 + 21 = 189.
        /// </summary>
        public override double Height()
        {
            return count <= 0 ? 0 : LineHeight * count + LineHeight;
        }
    }
}
