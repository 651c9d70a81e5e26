using C1.C1Preview;
using norririo.resources.Internationalization;

namespace norririo.resources.Printing
{
    /// <summary>
    /// A block printed as one piece: getContentBlock builds it, its height is measured, and it
    /// goes onto a page whole (to a new page if it does not fit the rest of the current one).
    /// </summary>
    public abstract class BlockbasedPrintBlock : PrintBlock
    {
        private RenderObject _content;
        private bool _printed;

        /// <summary>The table a block fills; table line blocks get a fresh one per line.</summary>
        protected RenderTable rt_Data = new RenderTable();

        /// <summary>Columns and styles every line of a table line block starts from.</summary>
        protected RenderTable rt_Template = new RenderTable();

        public abstract override RenderObject getContentBlock();

        public override double Height()
        {
            if (_printed)
                return 0;
            if (_content == null)
                _content = getContentBlock();
            return RenderMeasure.Height(_content);
        }

        public override RenderArea getContentWithHeight(double height)
        {
            // A height of 1 asks for the block again on a following page: it is built anew, as
            // Continue may change it.
            if (height == 1)
                _content = null;
            RenderArea area = new RenderArea();
            RenderObject content = _content ?? getContentBlock();
            _content = null;
            if (content != null)
                area.Children.Add(content);
            _printed = true;
            return area;
        }

        public override bool IsFinished()
        {
            return _printed;
        }

        /// <summary>
        /// A grid of equal columns stretched over the page width (columns + 1 columns of one inch
        /// on a table as wide as columns inches), which header and lines address by index.
        /// </summary>
        protected void GenerateEventSplitGrid(int columns)
        {
            rt_Template = new RenderTable
            {
                StretchColumns = StretchTableEnum.EqualWidth,
                ColumnSizingMode = TableSizingModeEnum.Manual,
                Width = new Unit(columns, UnitTypeEnum.Inch),
                Clip = false,
            };
            for (int i = 0; i <= columns; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1, UnitTypeEnum.Inch);
            }
        }

        /// <summary>
        /// The first title row of the athlete lists on the 19 column grid: rank (0), bib (1), name
        /// (2, 5 columns), then nationally birth date (7), nation (8) and club (9, 5 columns), or
        /// internationally birth date (7, 3 columns), nation (10) and an empty cell (11, 3
        /// columns). Relays have no birth date; without wrap the titles stay on one line each.
        /// </summary>
        public void SetAthleteEventFirstBaseLine(RenderTable table, string nationHeader, string clubHeader, bool isInternational, bool isRelay = false, bool wrapTitles = true)
        {
            table.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont, AlignHorzEnum.Right);
            table.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont, AlignHorzEnum.Left);
            table.Cells[0, 2].SpanCols = 5;

            string birth = isRelay ? "" : NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year_of_birth_short");
            table.Cells[0, 7].RenderObject = new RenderText(birth, boldFont, AlignHorzEnum.Center);
            if (isInternational)
            {
                table.Cells[0, 7].SpanCols = 3;
                table.Cells[0, 10].RenderObject = new RenderText(nationHeader, boldFont, AlignHorzEnum.Center);
                table.Cells[0, 11].RenderObject = new RenderText("", boldFont);
                table.Cells[0, 11].SpanCols = 3;
            }
            else
            {
                table.Cells[0, 8].RenderObject = new RenderText(nationHeader, boldFont, AlignHorzEnum.Center);
                table.Cells[0, 9].RenderObject = new RenderText(clubHeader, boldFont, AlignHorzEnum.Left);
                table.Cells[0, 9].SpanCols = 5;
            }

            foreach (TableCell cell in table.Cells.All)
            {
                if (cell.Row == 0 && cell.RenderObject != null)
                    cell.RenderObject.Style.WordWrap = wrapTitles;
            }
        }
    }
}
