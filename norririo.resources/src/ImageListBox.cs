/*
 * List box whose SelectedImageItemValue returns the Value of the selected ImageListboxItem, or
 * null when nothing is selected or the selected item is of another type.
 */
using System.Windows.Controls;

namespace norririo.resources
{
    public class ImageListBox : ListBox
    {
        public object SelectedImageItemValue
        {
            get
            {
                if (this.SelectedItem != null && this.SelectedItem is ImageListboxItem)
                {
                    return (this.SelectedItem as ImageListboxItem).Value;
                }
                return null;
            }
        }
    }
}
