/*
 * Renders the club header of a fee list with HeaderFooterHelper: the club name, plus its region in
 * parentheses when region printing is on and a region is set, followed by a 4 mm gap.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class FeelistHeaderBlock : BlockbasedPrintBlock
    {
        public FeelistHeaderBlock(Club club, PrintOptions options)
        {
            Club = club;
            // immer der header
            Type = PrintBlockType.Content;
            // header ausserhalb der fortsetzungsregelung
            Continue = false;
            PrintRegion = options.PrintRegion;
            Options = options;
        }

        public Club Club { get; set; }

        public bool PrintRegion { get; set; }

        public PrintOptions Options { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea allInfo = new RenderArea();


            // Without a club, only the 4 mm gap is returned.
            if (Club != null)
            {
                string vereinName = Club.Name;
                // A region that is null, empty or whitespace is left out. For example, club "Club
                // A" with region "North" prints as "Club A (North)".
                if (PrintRegion && !string.IsNullOrWhiteSpace(Club.Region)) {
                    vereinName += " (" + Club.Region + ")";
                }
                // The constructor sets Continue to false, so the continued label appears only if
                // Continue is set to true afterwards.
                if (Continue)
                {
                    allInfo.Children.Add(HeaderFooterHelper.getSingleLineHeader(vereinName,
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued")));
                }
                else
                {
                    allInfo.Children.Add(HeaderFooterHelper.getSingleLineHeader(vereinName, ""));
                }

            }

            RenderEmpty renderEmpty = new RenderEmpty(new Unit(4, UnitTypeEnum.Millimeter));
            allInfo.Children.Add(renderEmpty);

            allInfo.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return allInfo;
        }
    }
}
