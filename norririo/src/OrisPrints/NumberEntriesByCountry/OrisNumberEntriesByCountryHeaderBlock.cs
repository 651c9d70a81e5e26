/*
 * Prints the column headings Ctry, Men, Women and Total Athletes for the entries-by-nation list as
 * one bordered, vertically centred row. Its four column widths must stay equal to those in the
 * per-club content block and the totals block, or the headings and figures drift out of line.
 */
using C1.C1Preview;
using norririo.resources.Printing;
using static norririo.resources.Printing.PrintBlock;

namespace norririo.OrisPrints.NumberEntriesByCountry
{
    public class OrisNumberEntriesByCountryHeaderBlock : BlockbasedPrintBlock
    {
        #region Properties

        private norririo.competition.Competition competition;

        #endregion Properties

        #region Constructors

        public OrisNumberEntriesByCountryHeaderBlock(norririo.competition.Competition comp)
        {
            this.competition = comp;
            Continue = false;
            Type = PrintBlockType.Header;

        }

        #endregion Constructors

        #region Public Methods

        public override RenderObject getContentBlock()
        {
            // Create Top Section
            var ro = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(7, UnitTypeEnum.mm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.mm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.mm);
            rt.Cols[3].Width = new Unit(4, UnitTypeEnum.mm);

            rt.Rows[0].Style.Borders.All = thinLine;

            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            // Ctry is left-aligned over the nation-and-club text. The three count headings are
            // right-aligned so they sit over right-aligned numbers.
            rt.Cells[0, 0].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].RenderObject = new RenderText("Men", boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Women", boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 3].RenderObject = new RenderText("Total Athletes", boldFont, AlignHorzEnum.Right);

            // The 2mm right padding matches the content rows, so right-aligned headings end where
            // the numbers end.
            rt.CellStyle.Padding.Right = new Unit("2mm");
            ro.Children.Add(rt);
            // Never splitting keeps the heading row whole on one page.
            ro.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ro;
        }

        #endregion Public Methods
    }
}
