/*
 * Prints a receipt of entry log items as a table with one print line per item. The constructor
 * sets the line count to the number of items and builds a nine-column template. GetCurrentLine
 * reads the item at CurrentLineIndex and fills row 0 of rt_Data with bib, name, event, class,
 * club, entry value and a status note. Relay entries get one more row below with the relay area.
 */
using System.Collections.Generic;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing.EntryReceipt
{
    public class EntryReceiptContentBlock : TableLinebasedPrintBlock
    {
        public EntryReceiptContentBlock(List<EntryLogItem> elis) : base()
        {
            entryLogItems = elis;
            Type = PrintBlockType.Content;

            // LineCount equals the list size, so line indices 0 to Count-1 map one-to-one onto
            // items, and an empty list gives zero lines.
            LineCount = elis.Count;

            rt_Template = new RenderTable();
            // Column 0 has zero width and GetCurrentLine never writes to it, so the visible data
            // starts in column 1.
            rt_Template.Cols[0].Width = new Unit(0, UnitTypeEnum.CM);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.CM);
            rt_Template.Cols[2].Width = new Unit(6, UnitTypeEnum.CM);
            rt_Template.Cols[3].Width = new Unit(5, UnitTypeEnum.CM);
            rt_Template.Cols[4].Width = new Unit(2, UnitTypeEnum.CM);
            rt_Template.Cols[5].Width = new Unit(5, UnitTypeEnum.CM);
            rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.CM);
            rt_Template.Cols[7].Width = new Unit(4, UnitTypeEnum.CM);
            rt_Template.Cols[8].Width = new Unit(0.4, UnitTypeEnum.CM); // magic number ; die Bilder sind 4mm breit
        }

        private readonly List<EntryLogItem> entryLogItems;

        public override RenderObject GetCurrentLine()
        {
            int i = 0;

            EntryLogItem elis = entryLogItems[CurrentLineIndex];

            rt_Data.Cells[i, 1].RenderObject = PrintHelper.getCompetitorBib(elis.Entry);
            // Entries of type WE get the localized without-evaluation note in parentheses after
            // the name. Every other type gets an empty suffix.
            string isWV = elis.Entry.Type == EntryType.WE ? " (" + resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")" : "";
            string fullName = elis.Entry.Competitor.Name + isWV;
            rt_Data.Cells[i, 2].RenderObject = new RenderText(fullName, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[i, 3].RenderObject = new RenderText(elis.Entry.Round.Event.NameWithInfo, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[i, 4].RenderObject = new RenderText(elis.Entry.Class.Short, defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[i, 5].RenderObject = new RenderText(elis.Entry.Competitor.Club?.Name, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[i, 6].RenderObject = new RenderText(elis.Entry.EntryValueDetail, defaultfont, AlignHorzEnum.Center);

            // The note follows the log action. A new receipt adds the late-start note only when
            // the item is late. A cancel adds the cancelled note. A confirm adds the confirmed
            // note only while the entry is still marked as starting. Any other combination leaves
            // the cell empty.
            string appendix = "";
            if (elis.Action == EntryLogItem.EntryAction.NewReceipt && elis.IsLate)
            {
                appendix += resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:late_start_confirmed_short");
            }
            if (elis.Action == EntryLogItem.EntryAction.CancelStart)
            {
                appendix += resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:start_cancelled");
            }
            if (elis.Action == EntryLogItem.EntryAction.ConfirmStart && elis.Entry.Start)
            { // im Zurücksetzen gibt es den Entrytyp nicht
                appendix += resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:start_confirmed");
            }
            rt_Data.Cells[i, 7].RenderObject = new RenderText(appendix, defaultfont, AlignHorzEnum.Right);

            // For relays i becomes 1, so a second table row is used. Its column 2 spans five
            // columns, covering columns 2 to 6, to print the relay area beneath the main line.
            if (elis.Entry.Competitor.Type == CompetitorType.Relay)
            {
                i++;
                rt_Data.Cells[i, 2].RenderObject = PrintHelper.getRelayArea(elis.Entry, true, false);
                rt_Data.Cells[i, 2].SpanCols = 5;
                rt_Data.Cells[i, 2].RenderObject.Style.Spacing = normalLineOffset;
            }

            return rt_Data;
        }
    }
}
