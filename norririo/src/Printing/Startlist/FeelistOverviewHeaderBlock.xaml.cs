/*
 * Builds the header of a per-club overview printout: one bordered table row with localized bold
 * captions for club, single, relay and team starts (each spanning two columns) and a sum, followed
 * by a 4-point spacer, all kept on one page.
 */
using C1.C1Preview;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist {
    public class FeelistOverviewHeaderBlock : PrintBlock {
        public FeelistOverviewHeaderBlock() {
            Type = PrintBlockType.Header;
        }

        /// <summary>
        /// The height argument is ignored; the same header area is built for any value.
        /// </summary>
        public override RenderArea getContentWithHeight(double height) {
            RenderArea v = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            // Nine columns: a 6-char club column, three 1.5-char pairs under the start captions, a
            // 2-char sum column and a 0.5-char column left empty in this row.
            rt.Cols[0].Width = new Unit(6, UnitTypeEnum.Char);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[7].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[8].Width = new Unit(0.5, UnitTypeEnum.Char);
            SetBorderLinings(rt.Rows[0]);
            rt.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club", null, null), boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_single", null, null), boldFont, AlignHorzEnum.Center);
            // Spanning two columns means cells [0,2], [0,4] and [0,6] get no caption of their own.
            rt.Cells[0, 1].SpanCols = 2;
            rt.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_relay", null, null), boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 3].SpanCols = 2;
            rt.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_team", null, null), boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 5].SpanCols = 2;
            rt.Cells[0, 7].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum", null, null), boldFont, AlignHorzEnum.Right);

            v.Children.Add(rt);
            RenderEmpty empty = new RenderEmpty(new Unit(4, UnitTypeEnum.Point));
            v.Children.Add(empty);
            // Never splitting keeps the table and spacer together.
            v.SplitVertBehavior = SplitBehaviorEnum.Never;
            return v;
        }

        /// <summary>
        /// This constant 15 does not change when the columns or fonts above change.
        /// </summary>
        public override double Height() {
            return 15;
        }
    }
}
