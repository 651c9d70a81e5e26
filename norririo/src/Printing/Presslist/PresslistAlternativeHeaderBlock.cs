/*
 * Builds the header printed above a press list ranked by an alternative evaluation. It shows the
 * evaluation's name in a large bold font, followed by a two-row bordered table whose second row
 * holds the column captions. The block is typed as a header in the constructor. The whole area
 * refuses vertical splitting, so the title and captions stay together.
 */
namespace norririo.Printing.Presslist
{
    using C1.C1Preview;
    using norririo.competition;
    using norririo.resources.Printing;
    using static norririo.resources.Printing.PrintBlock;

    public class PresslistAlternativeHeaderBlock : BlockbasedPrintBlock
    {
        readonly AlternativeEvaluation altEval;

        public PresslistAlternativeHeaderBlock(AlternativeEvaluation alev)
        {
            this.altEval = alev;
            this.Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();
            var rt = new RenderText(this.altEval.Name, bigBoldFont);
            ra.Children.Add(rt);

            // The table gets rows 0 and 1. Row 0 carries no text but gets the same thin border as
            // the caption row. Only columns 0 to 6 receive widths and captions.
            var rt_top = new RenderTable(2, 8);
            rt_top.Name = "rttop";

            // Name and result get 6 units each, four times the 1.5 given to year, nation and club.
            // Rank and bib get 1 unit each.
            rt_top.Cols[0].Width = new Unit(1, UnitTypeEnum.Pixel);
            rt_top.Cols[1].Width = new Unit(1, UnitTypeEnum.Pixel);
            rt_top.Cols[2].Width = new Unit(6, UnitTypeEnum.Pixel);
            rt_top.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Pixel);
            rt_top.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Pixel);
            rt_top.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Pixel);
            rt_top.Cols[6].Width = new Unit(6, UnitTypeEnum.Pixel);

            rt_top.Rows[0].Style.Borders.All = thinLine;
            rt_top.Rows[1].Style.Borders.All = thinLine;

            // Rank, bib, year and nation captions are centred, while name, club and result stay
            // left-aligned.
            rt_top.Cells[1, 0].Area.Children.Add(new RenderText("Rk.", boldFont, AlignHorzEnum.Center));
            rt_top.Cells[1, 1].Area.Children.Add(new RenderText("Bib", boldFont, AlignHorzEnum.Center));
            rt_top.Cells[1, 2].Area.Children.Add(new RenderText("Name", boldFont));
            rt_top.Cells[1, 3].Area.Children.Add(new RenderText("Year", boldFont, AlignHorzEnum.Center));
            rt_top.Cells[1, 4].Area.Children.Add(new RenderText("Nat.", boldFont, AlignHorzEnum.Center));
            rt_top.Cells[1, 5].Area.Children.Add(new RenderText("Club", boldFont));
            rt_top.Cells[1, 6].Area.Children.Add(new RenderText("Result", boldFont));

            ra.Children.Add(rt_top);

            // With splitting forbidden, the title and caption table are moved to the next page
            // together rather than separated.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;

            return ra;
        }
    }
}
