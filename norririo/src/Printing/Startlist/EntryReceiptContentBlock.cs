/*
 * Lays out entry log items as table rows for a receipt, one slice per call. Each call to
 * getContentWithHeight resumes at lastindex and fills rows until the offered height is used up. It
 * advances lastindex past every row it wrote, so Height afterwards reports only what is still
 * left. The seven column widths match the caption table built by EntryReceiptHeaderBlock, which
 * keeps captions above the right data.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Xaml;
using norririo.resources;
using norririo.resources.Printing;
using norririo.competition;
using norririo.competition.Helper;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Content Factory for EntryReceipts
    /// </summary>
    public class EntryReceiptContentBlock : PrintBlock
    {

        private readonly List<EntryLogItem> entryLogItems;

        public EntryReceiptContentBlock(List<EntryLogItem> elis)
        {
            entryLogItems = elis;
            // Every row counts as this fixed height, both when filling and in Height.
            LineHeight = 4d;
            Type = PrintBlockType.Content;

            lastindex = 0;
        }

        /// <summary>
        /// Index of the next item to print, shared by both overrides and kept between calls.
        /// </summary>
        public int lastindex { get; set; }
        public override RenderArea getContentWithHeight(double height)
        {
            double heightConsumed = 0.0;
            RenderArea ra = new RenderArea();
            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(2d, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.5d, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(6d, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(5d, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3d, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(6d, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(2d, UnitTypeEnum.Cm);

            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;
            int r = 0;
            for (int i = lastindex; i < entryLogItems.Count; ++i)
            {
                EntryLogItem eli = entryLogItems[i];

                rt.Cells[r, 0].RenderObject = new RenderText(eli.SubmissionDateTime.ToShortTimeString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt.Cells[r, 1].RenderObject = new RenderText(eli.Entry.Competitor.Bib, PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt.Cells[r, 2].RenderObject = new RenderText(eli.Entry.Competitor.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt.Cells[r, 3].RenderObject = new RenderText(eli.Entry.Round.Event.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt.Cells[r, 4].RenderObject = new RenderText(eli.Entry.Class.Short, PrintBlock.defaultfont, AlignHorzEnum.Center);
                // A competitor without a club yields null for the club cell.
                rt.Cells[r, 5].RenderObject = new RenderText(eli.Entry.Competitor.Club?.Name, defaultfont, AlignHorzEnum.Left);
                rt.Cells[r, 6].RenderObject = new RenderText(eli.Entry.EntryValueDetail, defaultfont, AlignHorzEnum.Center);
                heightConsumed += LineHeight;
                r = r + 1;
                ++lastindex;
                // The check runs after the row is added, so a call writes at least one row when
                // items remain and may overshoot: height 10 with line height 4 gives rows at 4, 8
                // and 12, three rows in all.
                if (heightConsumed >= height)
                {
                    break;
                }
            }
            ra.Children.Add(rt);
            RenderEmpty spaceAfter = new RenderEmpty();
            spaceAfter.Height = new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(spaceAfter);
            return ra;
        }

        public override double Height()
        {
            if (lastindex >= entryLogItems.Count)
            {
                return 0.0;
            }
            // One extra line is added on top of the remaining rows: 5 left gives 4 × 5 + 4 = 24.
            return LineHeight * (entryLogItems.Count - lastindex) + LineHeight;
        }
    }
}
