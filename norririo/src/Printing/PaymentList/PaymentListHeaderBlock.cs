/*
 * Builds the page header for a club's payment list as a single-line header with the club name. It
 * can add the region in parentheses and a localized "continued" marker. Continue starts false in
 * the constructor, and without a club the returned area has no content.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.PaymentList
{
    public class PaymentListHeaderBlock : BlockbasedPrintBlock
    {
        public Club Club { get; set; }

        public bool PrintRegion { get; set; }

        public PaymentListHeaderBlock(Club club, bool printRegion = false)
        {
            Club = club;
            Type = PrintBlockType.Header;
            Continue = false;
            PrintRegion = printRegion;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea t = new RenderArea();

            if (Club != null)
            {
                var clubName = Club.Name;
                // The region is added only when PrintRegion is set and the region is not blank;
                // for example, club "X" with region "Y" prints as "X (Y)".
                if (PrintRegion && !string.IsNullOrWhiteSpace(Club.Region))
                {
                    clubName += " (" + Club.Region + ")";
                }

                // When Continue is true, the second header slot gets the localized continued text;
                // otherwise that slot gets an empty string.
                if (Continue)
                {
                    t.Children.Add(HeaderFooterHelper.getSingleLineHeader(clubName, NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued")));
                }
                else
                {
                    t.Children.Add(HeaderFooterHelper.getSingleLineHeader(clubName, ""));
                }

            }

            return t;
        }
    }

}
