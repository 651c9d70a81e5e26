/*
 * Renders a heat group's heights as a printable table: a localized heading in the top-left cell,
 * then the heights sorted by their Order value, ten per row in columns 1 to 10, each height cell
 * with a thin border. For twelve heights, row 0 holds the heading and the first ten, and row 1
 * holds the last two in columns 1 and 2.
 */
using System.Linq;
using norririo.competition;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing
{
    public class HeightProgressionBlock : BlockbasedPrintBlock
    {
        private HeatGroup heatGroup;

        public HeightProgressionBlock(HeatGroup heatGroup)
        {
            this.heatGroup = heatGroup;
        }

        public override C1.C1Preview.RenderObject getContentBlock()
        {
            var r3 = new C1.C1Preview.RenderTable();

            r3.Cols[0].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Document);

            for (int i = 1; i < 12; i++)
                r3.Cols[i].Width = new C1.C1Preview.Unit(0.5, C1.C1Preview.UnitTypeEnum.Document);

            // Column 11 gets a wider width after the loop but never receives a height, because the
            // wrap below resets after column 10.
            r3.Cols[11].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Document);

            r3.Cells[0, 0].RenderObject = new C1.C1Preview.RenderText("norririo.resources:printing:height_progression".GetLocalizedValue<string>(), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Left);

            int row = 0;
            int col = 1;
            foreach (var h in heatGroup.Heights.OrderBy(h => h.Order))
            {
                r3.Cells[row, col].RenderObject = new C1.C1Preview.RenderText(h.Value.ToString("F"), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                r3.Cells[row, col].Style.Borders.All = PrintBlock.thinLine;
                col++;
                if (col > 10)
                {
                    col = 1;
                    row++;
                }
            }
            return r3;
        }
    }
}
