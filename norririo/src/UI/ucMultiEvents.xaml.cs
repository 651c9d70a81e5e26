/*
 * Manages the current competition's multi events in a WPF control. One grid lists multi events
 * through the filter on App.CurrentCompetition.Events.DefaultView, and a second grid lists the
 * selected event's child links ordered by Order. Load, search and row-save all switch that shared
 * view's Filter between FilterMultiEvents and FilterMultiEventsDetail, and the search and load
 * paths leave it alone while a row is being added or edited. Changing the selection refreshes the
 * child grid and re-evaluates official status. Deleting and auto-assigning both end by saving
 * through App.DataBase, and auto-assign also regenerates short IDs and rebuilds entry links.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Competition_Setup;
using WPFLocalizeExtension.Extensions;
using Event = norririo.competition.Event;
using GridView = System.Windows.Controls.GridView;

namespace norririo.UI
{
    /// <summary>
    ///     Interaktionslogik für ucMultiEvents.xaml
    /// </summary>
    public partial class ucMultiEvents : ucNorririoBase
    {
        /// <summary>
        /// Holds Application.Current cast to INetworkApp, or null when the application does not
        /// implement it; in that case child entry IDs are not regenerated after the child dialog
        /// closes.
        /// </summary>
        private readonly INetworkApp NetApp;

        /// <summary>
        /// Rebuilt on every Loaded from ParentlessMultiEventsWithSeperator, and its DefaultView is
        /// the item source of cmb_HeadMulti.
        /// </summary>
        private ObservableList<Event> ParentlessMultiEvents;

        public ucMultiEvents()
        {
            NetApp = Application.Current as INetworkApp;

            InitializeComponent();
            // The handlers are attached after InitializeComponent because the named controls only
            // exist from then on.
            dgMultiEvents.Sorting += dgMultiEvents_Sorting;
            dgAssignedEvents.Sorting += DgAssignedEvents_Sorting;
            ucNewMultiEventRow.RowSaved += UcNewMultiEventRow_RowSaved;
        }

        /// <summary>
        /// Runs after a new multi event row is saved. Clearing the search text and selecting the
        /// detail filter shows every multi event, because Contains("") is true for every Short, so
        /// the new row is in the view before ScrollIntoView and selection.
        /// </summary>
        private void UcNewMultiEventRow_RowSaved(object sender, Event e)
        {
            txtFilterEvents.Text = "";
            App.CurrentCompetition.Events.DefaultView.Filter = FilterMultiEventsDetail;
            dgMultiEvents.ScrollIntoView(e);
            dgMultiEvents.SelectedItem = e;

            // When no class was chosen for the new multi event, focus moves to the class row's
            // code box so one can be added next.
            if (ucNewMultiEventRow.mscb_Classes.SelectedItems.Count == 0)
                ucNewMultiEventClassRow.cb_Code.Focus();
        }

        private void DgAssignedEvents_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var cv = (ListCollectionView) CollectionViewSource.GetDefaultView(dgMultiEvents.ItemsSource);
            cv.SortDescriptions.Clear();
            cv.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
        }

        private void dgMultiEvents_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var col = e.Column;
            // Only the classes column, recognised by its header matching the localized "classes"
            // text, gets custom sorting; every other column falls through to the DataGrid's
            // default sort.
            if (col.Header == (object) "classes".GetLocalizedValue<string>())
            {
                e.Handled = true;
                // Toggles the direction: null or Descending becomes Ascending, and Ascending
                // becomes Descending. For example, the first click on an unsorted column gives
                // Ascending and the second gives Descending.
                var direction = col.SortDirection != ListSortDirection.Ascending
                    ? ListSortDirection.Ascending
                    : ListSortDirection.Descending;
                // Setting CustomSort on a ListCollectionView replaces its SortDescriptions, and
                // e.Handled stops the grid from applying its own sort on top.
                col.SortDirection = direction;
                ((ListCollectionView) CollectionViewSource.GetDefaultView(dgMultiEvents.ItemsSource)).CustomSort =
                    new EventsEventClassesComparer(direction);
            }
        }

        /// <summary>
        /// Opens the child event dialog modally for the selected multi event. Because ShowDialog
        /// blocks until the dialog closes, the ID regeneration, official re-evaluation and grid
        /// refresh below all see the edited children.
        /// </summary>
        private void btn_ChangeChildEvents_Click(object sender, RoutedEventArgs e)
        {
            if (!(dgMultiEvents.SelectedItem is Event ev))
                return;

            var wdce = new wdChildEvent {Owner = App.MainWindow, ParentEvent = ev};

            wdce.ShowDialog();
            // IDs are generated with this client's short number, so this step only runs when the
            // application is a network app.
            if (NetApp != null) ev.Serie.GenerateSingleEntryIDs(NetApp.ClientShortNumber);
            StaticJsonStore.JEvaluationEvents.SetOfficial((Event) dgMultiEvents.SelectedItem);
            dgAssignedEvents.ItemsSource = ev.Children.OrderBy(c => c.Order);
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // This condition is false while the view is adding or editing.
            // Otherwise the filter is reset to show multi events whenever the control is visible.
            if (!App.CurrentCompetition.Events.DefaultView.IsAddingNew &&
                !App.CurrentCompetition.Events.DefaultView.IsEditingItem)
                if (IsVisible)
                    App.CurrentCompetition.Events.DefaultView.Filter = FilterMultiEvents;

            // Rebuilt on every load so the head multi combobox reflects the competition's current
            // multi events.
            ParentlessMultiEvents =
                new ObservableList<Event>(App.CurrentCompetition.ParentlessMultiEventsWithSeperator);
            cmb_HeadMulti.ItemsSource = ParentlessMultiEvents.DefaultView;

            // Selecting the first row raises SelectionChanged, which fills the assigned events
            // grid.
            if (dgMultiEvents?.Items != null && dgMultiEvents.Items.Count > 0) dgMultiEvents.SelectedIndex = 0;
        }

        private void dgMultiEvents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The control is expected to sit in a TabItem inside a TabControl. Official status
                // is only rechecked while this tab is selected, and any exception here, including
                // a failed cast of Parent, is swallowed. In that case the assigned grid is not
                // refreshed either.
                if (Parent == null)
                    return;
                if (((TabControl) ((TabItem) Parent).Parent).SelectedItem == Parent)
                    recheckEventsClasses();
                if (dgMultiEvents.SelectedItem is Event ev)
                    dgAssignedEvents.ItemsSource = ev.Children.OrderBy(c => c.Order);
            }
            catch (Exception)
            {
            }
        }

        private void TxtFilterEvents_OnSearch(object sender, RoutedEventArgs e)
        {
            // Changing the filter while a row is being added or edited would upset the
            // transaction, so searching is ignored then.
            if (App.CurrentCompetition.Events.DefaultView.IsAddingNew || App.CurrentCompetition.Events.DefaultView.IsEditingItem)
                return;
            // An empty search uses the plain type filter; any other text uses the detail filter,
            // which also matches Short or Name.
            if (txtFilterEvents.Text == "")
                App.CurrentCompetition.Events.DefaultView.Filter = FilterMultiEvents;
            else
                App.CurrentCompetition.Events.DefaultView.Filter = FilterMultiEventsDetail;
        }

        private void TxtClassFilter_OnSearch(object sender, RoutedEventArgs e)
        {
            // The class filter works on the selected multi event's own EventsClasses view and is
            // skipped while a class row there is being added or edited.
            if (!(dgMultiEvents.SelectedItem is Event))
                return;
            var selEvent = (Event) dgMultiEvents.SelectedItem;
            if (!selEvent.EventsClasses.DefaultView.IsAddingNew && !selEvent.EventsClasses.DefaultView.IsEditingItem)
                selEvent.EventsClasses.DefaultView.Filter = FilterClasses;
        }

        private void ButRemoveEvcl_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(((FrameworkElement) sender).DataContext is EventsClasses evcl)) return;
            // A class assignment that still has entries cannot be removed. Otherwise the user must
            // confirm with OK before its navigations are deleted.
            if (evcl.getEntries().Count > 0)
            {
                MessageBox.Show("EventsClasses_delete_has_entries".GetLocalizedValue<string>());
                return;
            }

            var result = MessageBox.Show("EventsClasses_delete_text".GetLocalizedValue<string>(),
                "EventsClasses_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel);

            if (result != MessageBoxResult.OK) return;

            evcl.DeleteNavigations();
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            // Each row's delete button carries that row's Event as its DataContext.
            if (!(sender is Button bu)) return;
            var ev = (Event) bu.DataContext;
            if (ev == null) return;
            deleteMultiEvent(ev);
        }

        /// <summary>
        /// Keeps multi events whose Short or Name contains the search text, compared in lower case.
        /// For example, "DEC" becomes "dec" and matches a Short of "Dec".
        /// </summary>
        private bool FilterMultiEventsDetail(object item)
        {
            var val = txtFilterEvents.Text.ToLower();
            var ev = item as Event;
            if (ev.Type != EventType.Multi) return false;
            if (ev.Short.ToLower().Contains(val) || ev.Name.ToLower().Contains(val)) return true;

            return false;
        }

        /// <summary>
        /// Ignores the search text and keeps every event of type Multi.
        /// </summary>
        private bool FilterMultiEvents(object item)
        {
            if (((Event) item).Type == EventType.Multi)
                return true;
            return false;
        }

        /// <summary>
        /// Asks up to three confirmations: always the general one, then one when the event has
        /// multi entries, then one when a child event is shared with another parent. Any answer
        /// other than OK returns false before anything is changed. Returns true after deleting and
        /// saving.
        /// </summary>
        private bool deleteMultiEvent(Event ev)
        {
            if (ev == null) return false;

            if (MessageBox.Show(string.Format("delete_multievent_text".GetLocalizedValue<string>(), ev),
                    "delete_multievent_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) !=
                MessageBoxResult.OK) return false;

            if (ev.MultiEntries.Count > 0)
            {
                if (MessageBox.Show(ev.DetailName + " " + "contains".GetLocalizedValue<string>() + " " +
                                    ev.MultiEntries.Count + " " +
                                    "entries".GetLocalizedValue<string>() + "!" + Environment.NewLine +
                                    "really_shure".GetLocalizedValue<string>(),
                        "Events_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) !=
                    MessageBoxResult.OK)
                    return false;
            }

            // Because of the short-circuit, the shared-events dialog is only shown when at least
            // one child event has more than one parent.
            if (ev.Children.Any(c => c.Child.Parents.Count > 1) &&
                MessageBox.Show(ev.DetailName + " " + "multi_event_has_shared_events".GetLocalizedValue<string>() +
                                Environment.NewLine +
                                "really_shure".GetLocalizedValue<string>(), "Events_delete_caption".GetLocalizedValue<string>(),
                    MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return false;

            // delete children, too
            foreach (var child in ev.Children.ToList())
                if (child.Child.SingleEntries.Count == 0)
                {
                    // A child event is deleted only when this multi is its sole parent; a shared
                    // child keeps its event and only loses the link to this multi. Children that
                    // have single entries are skipped entirely.
                    if (child.Child.Parents.Count <= 1)
                        child.Child.DeleteNavigations();

                    // The loop walks a ToList copy of Children, so it is unaffected if deleting
                    // links changes ev.Children.
                    child.DeleteNavigations();
                }

            ev.DeleteNavigations();

            if (App?.CurrentCompetition != null)
            {
                // These derived competition lists are set to null once the multi event is gone.
                App.CurrentCompetition.MultiEvents = null;
                App.CurrentCompetition.MultiEventsWithoutKiLa = null;
                App.CurrentCompetition.PossibleMultiTeamEventBaseEvents = null;
                App.CurrentCompetition.PossibleSquadEvents = null;
            }

            App?.DataBase?.SaveChanges(true, false);
            return true;
        }

        /// <summary>
        /// Intercepts the DataGrid Delete command before it runs. Setting e.Handled stops the
        /// grid's own deletion, so every delete goes through the confirmations in deleteMultiEvent.
        /// A selection that is not an Event passes null, which returns false.
        /// </summary>
        private void dgMultiEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            var dg = (DataGrid) sender;

            if (e.Command == DataGrid.DeleteCommand)
            {
                e.Handled = true;

                var ev = dg.SelectedItem as Event;
                deleteMultiEvent(ev);
            }
        }

        private void recheckEventsClasses()
        {
            // The new-row placeholder is skipped, and so are events whose type counts as single.
            if (dgMultiEvents.SelectedItem != null && dgMultiEvents.SelectedItem.ToString() != "{NewItemPlaceholder}")
            {
                var ev = (Event) dgMultiEvents.SelectedItem;
                if (EventTypeHelper.isSingleEvent(ev.Type)) return;
                foreach (var evcl in ev.EventsClasses)
                {
                    // Each class assignment is evaluated first at class level, and event-level
                    // official status is only set for those that came out official.
                    StaticJsonStore.JEvaluationClasses.SetOfficial(evcl);
                    if (evcl.Official) StaticJsonStore.JEvaluationEvents.SetOfficial(evcl);
                }
            }
        }

        /// <summary>
        /// Class assignments without a Class never match. Otherwise the search text is matched
        /// against the class Short or Name in lower case.
        /// </summary>
        private bool FilterClasses(object item)
        {
            var val = txtClassFilter.Text.ToLower();

            var evcl = item as EventsClasses;
            if (evcl.Class != null)
                if (evcl.Class.Short.ToLower().Contains(val) || evcl.Class.Name.ToLower().Contains(val))
                    return true;

            return false;
        }

        private bool isAutoExistingAvailable()
        {
            // Assumes the selection is an Event; butAutoAssign checks this before calling.
            return ((Event) dgMultiEvents.SelectedItem).IsAutoExistingAvailable();
        }

        /// <summary>
        /// Returns false when no template event has the selected multi's Short, compared
        /// case-insensitively. Otherwise it checks the template evaluation rows of this multi for
        /// the multi's classes.
        /// </summary>
        private bool isAutoNewAvailable()
        {
            var ev = StaticJsonStore.JEvents.Values.FirstOrDefault(es =>
                string.Equals(es.Shortname, ((Event) dgMultiEvents.SelectedItem).Short,
                    StringComparison.OrdinalIgnoreCase));
            if (ev == null) return false;

            var evms = from es in StaticJsonStore.JEvaluationEvents.Values
                where es.Multi == ev.Shortname &&
                      ((Event) dgMultiEvents.SelectedItem).Classes.Select(cls => cls.Short)
                      .Contains(es.Class)
                select es;

            // check if all classes of a multi have the same amount of children -> necessary for Mehrkampf mode
            var rowsByEvent = evms.GroupBy(x => x.Event);
            // Each class must have the same number of children. For example, 2 classes with 10
            // rows over 5 distinct events gives 10 / 2 = 5, which passes. If one class has 5 rows
            // and the other 4, across 5 events, integer division gives 9 / 2 = 4, which is not 5,
            // so the method returns false. With no rows the check is skipped.
            if (rowsByEvent.Count() != 0 && evms.Count() / ((Event) dgMultiEvents.SelectedItem).Classes.Count != rowsByEvent.Count())
                return false;

            // check if all events are only events in their category, meaning not two events at once because of different age ranges, this would wrongly calculate points
            // covers all possible cases, but not without false positives
            foreach (var child in rowsByEvent)
            {
                // For each child event, this collects the template event-class rows of the classes
                // that use it. Positive WeightHeight values are compared: two distinct values,
                // such as 4 and 5, make auto creation unavailable, while values of 0 are ignored.
                var jEventClasses = StaticJsonStore.JEventsClasses.Values.Where(jec =>
                    jec.EventCode == child.Key && child.Select(c => c.Class).Contains(jec.ClassCode));
                var distinctClasses =
                    jEventClasses.Where(ae => ae.WeightHeight > 0).Select(ae => ae.WeightHeight).Distinct();
                if (distinctClasses.Count() > 1)
                    return false;
            }

            return true;
        }


        private void butAutoAssign_Click(object sender, RoutedEventArgs e)
        {
            if (dgMultiEvents.SelectedItem == null || !(dgMultiEvents.SelectedItem is Event)) return;

            var selectedMultiEvent = dgMultiEvents.SelectedItem as Event;
            if (selectedMultiEvent == null) return;

            // Auto-assign only starts on a multi event without children; otherwise the user is
            // told and nothing changes.
            if (selectedMultiEvent.Children.Count > 0)
            {
                MessageBox.Show("multi_event_already_events".GetLocalizedValue<string>());
                return;
            }

            var autoExistingAvailable = isAutoExistingAvailable();
            var autoNewAvailable = isAutoNewAvailable();

            if (!autoExistingAvailable && !autoNewAvailable)
            {
                MessageBox.Show("automatic_autoAssign_events_error".GetLocalizedValue<string>());
                return;
            }

            // get EvaluationEvents of Multi
            var ev = StaticJsonStore.JEvents.Values.FirstOrDefault(es =>
                string.Equals(es.Shortname, selectedMultiEvent.Short, StringComparison.OrdinalIgnoreCase));

            // True means new child events will be built. It becomes false only when existing
            // events are available and the user answers Yes to using them.
            var overWriteExisting = true;
            if (autoExistingAvailable)
            {
                var result = MessageBox.Show("automatic_autoAssign_events_existing_text".GetLocalizedValue<string>(),
                    "automatic_autoAssign_events_existing_caption".GetLocalizedValue<string>(), MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes) overWriteExisting = false;
            }

            // Template evaluation rows for this multi, matched on MultiEventClass. When no
            // template event was found, ev?.Shortname is null.
            var evms = from es in StaticJsonStore.JEvaluationEvents.Values
                where es.Multi == ev?.Shortname &&
                      selectedMultiEvent.Classes.Select(cls => cls.Short)
                      .Contains(es.MultiEventClass)
                select es;

            if (!overWriteExisting) // existing events
            {
                // remove all children of multi event
                foreach (var c in selectedMultiEvent.Children.Reverse())
                    c.DeleteNavigations();
                foreach (var child in evms)
                {
                    // Candidates are competition events whose Short equals the template's event
                    // and which include the template row's class.
                    var events = App.CurrentCompetition.Events
                        .Where(ee => ee.Short == child.Event)
                        .Where(ae => ae.Classes.Select(cl => cl.Short).Contains(child.Class)).ToList();
                    Event selectedEvent = null;
                    // With several candidates the user picks one in wdEventselector. Cancelling
                    // leaves selectedEvent null, so that template row is skipped.
                    if (events.Count > 1)
                    {
                        var eventSelector =
                            new wdEventselector(events.ToList(), ((Event) dgMultiEvents.SelectedItem).Name)
                                {Owner = Application.Current.MainWindow};
                        if (eventSelector.ShowDialog() == true)
                            selectedEvent = eventSelector.SelectedEvent;
                    }
                    else
                    {
                        selectedEvent = events.FirstOrDefault();
                    }

                    // search existing, add if found
                    if (selectedEvent == null) continue;
                    // Skips candidates whose classes do not match the multi event, meaning
                    // MatchClasses returns 0 or less.
                    if (selectedMultiEvent.MatchClasses(selectedEvent) <= 0) continue;

                    // The first round is renamed after the multi only for an event that has no
                    // parent yet, but its type is always set to Final.
                    if (selectedEvent.Parents.Count == 0) selectedEvent.FirstRound.Name = selectedMultiEvent.Name;
                    selectedEvent.FirstRound.Type = RoundType.Final;
                    // The template order is shifted down by one: template order 1 becomes child
                    // Order 0.
                    var subEvent = new Subevent(App.CurrentCompetition.Serie)
                    {
                        Competition = App.CurrentCompetition, Child = selectedEvent,
                        Parent = (Event) dgMultiEvents.SelectedItem, Order = child.Order - 1
                    };
                    subEvent.UpdateNavigation();
                    subEvent.SetUpMultiOrTeamDefaults();
                    selectedMultiEvent.AddAllSquadsToSingleChild(subEvent);
                }
            }
            else // create new events
            {
                // With more than one class the user chooses between the two
                // BuildMultiEventChildren variants; a single class always uses (false, false).
                if (selectedMultiEvent.Classes.Count > 1)
                {
                    var result = MessageBox.Show("automatic_autoAssign_create_mixevents_text".GetLocalizedValue<string>(),
                        "automatic_autoAssign_create_mixevents_title".GetLocalizedValue<string>(),
                        MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes) //  move automatically
                        selectedMultiEvent.BuildMultiEventChildren(true, false);
                    else
                        selectedMultiEvent.BuildMultiEventChildren(false, false);
                }
                else
                {
                    selectedMultiEvent.BuildMultiEventChildren(false, false);
                }
            }

            // Both branches end the same way: official status is re-evaluated, the child grid is
            // refreshed, entry links are rebuilt, short IDs are regenerated, changes are saved and
            // round date observers are notified.
            recheckEventsClasses();
            StaticJsonStore.JEvaluationEvents.SetOfficial(selectedMultiEvent);
            dgAssignedEvents.ItemsSource = selectedMultiEvent.Children.OrderBy(c => c.Order);
            selectedMultiEvent.MultiEntries.ForEach(me => me.RebuildChildLinksAndEntries());
            App?.CurrentCompetition.Serie.GenerateAllShortIDs(App.ClientShortNumber);
            App?.DataBase?.SaveChanges(true, false);
            selectedMultiEvent.Competition?.NotifyRoundDatesChange();
        }
    }
}
