/*
 * Builds the two-row heading of the placing table, with column widths matching
 * OrisPlacingTableContentBlock. Rank, Ctry and Total Points span both rows. Each of places 1 to 8
 * takes two columns, with its ordinal on row 0 spanning them and "Pl" and "Pts" beneath on row 1.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;
using static norririo.resources.Printing.PrintBlock;

namespace norririo.OrisPrints.PlacingTable
{
    public class OrisPlacingTableHeaderBlock : BlockbasedPrintBlock
    {
        #region Properties

        public Competition comp { get; set; }

        #endregion Properties

        #region Constructors

        public OrisPlacingTableHeaderBlock(Competition competition)
        {
            comp = competition;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        #endregion Constructors

        #region Public Methods

        public override RenderObject getContentBlock()
        {
            var ro = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.mm);
            rt.Cols[1].Width = new Unit(6, UnitTypeEnum.mm);

            for (int i = 2; i < 18; i++)
            {
                rt.Cols[i].Width = new Unit(1.1, UnitTypeEnum.mm);
            }
            rt.Cols[18].Width = new Unit(1.7, UnitTypeEnum.mm);

            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[1].Style.Borders.All = thinLine;

            // Borders cells 2 to 12 of the second row; the loop below also borders each Pl and Pts
            // cell from column 2 to 17.
            for (int r = 2; r < 13; r++)
            {
                rt.Cells[1, r].Style.Borders.All = thinLine;
            }
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            rt.Cells[0, 0].RenderObject = new RenderText("Rank", boldFont, AlignHorzEnum.Right);
            // SpanRows = 2 makes Rank fill both heading rows, so row 1 of column 0 is covered by
            // the span.
            rt.Cells[0, 0].SpanRows = 2;
            rt.Cells[0, 0].Style.Borders.All = thinLine;

            rt.Cells[0, 1].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].SpanRows = 2;
            rt.Cells[0, 1].Style.Borders.All = thinLine;

            for (int i = 1; i <= 8; i++)
            {
                // Builds the ordinal: 1st, 2nd and 3rd are special cases, and every other place up
                // to 8 gets "th", so 4 becomes 4th.
                string text = i + "th";

                switch (i)
                {
                    case 1:
                        text = "1st";
                        break;
                    case 2:
                        text = "2nd";
                        break;
                    case 3:
                        text = "3rd";
                        break;
                    default:
                        text = i + "th";
                        break;
                }

                // Place i's heading sits at column 2i, and SpanCols = 2 stretches it over column
                // 2i+1. This matches the content block, which puts place i's count and points in
                // those two columns; place 8 covers columns 16 and 17.
                rt.Cells[0, i * 2].RenderObject = new RenderText(text, boldFont, AlignHorzEnum.Center);
                rt.Cells[0, i * 2].SpanCols = 2;
                rt.Cells[0, i * 2].Style.Borders.All = thinLine;

                rt.Cells[1, i * 2].RenderObject = new RenderText("Pl", boldFont, AlignHorzEnum.Center);
                rt.Cells[1, i * 2].Style.Borders.All = thinLine;
                rt.Cells[1, i * 2 + 1].RenderObject = new RenderText("Pts", boldFont, AlignHorzEnum.Center);
                rt.Cells[1, i * 2 + 1].Style.Borders.All = thinLine;
            }
            rt.Cells[0, 18].RenderObject = new RenderText("Total Points", boldFont, AlignHorzEnum.Right);
            // Total Points also spans both rows and sits in column 18, the wider last column.
            rt.Cells[0, 18].SpanRows = 2;

            rt.CellStyle.Padding.Right = new Unit("2mm");

            ro.Children.Add(rt);

            // Never splitting keeps both heading rows together on one page.
            ro.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ro;
        }

        #endregion Public Methods
    }
}
