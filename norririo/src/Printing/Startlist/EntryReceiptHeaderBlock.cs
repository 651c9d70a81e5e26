/*
 * Builds the block that heads an entry receipt: a title line followed by a one-row table of
 * localized column captions. The column widths repeat those of EntryReceiptContentBlock so the
 * captions sit above the matching data columns. Nothing is drawn when the list of entry log items
 * is empty.
 */
using C1.C1Preview;
using System;
using System.Windows;
using norririo.competition.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class EntryReceiptHeaderBlock : PrintBlock
    {
        private readonly System.Collections.Generic.List<EntryLogItem> entryLogItems;

        public EntryReceiptHeaderBlock(System.Collections.Generic.List<EntryLogItem> elis)
        {
            entryLogItems = elis;
            Type = PrintBlockType.Header;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();            

            // An empty list gives an empty area, though Height still reports 15.
            if (entryLogItems.Count == 0)
            {
                return ra;
            }

            ra.Children.Add(HeaderFooterHelper.getSingleLineHeader("Quittung", ""));
            RenderTable rtTop = new RenderTable(1, 6);
            rtTop.Name = "rttop";
            rtTop.Cols[0].Width = new Unit(2d, UnitTypeEnum.Cm);
            rtTop.Cols[1].Width = new Unit(1.5d, UnitTypeEnum.Cm);
            rtTop.Cols[2].Width = new Unit(6d, UnitTypeEnum.Cm);
            rtTop.Cols[3].Width = new Unit(5d, UnitTypeEnum.Cm);
            rtTop.Cols[4].Width = new Unit(3d, UnitTypeEnum.Cm);
            rtTop.Cols[5].Width = new Unit(6d, UnitTypeEnum.Cm);
            rtTop.Cols[6].Width = new Unit(2d, UnitTypeEnum.Cm);
            // Only the caption row is framed; the data rows from the content block set no borders.
            rtTop.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            // Each caption is looked up in the localization resources by key, so the printed text
            // follows the current language.
            rtTop.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time"), PrintBlock.smallerBoldFont, AlignHorzEnum.Left);
            rtTop.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), PrintBlock.smallerBoldFont, AlignHorzEnum.Center);
            rtTop.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.smallerBoldFont, AlignHorzEnum.Left);
            rtTop.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent"), PrintBlock.smallerBoldFont, AlignHorzEnum.Left);
            rtTop.Cells[0, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.smallerBoldFont, AlignHorzEnum.Center);
            rtTop.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), PrintBlock.smallerBoldFont, AlignHorzEnum.Left);
            rtTop.Cells[0, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), PrintBlock.smallerBoldFont, AlignHorzEnum.Center);
            ra.Children.Add(rtTop);
            // The title and caption table stay together and are not split vertically across pages.
            ra.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.Never;
            return ra;
        }
        public override double Height()
        {
            // A fixed height, independent of the item count and of whether anything was drawn.
            return 15;
        }
    }
}
