/*
 * Builds the fixed two-row column header of the medal standings table. Rank and Ctry span both
 * rows, and the men's, women's and total groups each span four columns above their G, S, B and Tot
 * sub-columns. Widths are relative, so the table shares out the available width by proportion. The
 * finished table sits in a RenderArea that is never split vertically.
 */
using C1.C1Preview;
using System;
using norririo.resources.Printing;
using norririo.resources;
using norririo.competition;

namespace norririo.OrisPrints.MedalStandings
{
    public class OrisMedalStandingsHeaderBlock : BlockbasedPrintBlock
    {
        public Competition comp { get; set; }

        public OrisMedalStandingsHeaderBlock(Competition competition)
        {
            comp = competition;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();
            var rtTop = new RenderTable() {Name = "rttop"};

            // The relative widths sum to 20 (2 + 6 + twelve 1s). So Rank takes 10 percent of the
            // width, Ctry 30 percent and each of the twelve count columns 5 percent. Any table
            // printed under this header needs the same proportions to line up.
            rtTop.Cols[0].Width = new Unit(2, UnitTypeEnum.Relative);
            rtTop.Cols[1].Width = new Unit(6, UnitTypeEnum.Relative);
            rtTop.Cols[2].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[3].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[4].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[5].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[6].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[7].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[8].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[9].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[10].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[11].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[12].Width = new Unit(1, UnitTypeEnum.Relative);
            rtTop.Cols[13].Width = new Unit(1, UnitTypeEnum.Relative);

            // Borders are set on both whole rows, then on each sub-header cell in row 1 from
            // column 2 through 12.
            rtTop.Rows[0].Style.Borders.All = thinLine;
            rtTop.Rows[1].Style.Borders.All = thinLine;
            for (var i = 2; i < 13; i++)
            {
                rtTop.Cells[1, i].Style.Borders.All = thinLine;
            }

            rtTop.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            // Rank and Ctry span both header rows, so the row-1 cells of columns 0 and 1 stay
            // covered by them.
            rtTop.Cells[0, 0].RenderObject =
                new RenderText("Rank", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[0, 0].SpanRows = 2;
            rtTop.Cells[0, 0].Style.Borders.All = thinLine;
            rtTop.Cells[0, 1].RenderObject =
                new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rtTop.Cells[0, 1].SpanRows = 2;
            rtTop.Cells[0, 1].Style.Borders.All = thinLine;

            rtTop.Cells[0, 2].RenderObject =
                new RenderText("Men", boldFont, AlignHorzEnum.Center);
            // Each group spans four columns: Men covers columns 2 to 5, Women 6 to 9 and Total 10
            // to 13. These match the G, S, B, Tot sub-headers written into row 1 below.
            rtTop.Cells[0, 2].SpanCols = 4;
            rtTop.Cells[0, 2].Style.Borders.All = thinLine;

            rtTop.Cells[0, 6].RenderObject =
                new RenderText("Women", boldFont, AlignHorzEnum.Center);
            rtTop.Cells[0, 6].SpanCols = 4;
            rtTop.Cells[0, 6].Style.Borders.All = thinLine;

            rtTop.Cells[0, 10].RenderObject =
                new RenderText("Total", boldFont, AlignHorzEnum.Center);
            rtTop.Cells[0, 10].SpanCols = 4;
            rtTop.Cells[0, 10].Style.Borders.All = thinLine;

            // The sub-header labels are right-aligned and repeat in the same order under each of
            // the three groups.
            rtTop.Cells[1, 2].RenderObject =
                new RenderText("G", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 3].RenderObject =
                new RenderText("S", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 4].RenderObject =
                new RenderText("B", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 5].RenderObject =
                new RenderText("Tot", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 6].RenderObject =
                new RenderText("G", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 7].RenderObject =
                new RenderText("S", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 8].RenderObject =
                new RenderText("B", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 9].RenderObject =
                new RenderText("Tot", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 10].RenderObject =
                new RenderText("G", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 11].RenderObject =
                new RenderText("S", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 12].RenderObject =
                new RenderText("B", boldFont, AlignHorzEnum.Right);
            rtTop.Cells[1, 13].RenderObject =
                new RenderText("Tot", boldFont, AlignHorzEnum.Right);

            // Every cell gets 2mm of right padding, which keeps the right-aligned labels off the
            // cell's right edge.
            rtTop.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rtTop);
            // Never splitting vertically keeps both header rows together on one page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
