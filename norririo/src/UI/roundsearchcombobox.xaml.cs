/*
 * A search box tb_Search paired with a combo box cb_Rounds for picking a round. BaseItemsSource is
 * turned into a ListCollectionView, stored in ItemsSource and filtered by FilterRounds against
 * SearchText. Pressing Return copies the typed text into SearchText and reapplies the filter, then
 * either selects the single match or opens the drop-down. A pick in cb_Rounds is copied out to
 * SelectedValue and SelectedItem. Setting either of those pushes it back into cb_Rounds and clears
 * the search, so the full list shows again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using norririo.resources.Annotations;
using norririo.competition;

namespace norririo.UI
{
    public partial class RoundSearchComboBox : UserControl, INotifyPropertyChanged
    {
        private string _lastsearch;

        public RoundSearchComboBox()
        {
            InitializeComponent();

            // Wiring the inner selection here is what keeps SelectedItem and SelectedValue
            // following the user's pick in cb_Rounds.
            cb_Rounds.SelectionChanged += cb_Events_SelectionChanged;
            
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies the pick outward only when it is non-null and differs from SelectedItem. The
        /// property callbacks write back into cb_Rounds with the same item, and this check stops
        /// that round trip from running again. Setting SelectedValue first and then SelectedItem
        /// runs both change callbacks, and each of them clears the search text.
        /// </summary>
        private void cb_Events_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cb_Rounds.SelectedValue != null && SelectedItem != cb_Rounds.SelectedItem)
            {
                SelectedValue = cb_Rounds.SelectedValue;
                SelectedItem = cb_Rounds.SelectedItem;
            }
        }

        [Obsolete]
        public void Refresh()
        {
        }

        public void FocusTextbox()
        {
            tb_Search.Focus();
        }

        /// <summary>
        /// Unwraps a RoundItem to its Round or takes a Round directly; any other item passes. With
        /// no search text every round passes. Otherwise a round passes if its event's short name
        /// equals the text exactly, ignoring case, or if its ClassesString contains the text,
        /// ignoring case. Example: "u12" keeps a round whose event short name is "U12" and one
        /// whose classes string is "U12 M, U14 W", but not one whose short name is "U12A".
        /// </summary>
        private bool FilterRounds(object item)
        {
            Round round = (item as RoundItem)?.Round ?? item as Round;
            if (round == null)
                return true;

            if (string.IsNullOrEmpty(SearchText))
                return true;

            if (string.Equals(round.Event.Short, SearchText, StringComparison.CurrentCultureIgnoreCase))
                return true;

            if (round.ClassesString.ToLower().Contains(SearchText.ToLower()))
                return true;

            return false;
        }

        /// <summary>
        /// Filtering runs only on Return, so typing alone leaves the list as it was. Marking the
        /// key handled keeps Return from reaching other handlers.
        /// </summary>
        private void Tb_Search_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return )
            {
                SearchText = tb_Search.Text;
                if (ItemsSource != null)
                    ItemsSource.Filter = FilterRounds;

                // The count is read after the new filter is set. One entry is selected at once,
                // and several open the drop-down and focus it for keyboard choice. Zero entries
                // leave the selection as it was.
                if (cb_Rounds.Items.Count == 1)
                    cb_Rounds.SelectedIndex = 0;
                else if (cb_Rounds.Items.Count > 1)
                {
                    cb_Rounds.IsDropDownOpen = true;
                    cb_Rounds.Focus();
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the CLR setters below call this. Changes made through SetValue, such as a binding
        /// update, raise no PropertyChanged here.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #region public BaseItemsSourceProperty

        /// <summary>
        /// Source collection set by the user of this control; its change callback rebuilds
        /// ItemsSource.
        /// </summary>
        public static readonly DependencyProperty BaseItemsSourceProperty = DependencyProperty.Register(
            "BaseItemsSource", typeof(IEnumerable), typeof(RoundSearchComboBox), new FrameworkPropertyMetadata(null, BaseItemsSourceChanged));

        /// <summary>
        /// Remembers the current selection, then takes the new value as a ListCollectionView,
        /// either directly or as the WPF default view of that collection. A null value gives a null
        /// view, and no filter is set on it. The default view is shared with anything else using
        /// the default view of the same collection, so FilterRounds applies there too.
        /// </summary>
        private static void BaseItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var norririoEventChooser = (RoundSearchComboBox)d;
            object selectedObject = norririoEventChooser.SelectedItem;

            System.Windows.Data.ListCollectionView newCollection;
            if (e.NewValue is System.Windows.Data.ListCollectionView)
            {
                newCollection = (System.Windows.Data.ListCollectionView)e.NewValue;
            }
            else if (e.NewValue is IList)
            {
                newCollection = (System.Windows.Data.ListCollectionView)CollectionViewSource.GetDefaultView(e.NewValue);
            }
            else
            {
                newCollection = (ListCollectionView)CollectionViewSource.GetDefaultView(e.NewValue);
            }

            norririoEventChooser.ItemsSource = newCollection;
            if (newCollection != null)
            {
                norririoEventChooser.ItemsSource.Filter = norririoEventChooser.FilterRounds;
            }


            // Reselects the previous item if the new items still contain it, so swapping the
            // source keeps the chosen round.
            if (norririoEventChooser.cb_Rounds.Items != null && norririoEventChooser.cb_Rounds.Items.Contains(selectedObject))
            {
                norririoEventChooser.cb_Rounds.SelectedItem = selectedObject;
            }
        }

        public IEnumerable BaseItemsSource
        {
            get => (IEnumerable)GetValue(BaseItemsSourceProperty);
            set => SetValue(BaseItemsSourceProperty, value);
        }

        #endregion

        #region properties

        /// <summary>
        /// Holds the filtered view. It is normally set by the BaseItemsSource callback rather than
        /// by callers.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(ListCollectionView), typeof(RoundSearchComboBox), new PropertyMetadata(null));

        public ListCollectionView ItemsSource
        {
            get => (ListCollectionView)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>
        /// Holds the committed search term. It changes only on Return or is cleared to "" on
        /// selection, not on each keystroke.
        /// </summary>
        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
            "SearchText", typeof(string), typeof(RoundSearchComboBox), new PropertyMetadata(null));

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        #endregion

        #region public SelectedItemProperty (system)

        /// <summary>
        /// AddOwner reuses the Selector property identifier. The metadata here adds
        /// SelectedItemChanged as the change callback.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = Selector.SelectedItemProperty.AddOwner(
            typeof(RoundSearchComboBox), new FrameworkPropertyMetadata(null, SelectedItemChanged));

        /// <summary>
        /// A null value is ignored, so clearing SelectedItem leaves cb_Rounds as it was. Otherwise
        /// it pushes the item inward and empties both the committed and the typed search.
        /// Reassigning the filter re-runs FilterRounds with the empty text, so every round shows
        /// again.
        /// </summary>
        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null) return;
            ((RoundSearchComboBox)d).cb_Rounds.SelectedItem = e.NewValue;
            ((RoundSearchComboBox)d).SearchText = "";
            ((RoundSearchComboBox)d).tb_Search.Text = "";
            if (((RoundSearchComboBox)d).ItemsSource != null)
                ((RoundSearchComboBox)d).ItemsSource.Filter = ((RoundSearchComboBox)d).FilterRounds;
        }

        #endregion


        #region public SelectedIndexProperty (system)

        /// <summary>
        /// Raises PropertyChanged when set through this wrapper. Its change callback is empty, and
        /// no code in this class copies it to or from cb_Rounds.
        /// </summary>
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set
            {
                SetValue(SelectedIndexProperty, value);
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        public static readonly DependencyProperty SelectedIndexProperty = Selector.SelectedIndexProperty.AddOwner(
            typeof(RoundSearchComboBox), new FrameworkPropertyMetadata(0, SelectedIndexChanged));

        private static void SelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion

        #region public SelectedItemProperty

        /// <summary>
        /// SetValue triggers SelectedItemChanged before PropertyChanged is raised.
        /// </summary>
        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set
            {
                SetValue(SelectedItemProperty, value);
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion

        #region public SelectedValueProperty

        public static readonly DependencyProperty SelectedValueProperty = Selector.SelectedValueProperty.AddOwner(
            typeof(RoundSearchComboBox), new FrameworkPropertyMetadata(null, SelectedValueChanged));

        /// <summary>
        /// Unlike SelectedItemChanged, null is passed through, so clearing SelectedValue also
        /// clears the inner combo's value and resets the search.
        /// </summary>
        private static void SelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RoundSearchComboBox)d).cb_Rounds.SelectedValue = e.NewValue; 
            ((RoundSearchComboBox)d).SearchText = "";
            ((RoundSearchComboBox)d).tb_Search.Text = "";
            if (((RoundSearchComboBox)d).ItemsSource != null)
                ((RoundSearchComboBox)d).ItemsSource.Filter = ((RoundSearchComboBox)d).FilterRounds;

        }

        public object SelectedValue
        {
            get => GetValue(SelectedValueProperty);
            set
            {
                SetValue(SelectedValueProperty, value);
                OnPropertyChanged(nameof(SelectedValue));
            }
        }

        #endregion


        #region public SelectedValuePathProperty



        /// <summary>
        /// This and DisplayMemberPath have no change callback, and this class's code never reads
        /// them.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register(
            "SelectedValuePath", typeof(string), typeof(RoundSearchComboBox), new PropertyMetadata(null));

        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        #endregion


        #region public DisplayMemberPath

        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            "DisplayMemberPath", typeof(string), typeof(RoundSearchComboBox), new PropertyMetadata(null));

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        #endregion

        /// <summary>
        /// Exposes cb_Rounds' item collection, which shows the current filtering.
        /// </summary>
        public ItemCollection Items => cb_Rounds.Items;

        /// <summary>
        /// Handlers attach directly to cb_Rounds. They also fire for selections made by the Return
        /// search and by the property callbacks.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged
        {
            add => cb_Rounds.SelectionChanged += value;
            remove => cb_Rounds.SelectionChanged -= value;
        }
    }
}
