/*
 * Prints the registration card part of an entry receipt. It has a 10 mm gap, the entry's start
 * time in bold, and another gap. Below these sit a QR code and a barcode on one row, both built
 * from the log item's entry with the per-entry card type. Their Width and Height properties are
 * applied as millimetres to the returned render objects.
 */
using C1.C1Preview;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using GeneralEnums = norririo.resources.Enums;
using norririo.resources.Printing;
using norririo.resources.Internationalization;
using norririo.competition.Helper;
using norririo.Printing.Pdos;
using norririo.UI;

namespace norririo.Printing.EntryReceipt
{
    public class RegManAdditionalRegistrationCard : BlockbasedPrintBlock
    {
        private EntryLogItem entryLogItem;

        public RegManAdditionalRegistrationCard(EntryLogItem eli)
            : base()
        {
            this.entryLogItem = eli;
            this.Type = PrintBlockType.Content;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea page = new RenderArea();

            RenderEmpty emptySpace = new RenderEmpty();
            emptySpace.Height = new Unit(10, UnitTypeEnum.Mm);
            page.Children.Add(emptySpace);

            // The start time comes from EntryHelper for the entry, formatted as day.month.year and
            // 24-hour time.
            string startTime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starttime") + ": " +
                EntryHelper.GetEntryStartDateTime(entryLogItem.Entry).ToString("dd.MM.yyyy HH:mm");
            page.Children.Add(new RenderText(startTime, boldFont, AlignHorzEnum.Left));
            
            RenderEmpty emptySpace3 = new RenderEmpty();
            emptySpace3.Height = new Unit(10, UnitTypeEnum.Mm);
            page.Children.Add(emptySpace3);

            // The codes are sized explicitly after creation, so the 30 by 30 values here end up as
            // a 30 mm square.
            PrintQRCode qrCodeBlock = new PrintQRCode(1) { Height = 30, Width = 30 };
            RenderObject renderQRCode = qrCodeBlock.getRenderObject(entryLogItem.Entry, null, RegCardType.PerEntry);
            renderQRCode.Width = new Unit(qrCodeBlock.Width, UnitTypeEnum.Mm);
            renderQRCode.Height = new Unit(qrCodeBlock.Height, UnitTypeEnum.Mm);
            page.Children.Add(renderQRCode);

            PrintBarcode barcodeBlock = new PrintBarcode(1) { Height = 30, Width = 80 };
            RenderObject renderBarcode = barcodeBlock.getRenderObject(entryLogItem.Entry, null, RegCardType.PerEntry);
            renderBarcode.Width = new Unit(barcodeBlock.Width, UnitTypeEnum.Mm);
            renderBarcode.Height = new Unit(barcodeBlock.Height, UnitTypeEnum.Mm);
            // The X and Y expressions place the barcode relative to the previous sibling, the QR
            // code. It starts 20 mm right of the QR code's right edge, with both top edges
            // aligned. Adding another child between the two would change what "prev" refers to.
            renderBarcode.X = new Unit("prev.x+prev.width+20mm");
            renderBarcode.Y = new Unit("prev.y");
            page.Children.Add(renderBarcode);

            return page;
        }
    }
}
