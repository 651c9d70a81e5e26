/*
 * A WPF user control for managing the team events of the current competition. It filters the
 * competition's Events default view down to team types, refreshes the grid of assigned child
 * events when the selection changes, and handles deletion, extra names, class filtering and custom
 * sorting of the classes column. Whenever the competition's Events default view is not in an add
 * or edit transaction, its filter is switched between a type-only predicate and a type-plus-text
 * predicate. Automatic assignment first checks isAutoExistingAvailable and isAutoNewAvailable. It
 * then removes the selected event's child links and rebuilds them, re-evaluates official flags,
 * rebuilds every team entry and saves.
 */
using System;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Extras;
using BRARETEC;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucTeamEvents.xaml
    /// </summary>
    public partial class ucTeamEvents : ucNorririoBase
    {
        public ucTeamEvents()
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent because the named controls only
            // exist once the XAML has been loaded.
            this.dgTeamEvents.Sorting += DgTeamEvents_Sorting;
            this.ucNewTeamEventRow.RowSaved += UcNewTeamEventRow_RowSaved;
        }

        /// <summary>
        /// After the inline row saves an event, the search text is cleared and the detail filter
        /// applied. With an empty search, Contains("") is true for every team event without KiLa,
        /// so the new event is in the view and can be scrolled to and selected.
        /// </summary>
        private void UcNewTeamEventRow_RowSaved(object sender, Event e)
        {
            txtFilterEvents.Text = "";
            App.CurrentCompetition.Events.DefaultView.Filter = FilterTeamEventsDetail;
            dgTeamEvents.ScrollIntoView(e);
            dgTeamEvents.SelectedItem = e;

            // When no class was picked in the new row's multi-select, focus moves to the class
            // row's code box so classes can be added next.
            if (this.ucNewTeamEventRow.mscb_Classes.SelectedItems.Count == 0)
                this.ucNewTeamEventClassRow.cb_Code.Focus();
        }

        private void btn_ExtraNames_Click(object sender, RoutedEventArgs e)
        {
            if (!(dgTeamEvents.SelectedItem is Event))
                return;

            Event ev = (Event)dgTeamEvents.SelectedItem;
            // EnsureExtraNames is called before the dialog so the editor receives the event's
            // extra names. Whatever the dialog holds when it closes is written back, however it
            // was closed.
            ev.EnsureExtraNames(false);

            wdExtraNamesEditor win = new wdExtraNamesEditor();
            win.ExtraNames = ev.ExtraNames;
            win.ShowDialog();

            ev.ExtraNames = win.ExtraNames;
        }

        private void DgTeamEvents_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;
            // Only the column whose header equals the localized classes caption gets custom
            // handling. Every other column keeps the grid's default sorting.
            if (column.Header == "norririo.resources:ui:classes".GetLocalizedValue<string>())
            {
                e.Handled = true;

                // The direction toggles. Anything other than Ascending, including null on the
                // first click, becomes Ascending: first click gives Ascending, second gives
                // Descending, third gives Ascending again.
                ListSortDirection direction = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                column.SortDirection = direction;

                ListCollectionView view = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(dgTeamEvents.ItemsSource);
                // The grid's own sort is suppressed by e.Handled, and ordering comes from the
                // comparer assigned as CustomSort on the items' default view.
                view.CustomSort = new EventsEventClassesComparer(direction);
            }
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The filter is replaced only when no add or edit transaction is open on the view and
            // the control is visible.
            if (!App.CurrentCompetition.Events.DefaultView.IsAddingNew && !App.CurrentCompetition.Events.DefaultView.IsEditingItem)
                if (this.IsVisible)
                    App.CurrentCompetition.Events.DefaultView.Filter = FilterTeamEvents;
        }

        private void TxtFilterEvents_OnSearch(object sender, RoutedEventArgs e)
        {
            if (App.CurrentCompetition.Events.DefaultView.IsAddingNew || App.CurrentCompetition.Events.DefaultView.IsEditingItem)
                return;

            // An empty search box falls back to the type-only filter, and any text switches to the
            // filter that also matches short or full name.
            if (this.txtFilterEvents.Text == "")
                App.CurrentCompetition.Events.DefaultView.Filter = FilterTeamEvents;
            else
                App.CurrentCompetition.Events.DefaultView.Filter = FilterTeamEventsDetail;
        }

        private void TxtClassFilter_OnSearch(object sender, RoutedEventArgs e)
        {
            if (!(dgTeamEvents.SelectedItem is Event))
                return;

            Event ev = (Event)dgTeamEvents.SelectedItem;

            // The class filter applies to the selected event's EventsClasses view, guarded against
            // open add or edit transactions like the event filter.
            if (!ev.EventsClasses.DefaultView.IsAddingNew && !ev.EventsClasses.DefaultView.IsEditingItem)
                ev.EventsClasses.DefaultView.Filter = FilterClasses;
        }

        private void btn_ChangeChildEvents_Click(object sender, RoutedEventArgs e)
        {
            if (!(dgTeamEvents.SelectedItem is Event ev))
                return;

            wdChildEvent win = new wdChildEvent() { Owner = App.MainWindow, ParentEvent = ev };
            win.ShowDialog();
            // After the child event dialog closes, official flags are re-evaluated for the
            // selected event. The assigned grid is then rebound to a fresh Order-sorted query so
            // it shows the edited children.
            StaticJsonStore.JEvaluationEvents.SetOfficial((Event)dgTeamEvents.SelectedItem);

            this.dgAssignedEvents.ItemsSource = ev.Children.OrderBy(c => c.Order);
        }

        private void DgTeamEvents_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing selected, or a non-Event row such as the new-item placeholder, empties the
            // assigned events grid.
            if (!(dgTeamEvents.SelectedItem is Event ev))
            {
                this.dgAssignedEvents.ItemsSource = null;
                return;
            }

            this.dgAssignedEvents.ItemsSource = ev.Children.OrderBy(c => c.Order);
        }

        private bool FilterClasses(object item)
        {
            string search = txtClassFilter.Text.ToLower();
            EventsClasses ec = item as EventsClasses;

            // Rows without a Class are always hidden. Otherwise a lower-cased substring match on
            // Short or Name keeps the row, so search "u1" matches short "U16", and an empty search
            // keeps every row that has a class.
            if (ec.Class != null)
                if (ec.Class.Short.ToLower().Contains(search) || ec.Class.Name.ToLower().Contains(search))
                    return true;

            return false;
        }

        private void ButRemoveEvcl_OnClick(object sender, RoutedEventArgs e)
        {
            var cls = (sender as Button).DataContext as EventsClasses;
            if (cls == null)
                return;

            // A class assignment that still has entries cannot be removed. Without entries it is
            // removed only after the user confirms with OK.
            if (cls.getEntries().Count > 0)
            {
                MessageBox.Show("norririo.resources:ui:EventsClasses_delete_has_entries".GetLocalizedValue<string>());
                return;
            }
            
            if (MessageBox.Show("norririo.resources:ui:EventsClasses_delete_text".GetLocalizedValue<string>(), "norririo.resources:ui:EventsClasses_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return;

            cls.DeleteNavigations();
        }

        private void ButDelete_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button btn))
                return;

            // The delete button's DataContext is the row's Event. A null context ends the handler
            // without deleting.
            Event ev = (Event) btn.DataContext;
            if (ev == null)
                return;

            deleteTeamEvent(ev);
        }

        private bool deleteTeamEvent(Event ev)
        {
            if (ev == null)
                return false ;
            // Up to three confirmations come first: a general one, one when the event has multi
            // entries, and one when a child is shared with another parent. Cancelling any of them
            // returns false before anything is deleted.
            if (MessageBox.Show(string.Format("norririo.resources:ui:delete_multievent_text".GetLocalizedValue<string>(),ev), "norririo.resources:ui:delete_multievent_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                return false;

            if (ev.MultiEntries.Count>0)
            {
                if (MessageBox.Show(ev.DetailName+" " + "norririo.resources:ui:contains".GetLocalizedValue<string>() + " " + ev.MultiEntries.Count + " " + "norririo.resources:ui:entries".GetLocalizedValue<string>() + "!" + Environment.NewLine + "norririo.resources:ui:really_shure".GetLocalizedValue<string>(), "norririo.resources:ui:Events_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return false;
            }

            if(ev.Children.Any(c=>c.Child.Parents.Count>1))
            {
                if (MessageBox.Show(ev.DetailName + " "+ "norririo.resources:ui:multi_event_has_shared_events".GetLocalizedValue<string>() + Environment.NewLine + "norririo.resources:ui:really_shure".GetLocalizedValue<string>(), "norririo.resources:ui:Events_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    return false;
            }
            // The loop runs over a copy of the child links so the collection may change while
            // links are removed. A child with single entries keeps both its link and its event. A
            // child without entries and with at most one parent is deleted together with its link.
            // A child without entries but with two parents only loses the link.
            foreach (Subevent sub in ev.Children.ToList())
            {
                if (sub.Child.SingleEntries.Count == 0)
                {
                    if (sub.Child.Parents.Count <= 1)
                        sub.Child.DeleteNavigations();
                    sub.DeleteNavigations();
                }
            }
            ev.DeleteNavigations();
            // After the deletion, the competition's derived team event lists are set to null.
            if (this.App?.CurrentCompetition != null)
            {
                this.App.CurrentCompetition.TeamEvents = null;
                this.App.CurrentCompetition.TeamAndMultiEvents = null;
                this.App.CurrentCompetition.TeamEventsWithoutKiLa = null;
                this.App.CurrentCompetition.PossibleSquadEvents = null;
            }

            // Changes are saved when App and DataBase exist, and the method reports success in
            // either case.
            this.App?.DataBase?.SaveChanges(true, false);
            return true;
        }

        private void SplitGender_Expander_expand(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("norririo.resources:ui:team_mixsplit_option_infotext".GetLocalizedValue<string>());
        }

        private bool FilterTeamEventsDetail(object item)
        {
            string search = txtFilterEvents.Text.ToLower();
            Event ev = item as Event;

            // The type check runs before the text match, so a non-team event or a KiLa event is
            // hidden even when its name matches the search.
            if (!EventTypeHelper.isTeamEventWithoutKiLa(ev.Type))
                return false;

            if (ev.Short.ToLower().Contains(search) || ev.Name.ToLower().Contains(search))
                return true;

            return false;
        }

        private bool FilterTeamEvents(object item)
        {
            return EventTypeHelper.isTeamEventWithoutKiLa(((Event) item).Type);
        }

        private void dgTeamEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            DataGrid dg = (DataGrid) sender;
            // The grid's Delete command is intercepted here. Marking it handled stops the grid's
            // built-in row deletion, and deleteTeamEvent runs with its confirmations instead.
            if (e.Command == DataGrid.DeleteCommand)
            {
                e.Handled = true;
                Event ev = dg.SelectedItem as Event;
                deleteTeamEvent(ev);
            }
        }

        /// <summary>
        /// automatische Prüfung, ob eine Konfiguration vorhanden ist, welche vom bestehenden Mehrkampf übernommen werden könnte
        /// </summary>
        /// <returns></returns>
        private bool isAutoExistingAvailable()
        {
            // The selected event is matched to a registered configuration by short name.
            // Evaluation entries for that multi event are kept only when their class is one of the
            // selected event's class shorts, then grouped by child event code.
            var ev = StaticJsonStore.JEvents.Values.Where(ee => ee.Shortname == ((Event)this.dgTeamEvents.SelectedItem).Short).FirstOrDefault();
            if (ev == null)
                return false;
            var firstEvaluationEvents = StaticJsonStore.JEvaluationEvents.Values.Where(jee => jee.Multi == ev.Shortname && ((Event)dgTeamEvents.SelectedItem).Classes.Select(cls => cls.Short).Contains(jee.MultiEventClass));

            var groups = firstEvaluationEvents.GroupBy(x => x.Event);
            if (groups.Count() == 0)
                return false;

            // Each child event must appear once per class, checked with integer division. With 3
            // classes, 12 entries and 4 groups, 12/3 = 4 passes; 11 entries give 3 and fail.
            // Classes.Count is at least 1 here because a non-empty group needs a matching class.
            if (firstEvaluationEvents.Count() / ((Event)dgTeamEvents.SelectedItem).Classes.Count != groups.Count())
                return false;

            foreach (var child in groups)
            {
                // The competition must already contain an event with each child code. Its events
                // are grouped by their EventsClasses collection so each class configuration is
                // compared as a whole.
                var eventsParents = App.CurrentCompetition.Events.Where(ee => ee.Short == child.Key);
                if (eventsParents.Count() == 0)
                    return false;
                var classParents = (child.Select(c => c.Class)).ToList().ToList();
                var matchingClassesEvents = eventsParents.GroupBy(fo => fo.EventsClasses);
                bool classconfigonowneventfound = false;
                foreach (var evparentGroup in matchingClassesEvents)
                {
                    // The class sets are compared after sorting, so classes W, M on the event
                    // match configured M, W. A matching configuration also needs every class
                    // official and, where height or weight apply, one shared value.
                    if (evparentGroup.Key.Select(ik => ik.Class.Short).OrderBy(i => i).SequenceEqual(classParents.OrderBy(i => i)))
                    {
                        classconfigonowneventfound = true;
                        foreach (var evcl in evparentGroup.Key)
                        {
                            if (!evcl.Official)
                                return false;
                        }
                        // The flags of the first class decide whether heights or weights are
                        // compared for the whole group.
                        if (evparentGroup.Key.First().HasHeight)
                        {
                            if (evparentGroup.Key.Select(x => x.Height).Distinct().Count() > 1)
                                return false;
                        }
                        if (evparentGroup.Key.First().HasWeight)
                        {
                            if (evparentGroup.Key.Select(x => x.Weight).Distinct().Count() > 1)
                                return false;
                        }
                    }
                }
                // If no existing event carries exactly the configured class set for a child code,
                // existing events cannot be reused.
                if (!classconfigonowneventfound)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// automatische Prüfung, ob eine Konfiguration aus dem States registriert wurde, welche angewendet werden kann
        /// </summary>
        /// <returns></returns>
        private bool isAutoNewAvailable()
        {
            // Lookup and grouping are the same as in isAutoExistingAvailable. Here each child code
            // only needs its classes registered in the class configuration store.
            var ev = StaticJsonStore.JEvents.Values.Where(ee => ee.Shortname == ((Event)this.dgTeamEvents.SelectedItem).Short).FirstOrDefault();
            if (ev == null)
                return false;
            var firstEvaluationEvents = StaticJsonStore.JEvaluationEvents.Values.Where(jee => jee.Multi == ev.Shortname && ((Event)dgTeamEvents.SelectedItem).Classes.Select(cls => cls.Short).Contains(jee.MultiEventClass));

            var groups = firstEvaluationEvents.GroupBy(x => x.Event);
            if (groups.IsNullOrEmtpy())
                return false;

            foreach (var child in groups)
            {
                // Event and class codes are compared case-insensitively. A group with 2 classes
                // passes only when the store yields exactly 2 matching registrations for that
                // event code.
                var foundCount = StaticJsonStore.JEventsClasses.Values.Where(jec => jec.EventCode.ToLower() == child.Key.ToLower() && child.Select(c => c.Class.ToLower()).Contains(jec.ClassCode.ToLower()));
                if (child.Count() != foundCount.Count())
                {
                    return false;
                }
            }
            return true;
        }

        private void butAutoAssign_Click(object sender, RoutedEventArgs e)
        {
            if (this.dgTeamEvents.SelectedItem == null || !(this.dgTeamEvents.SelectedItem is Event))
                return;

            Event selectedTeamEvent = this.dgTeamEvents.SelectedItem as Event;

            if (selectedTeamEvent == null)
                return;

            // Both checks run before anything changes. When neither passes, an error message is
            // shown and the selected event's children stay untouched.
            bool existingAvailable = isAutoExistingAvailable();
            bool newAvailable = isAutoNewAvailable();
            if (!existingAvailable && !newAvailable)
            {
                MessageBox.Show("norririo.resources:ui:automatic_autoAssign_events_error".GetLocalizedValue<string>());
                return;
            }

            // ev cannot be null here, because both checks return false when no configuration
            // matches the selected event's short name.
            var ev = StaticJsonStore.JEvents.Values.Where(ee => ee.Shortname == selectedTeamEvent.Short).FirstOrDefault();

            
            bool createNew = true;
            // New children are built unless reusable events exist and the user chooses Yes.
            if (existingAvailable && MessageBox.Show("norririo.resources:ui:automatic_autoAssign_events_existing_text".GetLocalizedValue<string>(), "norririo.resources:ui:automatic_autoAssign_events_existing_caption".GetLocalizedValue<string>(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                createNew = false;
            }

            //alle Events löschen
            foreach (Subevent t in selectedTeamEvent.Children.Reverse())
            {
                // The old links are removed in both branches before the new ones are created.
                t.DeleteNavigations();
            }

            var firstEvaluationEvents = StaticJsonStore.JEvaluationEvents.Values.Where(jee => jee.Multi == ev.Shortname && selectedTeamEvent.Classes.Select(cls => cls.Short).Contains(jee.MultiEventClass));

            if (!createNew)
            {
                foreach (var child in firstEvaluationEvents)
                {
                    // Candidates are competition events with the child code that carry the
                    // evaluation entry's class. When there are several, the user picks one in a
                    // dialog; cancelling leaves parentEvent null and that entry is skipped. A
                    // prompt can appear once per evaluation entry.
                    var possEvents = App.CurrentCompetition.Events.Where(ee => ee.Short == child.Event).Where(ae => ae.Classes.Select(cl => cl.Short).Contains(child.Class));
                    Event parentEvent = null;

                    if (possEvents.Count() > 1)
                    {

                        var selevdialog = new wdEventselector(possEvents.ToList(),selectedTeamEvent.Name);
                        bool dr = selevdialog.ShowDialog() == true;
                        if (dr)
                            parentEvent = selevdialog.SelectedEvent;
                    }
                    else
                    {
                        parentEvent = possEvents.FirstOrDefault();
                    }

                    if (parentEvent != null)
                    {
                        // The candidate is linked only when MatchClasses returns more than zero.
                        // Its first round is renamed to the team event's short name only when it
                        // has no other parent, and it is always set to a final.
                        if (selectedTeamEvent.MatchClasses(parentEvent) > 0)
                        {
                            if (parentEvent.Parents.Count == 0)
                            {
                                parentEvent.FirstRound.Name = selectedTeamEvent.Short;
                            }
                            parentEvent.FirstRound.Type = RoundType.Final;

                            Event evchild = (Event)this.dgTeamEvents.SelectedItem;

                            // The store's Order is reduced by one for the link, so configured
                            // order 1 becomes 0. The link is then registered on both the child's
                            // Parents and the team event's Children.
                            Subevent subev = new Subevent(App.CurrentCompetition.Serie)
                            {
                                Competition = App.CurrentCompetition,
                                Child = parentEvent,
                                Parent = evchild,
                                Order = child.Order-1

                            };
                            subev.Child.Parents.AddIfNotExists(subev);
                            subev.Parent.Children.AddIfNotExists(subev);
                        }
                    }
                }
            }
            else
            {
                // The child events are built from the registered configuration instead of reusing
                // existing events.
                selectedTeamEvent.BuildMultiEventChildren(false, true);
            }
            // Official flags are refreshed and the assigned grid rebound. Each team entry then
            // rebuilds its joker events, child links and entries, with relays generated according
            // to the application setting.
            recheckEventsClasses();
            StaticJsonStore.JEvaluationEvents.SetOfficial(selectedTeamEvent);
            this.dgAssignedEvents.ItemsSource = selectedTeamEvent.Children.OrderBy(c => c.Order);
            foreach (MultiEntry player in selectedTeamEvent.MultiEntries)
            {
                player.RebuildJokerEvents();
                player.RebuildChildLinksAndEntries();
                player.InitializeTeamEntry(App.Settings.GenerateRelaysInTeamEvents);
            }

            // Short IDs are regenerated for the whole series before saving, so newly created
            // objects also receive them.
            this.App?.CurrentCompetition.Serie.GenerateAllShortIDs(this.App.ClientShortNumber);
            this.App?.DataBase?.SaveChanges(true, false);
        }

        private void recheckEventsClasses()
        {
            // The new-row placeholder is recognised by its string form and skipped, and single
            // events are skipped too.
            if (dgTeamEvents.SelectedItem != null && dgTeamEvents.SelectedItem.ToString() != "{NewItemPlaceholder}")
            {
                Event ev = (Event)dgTeamEvents.SelectedItem;

                if (EventTypeHelper.isSingleEvent(ev.Type))
                    return;

                foreach (EventsClasses evcl in ev.EventsClasses)
                {
                    // Class officiality is evaluated first. Evaluation events are then marked only
                    // for classes that came out official.
                    StaticJsonStore.JEvaluationClasses.SetOfficial(evcl);
                    if (evcl.Official)
                    {
                        StaticJsonStore.JEvaluationEvents.SetOfficial(evcl);
                    }
                }
            }
        }
    }
}
