/*
 * Prints the content block of a receipt for a confirmed late start. A 10 mm gap is followed by one
 * centred line with the registration and submission times, and then a second gap. The fee follows
 * in large bold type, and the fee remark sits under it. All values come from the single entry log
 * item given to the constructor.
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
    public class RegManAdditionalLateStartConfirmed : BlockbasedPrintBlock
    {
        private EntryLogItem entryLogItem;

        public RegManAdditionalLateStartConfirmed(EntryLogItem eli)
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

            // The registration time is derived from the log item's entry through EntryHelper,
            // while the submission time is read from the log item itself.
            string registrationTime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registrationtime") + ": " +
                EntryHelper.GetRegistrationDateTime(entryLogItem.Entry).ToString("dd.MM.yyyy HH:mm");
            string submissionTime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:submissiontime") + ": " +
                entryLogItem.SubmissionDateTime.ToString("dd.MM.yyyy HH:mm");
            // Tabs around the dash keep the two timestamps apart on one centred line, e.g. "…:
            // 05.03.2021 14:30 - …: 06.03.2021 09:15".
            page.Children.Add(new RenderText(registrationTime + "\t-\t" + submissionTime, defaultfont, AlignHorzEnum.Center));
            
            RenderEmpty emptySpace2 = new RenderEmpty();
            emptySpace2.Height = new Unit(10, UnitTypeEnum.Mm);
            page.Children.Add(emptySpace2);

            // N2 always prints two decimals with the current culture's separators, so a fee of
            // 12.5 in EUR becomes "- EUR 12.50 -".
            string toPay = "- " + entryLogItem.FeeCurrency + " " + entryLogItem.Fee.ToString("N2") + " -";
            page.Children.Add(new RenderText(toPay, bigBoldFont, AlignHorzEnum.Center));
            page.Children.Add(new RenderText(entryLogItem.FeeRemark, boldFont, AlignHorzEnum.Center));

            return page;
        }
    }
}
