/*
 * Builds the column heading row for the multi-medalists list as a bordered, bold table inside an
 * area that is never split vertically, so the heading stays in one piece on a page. Its six
 * columns use the same point widths as the multi-medalist content block, which keeps each heading
 * over its data.
 */
using C1.C1Preview;
using norririo.resources.Printing;

namespace norririo.OrisPrints.MultiMedalists
{
    public class OrisMultiMedalistsHeaderBlock : BlockbasedPrintBlock
    {
        public OrisMultiMedalistsHeaderBlock()
        {
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea area = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            // The widths 2, 6, 3, 6, 2, 2 points must stay equal to those in the content block for
            // the columns to line up.
            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Point);
            rt.Cols[1].Width = new Unit(6, UnitTypeEnum.Point);
            rt.Cols[2].Width = new Unit(3, UnitTypeEnum.Point);
            rt.Cols[3].Width = new Unit(6, UnitTypeEnum.Point);
            rt.Cols[4].Width = new Unit(2, UnitTypeEnum.Point);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Point);
            // Borders and vertical centring apply only to heading row 0.
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt.Cells[0, 0].RenderObject = new RenderText("Rank", boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 1].RenderObject = new RenderText("Name", boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 3].RenderObject = new RenderText("Event", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 4].RenderObject = new RenderText("Medals", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 5].RenderObject = new RenderText("Total", boldFont, AlignHorzEnum.Right);
            rt.CellStyle.Padding.Right = new Unit("2mm");


            area.Children.Add(rt);
            area.SplitVertBehavior = SplitBehaviorEnum.Never;



            return area;
        }
    }
}
