// Stand-in for ComponentOne C1.C1Preview (not served): RenderTable with its cells, rows and columns, which
// grow as the printing code addresses them (Cells[r,c], Rows[i], Cols[i]); a clone gets its own copies of them.
using System.Collections.Generic;

namespace C1.C1Preview
{
    public enum StretchTableEnum { None, All, AllVectors, Both, Columns, EqualWidth, Horizontal, LastColumn, LastVectorOnPage, StretchLast, StretchOnly }
    public enum TableSizingModeEnum { Auto, Fixed, Inherited, Manual, ManualAutofit, Ratio, StarWidth, Stretch }

    public class TableCell
    {
        private RenderArea _area;

        internal TableCell(RenderTable table, int row, int col)
        {
            Table = table;
            Row = row;
            Col = col;
        }

        public RenderTable Table { get; }
        public int Row { get; }
        public int Col { get; }
        public RenderObject RenderObject { get; set; }
        public int SpanCols { get; set; } = 1;
        public int SpanRows { get; set; } = 1;
        public Style Style { get; internal set; } = new Style();
        public Style CellStyle { get; internal set; } = new Style();

        /// <summary>The cell's content as an area, made (and set as RenderObject) on first use.</summary>
        public RenderArea Area
        {
            get
            {
                if (_area == null)
                {
                    _area = RenderObject as RenderArea ?? new RenderArea();
                    RenderObject = _area;
                }
                return _area;
            }
        }
    }

    public class TableVector
    {
        public Style Style { get; internal set; } = new Style();
        public Style CellStyle { get; internal set; } = new Style();
    }

    public class TableRow : TableVector
    {
        public Unit Height { get; set; }
    }

    public class TableCol : TableVector
    {
        public Unit Width { get; set; }
    }

    /// <summary>Rows or columns of a table, made on first use of an index.</summary>
    public class TableVectorCollection<T> where T : TableVector, new()
    {
        private readonly List<T> _items = new List<T>();

        public T this[int index]
        {
            get
            {
                while (_items.Count <= index) _items.Add(new T());
                return _items[index];
            }
        }

        public int Count
        {
            get { return _items.Count; }
            set
            {
                while (_items.Count < value) _items.Add(new T());
                if (_items.Count > value) _items.RemoveRange(value, _items.Count - value);
            }
        }
    }

    public class TableCellCollection
    {
        private readonly RenderTable _table;
        private readonly Dictionary<long, TableCell> _cells = new Dictionary<long, TableCell>();

        internal TableCellCollection(RenderTable table)
        {
            _table = table;
        }

        public TableCell this[int row, int col]
        {
            get
            {
                long key = ((long)row << 32) | (uint)col;
                if (!_cells.TryGetValue(key, out TableCell cell))
                {
                    cell = new TableCell(_table, row, col);
                    _cells.Add(key, cell);
                    if (_table.Rows.Count <= row) _table.Rows.Count = row + 1;
                    if (_table.Cols.Count <= col) _table.Cols.Count = col + 1;
                }
                return cell;
            }
        }

        public IEnumerable<TableCell> All => _cells.Values;

        /// <summary>Copies of the cells of another table: spans, styles and cloned content.</summary>
        internal void CopyFrom(TableCellCollection source)
        {
            foreach (TableCell from in source.All)
            {
                TableCell cell = this[from.Row, from.Col];
                cell.SpanCols = from.SpanCols;
                cell.SpanRows = from.SpanRows;
                cell.Style = from.Style.Clone();
                cell.CellStyle = from.CellStyle.Clone();
                cell.RenderObject = from.RenderObject?.Clone();
            }
        }
    }

    public class RenderTable : RenderObject
    {
        public RenderTable()
        {
            Cells = new TableCellCollection(this);
        }

        public RenderTable(int rows, int cols) : this()
        {
            Rows.Count = rows;
            Cols.Count = cols;
        }

        public TableCellCollection Cells { get; private set; }
        public TableVectorCollection<TableRow> Rows { get; private set; } = new TableVectorCollection<TableRow>();
        public TableVectorCollection<TableCol> Cols { get; private set; } = new TableVectorCollection<TableCol>();
        public Style CellStyle { get; private set; } = new Style();
        public StretchTableEnum StretchColumns { get; set; }
        public TableSizingModeEnum ColumnSizingMode { get; set; }
        public bool Clip { get; set; }

        /// <summary>Gives a memberwise copy (see RenderObject.Clone) its own rows, columns and cells.</summary>
        internal void CopyTableOf(RenderTable source)
        {
            CellStyle = source.CellStyle.Clone();
            Rows = new TableVectorCollection<TableRow>();
            for (int i = 0; i < source.Rows.Count; i++)
            {
                Rows[i].Height = source.Rows[i].Height;
                Rows[i].Style = source.Rows[i].Style.Clone();
                Rows[i].CellStyle = source.Rows[i].CellStyle.Clone();
            }
            Cols = new TableVectorCollection<TableCol>();
            for (int i = 0; i < source.Cols.Count; i++)
            {
                Cols[i].Width = source.Cols[i].Width;
                Cols[i].Style = source.Cols[i].Style.Clone();
                Cols[i].CellStyle = source.Cols[i].CellStyle.Clone();
            }
            Cells = new TableCellCollection(this);
            Cells.CopyFrom(source.Cells);
        }
    }
}
