/*
 * Wraps a combo box of competition events with a search text box. Pressing Enter copies the typed
 * text into SearchText and reapplies FilterEvents as the filter on the ListCollectionView in
 * ItemsSource. The lone match is then selected, or several matches open the drop-down. ItemsSource
 * is derived from BaseItemsSource by its change handler. The selection is mirrored both ways:
 * changes in cb_Events are copied into SelectedItem and SelectedValue, and setting those
 * properties pushes them back into cb_Events.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.resources;

namespace norririo.UI {
	/// <summary>
	/// Interaction logic for EventSearchComboBox.xaml
	/// </summary>
	public partial class EventSearchComboBox : UserControl {
		
		/// <summary>
		/// When true, a search word also matches an event through the Short of any of its non-null
		/// classes, not only through the event's own Short.
		/// </summary>
		public static readonly DependencyProperty AllowClassSearchProperty = DependencyProperty.Register(
			"AllowClassSearch", typeof (bool), typeof (EventSearchComboBox),
			new PropertyMetadata(
				false
			));

		public bool AllowClassSearch
		{
			get { return (bool) GetValue(AllowClassSearchProperty); }
			set { SetValue(AllowClassSearchProperty, value); }
		}
		
		public static readonly DependencyProperty BaseItemsSourceProperty = DependencyProperty.Register(
			"BaseItemsSource", typeof (IEnumerable), typeof (EventSearchComboBox),
			new FrameworkPropertyMetadata((IEnumerable)null, BaseItemsSourceChanged));


		/// <summary>
		/// The filtered view that cb_Events shows, built from BaseItemsSource by
		/// BaseItemsSourceChanged.
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
			"ItemsSource", typeof (ListCollectionView), typeof (EventSearchComboBox), new PropertyMetadata(null));

		

		public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
			"SearchText", typeof (string), typeof (EventSearchComboBox), new PropertyMetadata(default(string)));

		
		public static readonly DependencyProperty SelectedItemProperty = Selector.SelectedItemProperty.AddOwner(typeof (EventSearchComboBox), 
			new FrameworkPropertyMetadata(null, SelectedItemChanged));

		public static readonly DependencyProperty SelectedValueProperty = Selector.SelectedValueProperty.AddOwner(typeof (EventSearchComboBox),
			new FrameworkPropertyMetadata(null, SelectedValueChanged));

		public static readonly DependencyProperty SelectedValuePathProperty = DependencyProperty.Register(
			"SelectedValuePath", typeof (string), typeof (EventSearchComboBox), new PropertyMetadata(null));

		public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
			"DisplayMemberPath", typeof (string), typeof (EventSearchComboBox), new PropertyMetadata(null));


		

		private string _lastsearch;

		public EventSearchComboBox() {
			InitializeComponent();
			cb_Events.SelectionChanged += cb_Events_SelectionChanged;
		}

		/// <summary>
		/// SelectedValue is copied before SelectedItem. When nothing is selected both are cleared,
		/// and SelectedItemChanged ignores that null.
		/// </summary>
		private void cb_Events_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (cb_Events.SelectedValue != null) {
				SelectedValue = cb_Events.SelectedValue;
				SelectedItem = cb_Events.SelectedItem;
			}
			else {
				SelectedItem = null;
				SelectedValue = null;
			}
		}

		public void FocusTextbox() {
			tb_Search.Focus();
		}

		/// <summary>
		/// An empty search keeps every event, and a SearchLogic delegate, when set, decides alone.
		/// A single word must equal the event's Short ignoring case, or, with AllowClassSearch, one
		/// of its class Shorts. With several space-separated words each must match that way: "A B"
		/// keeps an event with Short "a" only if AllowClassSearch is on and it has a class with
		/// Short "b".
		/// </summary>
		private bool FilterEvents(object item) {
			Event cur = (Event) item;

			if (string.IsNullOrEmpty(SearchText))
				return true;
			if (SearchLogic != null)
				return SearchLogic(item, SearchText);
			string[] qrys = SearchText.Split(' ');

			if (qrys.Length <= 1) {
				if (string.Equals(cur.Short, SearchText, System.StringComparison.CurrentCultureIgnoreCase)) {
					return true;
				}
				if(AllowClassSearch) {
					if (cur.Classes.Where(c => c != null).Select(c => c.Short.ToLower()).Contains(SearchText.ToLower())) {
						return true;
					}
				}
				return false;
			}
			
			foreach (string qry in qrys) {
				bool found = false;
				if (string.Equals(cur.Short, qry, System.StringComparison.CurrentCultureIgnoreCase)) {
					found = true;
				}
				if(AllowClassSearch) {
					if (cur.Classes.Where(c => c != null).Select(c => c.Short.ToLower()).Contains(qry.ToLower())) {
						found = true;
					}
				}
				if (!found) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Clearing SearchText alone does not refresh the view; reassigning Filter does, so every
		/// event shows again.
		/// </summary>
		public void ResetFilter() {
			SearchText = "";
			ItemsSource.Filter = (x) => FilterEvents(x);
		}
		
		/// <summary>
		/// Reassigning Filter, even with the same logic, refreshes the view so cb_Events.Items
		/// reflects the new text. One hit is selected directly, several open the drop-down, and
		/// none leaves the selection as it was. Exceptions, including one from a null ItemsSource,
		/// are logged, not rethrown.
		/// </summary>
		public void ProcessSearch() {
			try {
				if (cb_Events == null) {
					throw new Exception("cb_Events is not initialised!");
				}

				SearchText = tb_Search.Text;

				ItemsSource.Filter = (x) => FilterEvents(x);

				if (cb_Events.Items.Count == 1) {
					cb_Events.SelectedIndex = 0;
				}
				else if (cb_Events.Items.Count > 1) {
					cb_Events.IsDropDownOpen = true;
					cb_Events.Focus();
				}
			}
			catch (Exception ex) {
				GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
			}
		}
		

		/// <summary>
		/// Enter runs the search and is marked handled so the key goes no further.
		/// </summary>
		private void Tb_Search_OnPreviewKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return || e.Key == Key.Enter) {
				ProcessSearch();
				e.Handled = true;
			}
		}
		
		/// <summary>
		/// A ListCollectionView is used as given; any other sequence is replaced by its default
		/// collection view. The filter is installed at once, and if the current SelectedItem is not
		/// in the new view the first item is selected.
		/// </summary>
		private static void BaseItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			EventSearchComboBox comboBox = (EventSearchComboBox)d;
			ListCollectionView itemsSource;
			if (e.NewValue is ListCollectionView) {
				itemsSource = (ListCollectionView)e.NewValue;
			}
			else {
				itemsSource = (ListCollectionView)CollectionViewSource.GetDefaultView(e.NewValue);
			}

			comboBox.ItemsSource = itemsSource;
			if (itemsSource != null) {
				comboBox.ItemsSource.Filter = (x) => comboBox.FilterEvents(x);
				if (!itemsSource.Contains(comboBox.SelectedItem)) {
					comboBox.cb_Events.SelectedIndex = 0;
				}
			}
		}

		public IEnumerable BaseItemsSource {
			get { return (IEnumerable)GetValue(BaseItemsSourceProperty); }
			set { SetValue(BaseItemsSourceProperty, value); }
		}

		/// <summary>
		/// Lists the current competition's events, now and after each change of competition, in a
		/// view of this box's own, since the setup screens and the search filter the view they get.
		/// </summary>
		public void ListEventsOf(App app) {
			// Builds a fresh view over the competition's events, or clears the source when there
			// is no current competition.
			void set() {
				var events = app.CurrentCompetition?.Events;
				BaseItemsSource = events == null ? null : new ListCollectionView(events);
			}
			app.CurrentCompetitionChanged += e => set();
			set();
		}

		public ListCollectionView ItemsSource {
			get { return (ListCollectionView)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public string SearchText {
			get { return (string)GetValue(SearchTextProperty); }
			set { SetValue(SearchTextProperty, value); }
		}

		/// <summary>
		/// Null is ignored here, so setting SelectedItem to null leaves cb_Events as it is;
		/// SetItemNull clears both.
		/// </summary>
		private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			if (e.NewValue == null)
				return;
			EventSearchComboBox ctrl = (EventSearchComboBox)d;
			ctrl.cb_Events.SelectedItem = e.NewValue;
		}

		/// <summary>
		/// Clears cb_Events first, then the outer properties with SetCurrentValue so bindings on
		/// them stay attached.
		/// </summary>
		public void SetItemNull() {
			cb_Events.SelectedItem = null;
			cb_Events.SelectedValue = null;
			SetCurrentValue(SelectedItemProperty, null);
			SetCurrentValue(SelectedValueProperty, null);
		}

		public object SelectedItem {
			get { return GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		/// <summary>
		/// Unlike SelectedItem, a null value is passed on to cb_Events too.
		/// </summary>
		private static void SelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
			EventSearchComboBox ctrl = (EventSearchComboBox)d;
			ctrl.cb_Events.SelectedValue = e.NewValue;
		}

		public object SelectedValue {
			get { return GetValue(SelectedValueProperty); }
			set { SetValue(SelectedValueProperty, value); }
		}

		public string SelectedValuePath {
			get { return (string)GetValue(SelectedValuePathProperty); }
			set { SetValue(SelectedValuePathProperty, value); }
		}

		public string DisplayMemberPath {
			get { return (string)GetValue(DisplayMemberPathProperty); }
			set { SetValue(DisplayMemberPathProperty, value); }
		}

		/// <summary>
		/// The items cb_Events currently shows, after filtering.
		/// </summary>
		public ItemCollection Items => cb_Events.Items;

		/// <summary>
		/// Handlers attach straight to cb_Events, so they receive its sender and arguments.
		/// </summary>
		public event SelectionChangedEventHandler SelectionChanged {
			add { cb_Events.SelectionChanged += value; }
			remove { cb_Events.SelectionChanged -= value; }
		}
	}
}
