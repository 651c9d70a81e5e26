// Stand-in for the WPF Toolkit's ISelectionAdapter and SelectorSelectionAdapter (not served):
// the drop-down list of an AutoCompleteBox, which commits (Enter, click) or cancels (Escape)
// its selected item.
using System.Collections;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);

    public interface ISelectionAdapter
    {
        object SelectedItem { get; set; }
        IEnumerable ItemsSource { get; set; }
        event RoutedEventHandler Commit;
        event RoutedEventHandler Cancel;
        void HandleKeyDown(KeyEventArgs e);
    }

    public class SelectorSelectionAdapter : ISelectionAdapter
    {
        private readonly Selector selector;

        public SelectorSelectionAdapter(Selector selector)
        {
            this.selector = selector;
            selector.MouseLeftButtonUp += (s, e) =>
            {
                if (SelectedItem != null)
                    Commit?.Invoke(this, new RoutedEventArgs());
            };
        }

        public event RoutedEventHandler Commit;
        public event RoutedEventHandler Cancel;

        public object SelectedItem
        {
            get { return selector.SelectedItem; }
            set { selector.SelectedItem = value; }
        }

        public IEnumerable ItemsSource
        {
            get { return selector.ItemsSource; }
            set { selector.ItemsSource = value; }
        }

        public void HandleKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Enter:
                    Commit?.Invoke(this, new RoutedEventArgs());
                    break;
                case Key.Escape:
                    Cancel?.Invoke(this, new RoutedEventArgs());
                    break;
                // Down stops at the last item and Up stops at no selection (-1), whereas the
                // Toolkit adapter wraps from the last item to -1 and from -1 to the last item.
                case Key.Down:
                    if (selector.SelectedIndex < selector.Items.Count - 1)
                        selector.SelectedIndex++;
                    break;
                case Key.Up:
                    if (selector.SelectedIndex > -1)
                        selector.SelectedIndex--;
                    break;
                default:
                    return;
            }
            if (selector.SelectedItem != null)
                (selector as ListBox)?.ScrollIntoView(selector.SelectedItem);
            e.Handled = true;
        }
    }
}
