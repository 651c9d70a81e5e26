// Stand-in for DisplayBoard.Communication.ListData and TransitionTypes of the display-board packet
// library: the table a list element of a layout shows (sent as SetProperty "Data"), and the
// slideshow transitions (sent as SetProperty "TransitionMode").
using System.Data;

namespace DisplayBoard.Communication
{
    public class ListData
    {
        /// <summary>
        /// One row per list line, one column per field the layout binds. The table is named,
        /// as XML serialization of a DataTable requires.
        /// </summary>
        public DataTable Table { get; set; }

        public ListData()
        {
            Table = new DataTable(nameof(ListData));
        }
    }

    public enum TransitionTypes
    {
        Fade,
        SlideLeft
    }
}
