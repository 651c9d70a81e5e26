/*
 * Builds the column heading row for the non-competing entries list: a bordered, bold row of
 * country, bib, name, date of birth and event headings in an area that is never split vertically.
 * Its five point widths equal those of the entries content block, so each heading sits over its
 * column.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;

namespace norririo.OrisPrints.NonCompetingEntries
{
    public class OrisNonCompetingEntriesHeaderBlock : BlockbasedPrintBlock
    {
        public OrisNonCompetingEntriesHeaderBlock()
        {
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea area = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Point);
            rt.Cols[1].Width = new Unit(2, UnitTypeEnum.Point);
            rt.Cols[2].Width = new Unit(5, UnitTypeEnum.Point);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Point);
            rt.Cols[4].Width = new Unit(5, UnitTypeEnum.Point);
            // Borders and vertical centring are set on row 0 only, the single heading row.
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt.Cells[0, 0].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].RenderObject = new RenderText("Bib", boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Name", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 3].RenderObject = new RenderText("Date of Birth", boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 4].RenderObject = new RenderText("Event", boldFont, AlignHorzEnum.Left);

            // Right padding of 2 mm on every cell matches the content block's padding.
            rt.CellStyle.Padding.Right = new Unit("2mm");


            area.Children.Add(rt);
            area.SplitVertBehavior = SplitBehaviorEnum.Never;


            return area;
        }
    }
}
