/*
 * Multi-select drop-down that wraps each ItemsSource entry in a Node with an IsSelected flag,
 * shows those nodes in the inner MultiSelectCombo, and keeps SelectedItems in step with the flags
 * in both directions. Replacing ItemsSource, or changing it as an observable collection, rebuilds
 * the nodes and reapplies the current selection. Replacing or changing SelectedItems marks the
 * matching nodes and refreshes Text. A checkbox click copies the node flags back into
 * SelectedItems and raises the bubbling SelectedItemsChanged event. Text joins the localized
 * display values of the selected items, or shows DefaultText when none are selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;

namespace norririo.resources
{
    /// <summary>
    ///     Interaction logic for MultiSelectComboBox
    /// </summary>
    public partial class MultiSelectComboBox
    {
        /// <summary>
        /// Raised by SetSelectedItems after every rewrite of SelectedItems; the
        /// SelectedItemsChanged CLR event adds and removes handlers for it.
        /// </summary>
        public static RoutedEvent SelectedItemsChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedItemsChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(MultiSelectComboBox));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        /// <summary>
        /// Empty means each item's ToString is shown; otherwise it names a property that SetText
        /// reads by reflection.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyProperty.Register("DisplayMemberPath", typeof(string), typeof(MultiSelectComboBox),
                new FrameworkPropertyMetadata(string.Empty));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(MultiSelectComboBox),
                new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty DefaultTextProperty =
            DependencyProperty.Register("DefaultText", typeof(string), typeof(MultiSelectComboBox),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Wrappers for the current ItemsSource entries in source order; this same instance is
        /// handed to the inner combo on each rebuild.
        /// </summary>
        private readonly ObservableCollection<Node> _nodeList;

        public MultiSelectComboBox()
        {
            // Must exist before SelectedItems is set below, because that set triggers
            // OnSelectedItemsChanged, which walks this list.
            _nodeList = new ObservableCollection<Node>();

            // Gives each instance its own empty list instead of a shared default; SetCurrentValue
            // leaves any binding on the property in place. This path does not touch
            // MultiSelectCombo, so it can run before InitializeComponent creates it.
            SetCurrentValue(SelectedItemsProperty, new List<object>());

            InitializeComponent();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IList SelectedItems
        {
            get => (IList)GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string DefaultText
        {
            get => (string)GetValue(DefaultTextProperty);
            set => SetValue(DefaultTextProperty, value);
        }

        public event RoutedEventHandler SelectedItemsChanged
        {
            add => AddHandler(SelectedItemsChangedEvent, value);
            remove => RemoveHandler(SelectedItemsChangedEvent, value);
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (MultiSelectComboBox)d;

            try
            {
                // Only an observable source is subscribed; removing before adding keeps a single
                // subscription on the current collection.
                if (obj.ItemsSource is INotifyCollectionChanged)
                {
                    obj.UnBindCollectionChangedEvent();
                    obj.BindCollectionChangedEvent();
                }
            }
            catch (Exception exception)
            {
            }

            // Rebuilt nodes take their selection from the current SelectedItems.
            obj.DisplayInControl();
        }

        private void BindCollectionChangedEvent()
        {
            var coll = ItemsSource as INotifyCollectionChanged;

            if (coll != null)
            {
                // CollectionChangedEventManager subscribes weakly, so the source collection does
                // not keep this control alive.
                CollectionChangedEventManager.AddHandler(coll, MultiSelectComboBox_CollectionChanged);
            }
        }

        private void UnBindCollectionChangedEvent()
        {
            var coll = ItemsSource as INotifyCollectionChanged;

            if (coll != null)
            {
                CollectionChangedEventManager.RemoveHandler(coll, MultiSelectComboBox_CollectionChanged);
            }
        }

        private void BindSelectedCollectionChangedEvent()
        {
            var coll = SelectedItems as INotifyCollectionChanged;

            if (coll != null)
            {
                CollectionChangedEventManager.AddHandler(coll, SelectedItems_CollectionChanged);
            }
        }

        /// <summary>
        /// Nodes are re-marked before SetText, because SetText reads node flags rather than
        /// SelectedItems.
        /// </summary>
        private void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SelectNodes();
            SetText();
        }

        private void UnBindSelectedCollectionChangedEvent()
        {
            var coll = SelectedItems as INotifyCollectionChanged;

            if (coll != null)
            {
                CollectionChangedEventManager.RemoveHandler(coll, SelectedItems_CollectionChanged);
            }
        }

        /// <summary>
        /// Any add, remove or reset in ItemsSource rebuilds every node.
        /// </summary>
        private void MultiSelectComboBox_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            DisplayInControl();
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var obj = (MultiSelectComboBox)d;

            try
            {
                // Same single-subscription rule as for ItemsSource, applied to an observable
                // SelectedItems.
                if (obj.SelectedItems is INotifyCollectionChanged)
                {
                    obj.UnBindSelectedCollectionChangedEvent();
                    obj.BindSelectedCollectionChangedEvent();
                }
            }
            catch (Exception exception)
            {
            }

            obj.SelectNodes();
            obj.SetText();
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // The handler is detached while SetSelectedItems clears and refills SelectedItems.
            // Otherwise the Clear would run SelectNodes, which unmarks every node, and the refill
            // would then add nothing.
            var coll = SelectedItems as INotifyCollectionChanged;

            if (coll != null)
            {
                CollectionChangedEventManager.RemoveHandler(coll, SelectedItems_CollectionChanged);
            }

            var chk = (CheckBox)sender;

            var count = 0;

            foreach (var node in _nodeList)
            {
                if (node.IsSelected)
                {
                    count += 1;
                }
            }

            SetSelectedItems();
            SetText();

            // Read again because SetSelectedItems may have replaced a null value with a new list.
            coll = SelectedItems as INotifyCollectionChanged;

            if (coll != null)
            {
                CollectionChangedEventManager.AddHandler(coll, SelectedItems_CollectionChanged);
            }
        }

        /// <summary>
        /// Ends with an empty SelectedItems, a raised SelectedItemsChanged event, and Text set to
        /// DefaultText.
        /// </summary>
        public void UnselectAll()
        {
            _nodeList.ToList().ForEach(n => { n.IsSelected = false; });
            SetSelectedItems();
            SetText();
        }

        private void SelectNodes()
        {
            // Every node is unmarked first, so items removed from SelectedItems lose their check.
            _nodeList.ToList().ForEach(n => { n.IsSelected = false; });

            // A null SelectedItems is replaced by an empty list, so no node ends up marked.
            if (SelectedItems == null)
            {
                SetSelectedItems();
            }

            if (SelectedItems != null)
            {
                foreach (var si in SelectedItems.Cast<object>())
                {
                    // Uses static object.Equals, which handles null and calls any overridden
                    // Equals. Only the first equal node is marked: with ItemsSource {A, B, A} and
                    // SelectedItems {A}, only the first A is checked.
                    var node = _nodeList.FirstOrDefault(i => Equals(i.Data, si));

                    if (node != null)
                    {
                        node.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the existing list in place, so a bound collection keeps its identity. Entries
        /// follow node order, not click order: with items A, B, C, checking C and then A gives [A,
        /// C]. The event is raised on every call, even when nothing changed.
        /// </summary>
        private void SetSelectedItems()
        {
            if (SelectedItems == null)
            {
                SetCurrentValue(SelectedItemsProperty, new List<object>());
            }

            if (SelectedItems != null)
            {
                SelectedItems.Clear();

                foreach (var node in _nodeList)
                {
                    if (node.IsSelected)
                    {
                        SelectedItems.Add(node.Data);
                    }
                }
            }

            RaiseEvent(new RoutedEventArgs(SelectedItemsChangedEvent, this));
        }

        private void DisplayInControl()
        {
            // Nodes are created anew instead of being matched to the old ones.
            _nodeList.Clear();

            if (ItemsSource != null)
            {
                foreach (var obj in ItemsSource)
                {
                    var node = new Node(obj);
                    _nodeList.Add(node);
                }

                if (SelectedItems != null)
                {
                    foreach (var si in SelectedItems.Cast<object>())
                    {
                        var match = _nodeList.FirstOrDefault(i => Equals(i.Data, si));

                        if (match != null)
                        {
                            match.IsSelected = true;
                        }
                    }
                }
            }

            // The same collection instance is reassigned each time; when ItemsSource is null the
            // inner combo gets an empty list.
            MultiSelectCombo.ItemsSource = _nodeList;
        }

        /// <summary>
        /// Joins the selected nodes in ItemsSource order with ", ". If no localized text exists,
        /// selecting Run and Jump gives "Run, Jump" once the trailing separator is trimmed.
        /// </summary>
        public void SetText()
        {
            Text = "";

            // With SelectedItems null the loop is skipped, Text stays empty, and DefaultText is
            // used below.
            if (SelectedItems != null)
            {
                var displayedValues = new System.Text.StringBuilder();

                foreach (var node in _nodeList)
                {
                    if (node.IsSelected)
                    {
                        var value = "";

                        if (string.IsNullOrEmpty(DisplayMemberPath))
                        {
                            value = node.Data.ToString();
                        }
                        else
                        {
                            // The property is looked up on each item's runtime type, so items of
                            // different types can each supply it.
                            value = node.Data.GetType().GetProperty(DisplayMemberPath)
                                .GetValue(node.Data, null).ToString();
                        }

                        // The lookup key is "norririo.resources:ui:" plus the value. When the lookup
                        // returns null, the raw value is shown.
                        var localizedValue = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:" + value, null, null) ?? value;

                        displayedValues.Append(localizedValue);
                        displayedValues.Append(", ");
                    }
                }

                Text = displayedValues.ToString().TrimEnd(new char[] { ',', ' ' });
            }

            if (string.IsNullOrEmpty(Text))
            {
                Text = DefaultText;
            }
        }

        /// <summary>
        /// The Down key opens the drop-down; other keys are left to default handling.
        /// </summary>
        private void MultiSelectCombo_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                MultiSelectCombo.IsDropDownOpen = true;
            }
        }
    }

    /// <summary>
    /// Wraps one ItemsSource entry with a selection flag; both setters raise PropertyChanged on
    /// every assignment, even when the value is unchanged.
    /// </summary>
    public class Node : System.ComponentModel.INotifyPropertyChanged
    {
        private object _data;
        private bool _isSelected;

        /// <summary>
        /// Returns the wrapped item's text, so a Node displays like its data.
        /// </summary>
        public override string ToString()
        {
            return Data.ToString();
        }

        public Node(object data)
        {
            Data = data;
        }

        public object Data
        {
            get => _data;
            set
            {
                _data = value;
                NotifyPropertyChanged("Data");
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
