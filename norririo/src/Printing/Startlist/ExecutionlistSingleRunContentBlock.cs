/*
 * Renders the body rows of a single-run execution list for one heat group as a C1 preview table,
 * in pieces that fit the height the caller offers. Each row is one lane, or one lane/sub-position
 * slot. The constructor fixes the sort order and the number of rows to print. getContentWithHeight
 * walks the slots from the resume point held in lastindex and lastsub. It fills rows from entries,
 * as blank rows, or as numbered empty lanes, then moves that point on. Height reports what is left
 * through _count, which drops with each printed row, so calls must come in page order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    public class ExecutionlistSingleRunContentBlock : PrintBlock
    {
        //if options.blanko == true print Editorform with blank entries
        //if options.emptylanes == true print Editorform with blank lanes

        private readonly bool blanko;
        private readonly bool emptylanes;
        /// <summary>
        /// Entries sorted by lane, then sub-position. Rows look them up by exact
        /// HeatPosition/HeatSubPosition match, so an entry whose position lies outside the lane
        /// grid never prints.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly bool printClassColumn;
        /// <summary>
        /// Rows still to print. In blanko or empty-lane mode this is every slot; otherwise it is
        /// only the slots that hold an entry. Height() is built on this value.
        /// </summary>
        private int _count;
        /// <summary>
        /// 1-based sub-position at which the next call resumes within lane lastindex.
        /// </summary>
        private int lastsub;

        //MANAGED DATA

        public ExecutionlistSingleRunContentBlock(HeatGroup hg, PrintOptions options)
        {
            heatgroup = hg;

            LineHeight = normalProtocolLineHeight;
            Type = PrintBlockType.Content;

            orderedEntries = heatgroup.Entries
                .OrderBy(e => e.HeatPosition)
                .ThenBy(e => e.HeatSubPosition)
                .ToList();
            lastindex = 0;

            blanko = options.Blanko;
            emptylanes = options.EmptyLanes;
            printClassColumn = options.ClassColumn;

            // Every slot prints in blanko or empty-lane mode, so the count is the full grid. For
            // example, 8 lanes in Double mode give 8 × 2 = 16 rows, and 4 lanes in Groups mode
            // give 2 groups × 4 = 8 rows.
            if (blanko || emptylanes)
            {
                _count = heatgroup.Round.Event.AvailableLanes;
                if (heatgroup.Round.Event.SetMode == SetMode.Double || heatgroup.Round.Event.SetMode == SetMode.Groups)
                {
                    _count *= 2;
                }
            }
            else
            {
                _count = orderedEntries.Count;
            }
            lastsub = 1;
        }


        public HeatGroup heatgroup { get; set; }


        /// <summary>
        /// 0-based lane or group index at which the next call resumes; entries are matched against
        /// lastindex + 1.
        /// </summary>
        public int lastindex { get; set; }


        public override RenderArea getContentWithHeight(double height)
        {
            var bucketheight = 0d;
            var ra = new RenderArea();
            // When the remaining rows plus one line do not fit, a block of fewer than 24 rows is
            // not split: an empty area is returned and nothing is consumed. With LineHeight 6 and
            // 10 rows left, any height under 66 yields nothing. At 24 rows or more, the block
            // prints whatever fits.
            if (LineHeight * _count + LineHeight > height && _count < 24)
            {
                return ra;
            }

            //CREATE TABLE
            var bucket = new RenderTable();
            // Column widths match the header block's table so the titles line up. Columns 7 and 8,
            // under the time and rank titles, get thin borders.
            bucket.Cols[0].Width = new Unit(1.0, UnitTypeEnum.Cm);
            bucket.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            bucket.Cols[2].Width = new Unit(4.5, UnitTypeEnum.Cm);
            bucket.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            bucket.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
            bucket.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            bucket.Cols[6].Width = new Unit(6.0, UnitTypeEnum.Cm);
            bucket.Cols[7].Width = new Unit(2.5, UnitTypeEnum.Cm);
            bucket.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            bucket.Cols[7].Style.Borders.All = thinLine;
            bucket.Cols[8].Style.Borders.All = thinLine;

            bucket.Name = "rtData";
            bucket.BreakAfter = BreakEnum.None;

            // Writing starts at table row 1; row 0 is never filled.
            var currentrow = 1;

            var rows = 1;

            // The grid shape depends on set mode. Single has one row per lane and Double has two
            // sub-positions per lane. Groups turns it into two groups of AvailableLanes
            // sub-positions each.
            var cols = heatgroup.Round.Event.AvailableLanes;
            if (heatgroup.Round.Event.SetMode == SetMode.Double)
            {
                rows = 2;
            }
            if (heatgroup.Round.Event.SetMode == SetMode.Groups)
            {
                cols = 2;
                rows = heatgroup.Round.Event.AvailableLanes;
            }

            // Resumes at the lane and sub-position where the previous call stopped.
            for (var i = lastindex; i < cols; i++)
            {
                var currentsub = lastsub;
                for (var sub = currentsub; sub < rows + 1; sub++)
                {
                    bucket.Rows[currentrow].Style.Borders.All = thinLine;
                    bucket.Rows[currentrow].Style.TextAlignVert = AlignVertEnum.Center;

                    //print blank entries
                    if (blanko)
                    {
                        bucket.Rows[currentrow].Height = new Unit(LineHeight, UnitTypeEnum.Mm);
                        bucket.Rows[currentrow].Style.TextAlignVert = AlignVertEnum.Center;
                        bucket.Cells[currentrow, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        // Only the first entry in sort order that matches this slot prints; a
                        // second entry on the same slot is skipped.
                        var newentry = orderedEntries.Where(e => (e.HeatPosition == i + 1) && (e.HeatSubPosition == sub)).FirstOrDefault();

                        if (newentry != null)
                        {
                            //prepare constants
                            bucket.Rows[currentrow].Height = new Unit(LineHeight, UnitTypeEnum.Mm);
                            bucket.Rows[currentrow].Style.TextAlignVert = AlignVertEnum.Center;
                            bucket.Cells[currentrow, 0].RenderObject = new RenderText(newentry.Position, boldFont, AlignHorzEnum.Center);
                            bucket.Cells[currentrow, 1].RenderObject = PrintHelper.getCompetitorBib(newentry);

                            //warninglist
                            var name = newentry.Competitor.Name;
                            // The warning text goes after the name in the same cell.
                            if (newentry.Competitor.Warnings != CompetitorWarnings.None)
                            {
                                name += " " + newentry.Competitor.PrintWarningText;
                            }
                            bucket.Cells[currentrow, 2].RenderObject = new RenderText(name, boldFont);

                            // Without the class column, the name cell spans column 3 as well, as
                            // the header does.
                            if (printClassColumn)
                            {
                                bucket.Cells[currentrow, 3].RenderObject = new RenderText(newentry.Class.Short, defaultfont, AlignHorzEnum.Center);
                            }
                            else
                            {
                                // Combine name and class
                                bucket.Cells[currentrow, 2].SpanCols = 2;
                            }

                            bucket.Cells[currentrow, 4].RenderObject = new RenderText((newentry.Competitor.Yob.ToString()), defaultfont, AlignHorzEnum.Center);

                            //set nation short
                            bucket.Cells[currentrow, 5].RenderObject = new RenderText(NationText.ToSelectedNationText(newentry.Competitor), defaultfont, AlignHorzEnum.Center);

                            //set club name
                            bucket.Cells[currentrow, 6].RenderObject = new RenderText((newentry.Competitor.Club?.Name), defaultfont);

                            //print dummy string for empty time
                            if (newentry.Type == EntryType.WE)
                                bucket.Cells[currentrow, 8].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
                            else
                                bucket.Cells[currentrow, 8].RenderObject = new RenderText(" ", AlignHorzEnum.Center);
                        }
                        else if (emptylanes)
                        {
                            //print empty lanes
                            SetBorderLinings(bucket.Rows[currentrow]);
                            bucket.Rows[currentrow].Height = new Unit(LineHeight, UnitTypeEnum.Mm);

                            //postion
                            var pos = (i + 1).ToString();
                            //if setmode is sideandrun or side, then print side position
                            if (heatgroup.Round.Event.SetMode == SetMode.Double || heatgroup.Round.Event.SetMode == SetMode.Groups)
                            {
                                // In Double and Groups modes the label carries the sub-position:
                                // lane 3, sub 2 prints 3/2.
                                pos += "/" + sub;
                            }
                            bucket.Cells[currentrow, 0].RenderObject = new RenderText(pos, boldFont, AlignHorzEnum.Center);
                        }
                    }//blanko

                    //increase rows if setmode is side or sideandrun
                    if (heatgroup.Round.Event.SetMode == SetMode.Double || heatgroup.Round.Event.SetMode == SetMode.Groups)
                    {
                        // In Double and Groups modes each slot moves to the next row here, and the
                        // lane loop adds one more row. Lane 1 therefore fills rows 1 and 2, row 3
                        // stays empty, and lane 2 starts at row 4. Single mode advances only in
                        // the lane loop.
                        currentrow += 1;
                    }

                    // _count drops by one for every row printed, so Height() shrinks in step with
                    // the rows still to come.
                    if (blanko || emptylanes || orderedEntries.Any(e => (e.HeatPosition == i + 1) && (e.HeatSubPosition == sub)))
                    {
                        _count -= 1;
                    }
                    // Height is charged for every slot visited, including an unfilled slot in
                    // entries-only mode. A call can therefore stop with fewer rows drawn than the
                    // height would hold.
                    bucketheight += LineHeight;

                    // The resume point moves on before the height check, so a break leaves lastsub
                    // at the next unprinted slot.
                    lastsub++;

                    if (bucketheight >= height)
                    {
                        break;
                    }
                }
                // A lane counts as finished only when all its sub-positions are done. After a
                // mid-lane break, the next call restarts the same lane at lastsub.
                if (lastsub > rows)
                {
                    lastsub = 1;
                    lastindex++;
                }

                //increase running
                currentrow += 1;

                // Stops the lane loop too, keeping lastindex and lastsub as the resume point.
                if (bucketheight >= height)
                {
                    break;
                }
            }

            //add table
            ra.Children.Add(bucket);

            //add empty to make space for legend
            var emptya = new RenderEmpty();
            emptya.Height = new Unit(3f, UnitTypeEnum.Mm);
            ra.Children.Add(emptya);

            return ra;
        }

        public override double Height()
        {
            // Once every row has printed, the block reports no height. Otherwise it asks for one
            // line more than the remaining rows: LineHeight 6 with 5 rows left gives 36.
            if (_count <= 0)
            {
                return 0;
            }
            return LineHeight * _count + LineHeight;
        }
    }
}
