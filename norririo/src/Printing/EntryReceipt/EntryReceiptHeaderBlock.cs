/*
 * Builds the header of an entry receipt. It holds a single-line title with an optional subtitle, a
 * 4 mm gap and a one-row table of bold, localized column captions. An empty entry log list yields
 * an empty area instead. The log items are only checked for emptiness, and the header text is
 * passed in by the caller.
 */
using C1.C1Preview;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using GeneralEnums = norririo.resources.Enums;
using norririo.resources.Printing;
using System.Collections.Generic;
using norririo.resources.Internationalization;
using norririo.competition.Helper;

namespace norririo.Printing.EntryReceipt
{
    public class EntryReceiptHeaderBlock : BlockbasedPrintBlock
    {
        readonly List<EntryLogItem> entryLogItems;
        readonly string HeaderText;
        readonly string SubHeaderText;

        public EntryReceiptHeaderBlock(List<EntryLogItem> elis, string headerText, string subHeaderText = null)
            : base()
        {
            this.entryLogItems = elis;
            HeaderText = headerText;
            SubHeaderText = subHeaderText;
            this.Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea page = new RenderArea();
            // With no log items, no title or caption row is printed; the empty area keeps the
            // return value non-null.
            if (entryLogItems.Count == 0)
                return page;

            page.Children.Add(HeaderFooterHelper.getSingleLineHeader(HeaderText, SubHeaderText));

            RenderEmpty splitter = new RenderEmpty(new Unit(4, UnitTypeEnum.Mm));
            page.Children.Add(splitter);
                        
            // The table gets only a caption row. Columns 0 and 8 get no caption and act as margins
            // of 0 cm and 0.4 cm around captions in columns 1 to 7.
            RenderTable rt_Data = new RenderTable(1, 6);
            rt_Data.Name = "rttop";
            rt_Data.Cols[0].Width = new Unit(0, UnitTypeEnum.Cm);
            rt_Data.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Data.Cols[2].Width = new Unit(6, UnitTypeEnum.Cm);
            rt_Data.Cols[3].Width = new Unit(5, UnitTypeEnum.Cm);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Data.Cols[5].Width = new Unit(5, UnitTypeEnum.Cm);
            rt_Data.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Data.Cols[7].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Data.Cols[8].Width = new Unit(0.4, UnitTypeEnum.Cm);
            
            // Applies the shared border lining style to the caption row before its cells are
            // filled.
            PrintBlock.SetBorderLinings(rt_Data.Rows[0]);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent"), boldFont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont, AlignHorzEnum.Left);
            // Caption columns and alignments: bib centred, name left, event left, class centred,
            // club left, "ev" centred, info right.
            rt_Data.Cells[0, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev"), boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:info"), boldFont, AlignHorzEnum.Right);

            page.Children.Add(rt_Data);
            // Keeps title, gap and caption row together on one page rather than letting the
            // caption row be separated from its title.
            page.SplitVertBehavior = SplitBehaviorEnum.Never;
            return page;
        }
    }
}
