/*
 * Holds a row object, a column object, the value resolved for that pair and the framework element
 * that displays it.
 */
namespace norririo.resources.Controls.MultiSelectGrid
{
    public class Intersection
    {
        public object RowObject { get; set; }
        public object ColumnObject { get; set; }
        public object ResolvedObject { get; set; }
        public System.Windows.FrameworkElement DisplayingObject { get; set; }
    }
}
