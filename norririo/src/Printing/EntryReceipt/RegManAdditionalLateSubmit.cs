/*
 * Prints the content block of a late-submission receipt. It has a 10 mm gap, the fee framed by
 * dashes in large bold type, and the fee remark beneath it, all taken from the one entry log item
 * passed in.
 */
using C1.C1Preview;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using GeneralEnums = norririo.resources.Enums;
using norririo.resources.Printing;
using norririo.resources.Internationalization;
using norririo.competition.Helper;

namespace norririo.Printing.EntryReceipt
{
    public class RegManAdditionalLateSubmit : BlockbasedPrintBlock
    {
        private EntryLogItem entryLogItem;

        public RegManAdditionalLateSubmit(EntryLogItem eli)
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

            // N2 forces two decimals in the current culture, so a fee of 5 prints as "- CHF 5.00
            // -" when FeeCurrency is "CHF".
            string toPay = "- " + entryLogItem.FeeCurrency + " " + entryLogItem.Fee.ToString("N2") + " -";
            page.Children.Add(new RenderText(toPay, bigBoldFont, AlignHorzEnum.Center));
            page.Children.Add(new RenderText(entryLogItem.FeeRemark, boldFont, AlignHorzEnum.Center));

            return page;
        }
    }
}
