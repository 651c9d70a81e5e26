// Stand-in for ComponentOne C1.WPF.DataGrid (not served): C1DataGrid, built on WPF's DataGrid, with the
// CurrentCell.Value the converters of norririo read.
using System.Windows.Controls;

namespace C1.WPF.DataGrid
{
    public class C1DataGrid : System.Windows.Controls.DataGrid
    {
        /// <summary>The current cell with the value its column shows for the current item.</summary>
        public new C1DataGridCurrentCell CurrentCell => new C1DataGridCurrentCell(base.CurrentCell);
    }

    public class C1DataGridCurrentCell
    {
        public C1DataGridCurrentCell(DataGridCellInfo cellInfo)
        {
            Item = cellInfo.Item;
            Column = cellInfo.Column;
        }

        public object Item { get; }
        public DataGridColumn Column { get; }

        /// <summary>The value the column binds for the item (the item itself when the column binds none).</summary>
        public object Value => Column == null || Item == null ? Item : Column.OnCopyingCellClipboardContent(Item) ?? Item;
    }

    /// <summary>The grid under the name ucCallroomEventList aliases (using DataGrid = C1.WPF.DataGrid.DataGrid).</summary>
    public class DataGrid : C1DataGrid
    {
    }
}
