/*
 * Looks up the generated row and cell containers of a WPF DataGrid by index, scrolling the grid
 * when UI virtualization has not created them yet. GetCell first gets the row through GetRow. It
 * then searches the row's visual tree depth-first for its cells presenter and asks that
 * presenter's generator for the cell at the column index. Both lookups return null when no
 * container exists, even after the scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace norririo.resources.Helper
{
    public static class DataGridCellHelper
    {
        public static DataGridCell GetCell(int row, int column, DataGrid dg)
        {
            DataGridRow rowContainer = GetRow(row, dg);

            if (rowContainer != null)
            {
                // The search is depth-first, so the first DataGridCellsPresenter found below the
                // row is the one used.
                DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(rowContainer);

                if (presenter == null)
                    return null;
                // try to get the cell but it may possibly be virtualized

                DataGridCell cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;

                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dg.ScrollIntoView(rowContainer, dg.Columns[column]);

                    cell = presenter.ItemContainerGenerator.ContainerFromIndex(column) as DataGridCell;
                }

                return cell;
            }

            return null;
        }

        public static DataGridRow GetRow(int index, DataGrid dg)
        {
            // index must lie inside dg.Items whenever the row is not realized, because the scroll
            // target is read from the Items indexer; an empty grid skips the scroll and returns
            // null.
            DataGridRow row = dg.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;

            // may be virtualized
            if (row == null && dg.Items != null && dg.Items.Count > 0)
            {
                // bring into view and retreive
                dg.ScrollIntoView(dg.Items[index]);

                row = dg.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
            }

            return row;
        }

        /// <summary>
        /// Pre-order depth-first search: each child is tested itself before its subtree is
        /// searched, and the first match ends the loop. When nothing matches it returns default(T),
        /// which is null for these reference types.
        /// </summary>
        private static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);

            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                    child = GetVisualChild<T>(v);
                if (child != null)
                    break;
            }
            return child;
        }
    }
}
