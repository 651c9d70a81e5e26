/*
 * A WPF user control for editing the current competition's multi-team events. It has a master grid
 * of events, plus grids for the classes assigned to the selected event and for its child events
 * (subevents). Each row-edit handler captures the old values, then defers its work to the
 * dispatcher at Background priority so it runs after the grid has committed the row. The deferred
 * work resolves the typed code or name against the JSON store or the competition data, and drops
 * new rows that cannot be resolved. Filters on the shared Events view, and on the selected event's
 * EventsClasses and Children views, are replaced only when no add or edit is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using Event = norririo.competition.Event;
using JEvent = norririo.jsondata.Event;
using Class = norririo.competition.Class;

namespace norririo.UI
{
    public partial class ucMultiTeamEvents : ucNorririoBase
    {

        public ucMultiTeamEvents()
        {
            InitializeComponent();
        }

        #region generic

        /// <summary>
        /// Applies the type-only filter to the shared Events view. The check is needed because WPF
        /// collection views reject a Filter change while an AddNew or EditItem transaction is open.
        /// </summary>
        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.App.CurrentCompetition.Events.DefaultView.IsAddingNew && !this.App.CurrentCompetition.Events.DefaultView.IsEditingItem)
            {
                this.App.CurrentCompetition.Events.DefaultView.Filter = new Predicate<object>(FilterMultiTeamEvents);
            }
        }

        private void btn_Autoassign_Click(object sender, RoutedEventArgs e)
        {
            // Nested walk over every class of every event in MultiEvents.
            foreach (Event multievent in this.App.CurrentCompetition.MultiEvents)
            {
                foreach (Class cl in multievent.Classes)
                {
                    StaticJsonStore.JEvaluationEvents.Values.Where(jee => jee.Event == multievent.Short);
                }
            }
        }

        private void dgMultiTeamEvents_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            #region store of old value
            // These values are read before the deferred action runs. Once the commit finishes,
            // IsAddingNew is no longer true and the selection may have moved.
            Event ev = (Event)e.Row.Item;
            string oldcode = ev.Short;
            string olddisc = ev.Discipline;
            int index = this.dgMultiTeamEvents.SelectedIndex;
            bool isadding = this.App.CurrentCompetition.Events.DefaultView.IsAddingNew;
            #endregion

            // Deferring lets the grid close its edit transaction first, so the action can remove
            // the row or copy data into it without conflicting with the commit.
            this.Dispatcher.BeginInvoke((Action)(() =>
            {


                #region empty row provided
                // A row left with both code and discipline blank is discarded.
                if (ev.Short == "" && ev.Discipline == "")
                {
                    this.App.CurrentCompetition.Events.Remove(ev);
                    return;
                }
                #endregion

                List<JEvent> evnts = new List<JEvent>();
                // The code lookup runs only when the code changed and is not blank. It is
                // case-insensitive and limited to JSON events of type MultiTeam.
                if (ev.Short != "" && ev.Short != oldcode)
                {
                    evnts = StaticJsonStore.JEvents.Values.Where(ee => ee.Shortname.ToLower() == ev.Short.ToLower() && ee.Type == EventType.MultiTeam).ToList();
                }
                // Falls back to the long name when the code found nothing. Example: the code stays
                // "X" and the discipline is changed to "relay", so the first lookup is skipped and
                // the second matches a Longname of "Relay".
                if (evnts.Count == 0 && ev.Discipline != "" && ev.Discipline != olddisc)
                {
                    evnts = StaticJsonStore.JEvents.Values.Where(ee => ee.Longname.ToLower() == ev.Discipline.ToLower() && ee.Type == EventType.MultiTeam).ToList();
                }
                if (evnts.Count > 0)
                {
                    // Only the first match is used. Its data is copied into the edited event, and
                    // an event with no rounds gets one Final round, ordered 1 and named after the
                    // long name.
                    evnts[0].Copy(ev);

                    if (ev.Rounds.Count == 0)
                    {
                        ev.Rounds.Add(new Round(ev.Serie)
                        {
                            Name = evnts[0].Longname,
                            Order = 1,
                            Type = RoundType.Final,
                            Event = ev
                        });
                    }
                }
                else if (isadding)
                {
                    // Only a newly added row that could not be resolved is removed with a warning.
                    // An existing row keeps whatever was typed.
                    this.App.CurrentCompetition.Events.Remove(ev);
                    this.App.Notify(NotificationLevel.Warning, ev.Short + " does not exist!");
                }

                // Restores the captured selection, or selects the last row when the list has
                // shrunk. With no rows left, this gives -1, which clears the selection.
                if (this.dgMultiTeamEvents.Items.Count > index)
                {
                    this.dgMultiTeamEvents.SelectedIndex = index;
                }
                else
                {
                    this.dgMultiTeamEvents.SelectedIndex = this.dgMultiTeamEvents.Items.Count - 1;
                }

                // Moves focus to the class grid and opens cell (row 0, column 1) for editing, so
                // entry can continue there.
                this.dgEventsClasses.SelectedIndex = 0;
                var cell = norririo.resources.Helper.DataGridCellHelper.GetCell(0, 1, this.dgEventsClasses);
                if (cell != null)
                {
                    cell.Focus();
                    this.dgEventsClasses.BeginEdit();
                }

            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void dgMultiTeamEvents_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            // Setting Type to MultiTeam keeps the new row visible under both event filters.
            Event editev = e.NewItem as Event;
            editev.Competition = this.App.CurrentCompetition;
            editev.Type = EventType.MultiTeam;
        }

        private void txtFilterEvents_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Switching filters is skipped while a row is being added or edited.
            if (this.App.CurrentCompetition.Events.DefaultView.IsAddingNew == true || this.App.CurrentCompetition.Events.DefaultView.IsEditingItem == true)
            {
                return;
            }
            // An empty text box falls back to the plain type filter. Any other text switches to
            // the text-matching predicate.
            if (this.txtFilterEvents.Text == "")
            {
                this.App.CurrentCompetition.Events.DefaultView.Filter = new Predicate<object>(FilterMultiTeamEvents);
            }
            else
            {
                this.App.CurrentCompetition.Events.DefaultView.Filter = new Predicate<object>(FilterMultiTeamEventsDetail);
            }
        }

        /// <summary>
        /// Hides every non-MultiTeam event, then matches the text as a case-insensitive substring
        /// of Short or Name.
        /// </summary>
        private bool FilterMultiTeamEventsDetail(object item)
        {
            string filtertext = this.txtFilterEvents.Text.ToLower();
            Event ev = item as Event;
            if (ev.Type != EventType.MultiTeam)
            {
                return false;
            }

            if (ev.Short.ToLower().Contains(filtertext) || ev.Name.ToLower().Contains(filtertext))
            {
                return true;
            }
            return false;
        }

        private bool FilterMultiTeamEvents(object item)
        {
            return ((Event)item).Type == EventType.MultiTeam;
        }

        private void dgMultiTeamEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cancelling the confirmation marks the query handled without allowing execution, so
            // the Delete command does not run.
            var dg = (DataGrid)sender;
            if (e.Command == DataGrid.DeleteCommand)
            {
                if (MessageBox.Show("Really delete Event?", "Delete Event", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    e.Handled = true;
                }
            }


        }

        private void dgEventsClasses_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            #region store of old value
            // The grid edits the bound Class object directly, so the old code and name are saved
            // here and written back in the deferred action.
            EventsClasses evcl = (EventsClasses)e.Row.Item;
            string oldcode = evcl.Class.Short;
            string oldname = evcl.Class.Name;
            bool isadding = ((Event)this.dgMultiTeamEvents.SelectedItem).EventsClasses.DefaultView.IsAddingNew;
            #endregion

            List<Class> classes = new List<Class>();

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                // The typed values are taken, and the shared Class is restored to its original
                // code and name. This way the text entered is used only as a lookup key and never
                // renames the class.
                string newcode = evcl.Class.Short;
                string newname = evcl.Class.Name;
                evcl.Class.Short = oldcode;
                evcl.Class.Name = oldname;

                #region empty row provided
                // A blank row is unlinked from both the class's collection and the selected
                // event's collection.
                if (newcode == "" && newname == "")
                {
                    evcl.Class.EventsClasses.Remove(evcl);
                    ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Remove(evcl);
                    return;
                }
                #endregion
                #region class with code provided
                // Resolution order: class Short, case-insensitive. Then classes owning a category
                // whose Name equals the code exactly, which can match several classes. Then class
                // Name, case-insensitive. Each later step runs only if the earlier ones found
                // nothing.
                if (newcode != "" && newcode != oldcode)
                {
                    classes = this.App.CurrentCompetition.Classes.Where(a => a.Short.ToLower() == newcode.ToLower()).ToList();
                }
                #endregion
                #region gender with code provided
                if (classes.Count == 0 && newcode != "" && newcode != oldcode)
                {
                    classes = this.App.CurrentCompetition.Classes.Where(g => g.Categories.Where(cc => cc.Name == newcode).Count() > 0).ToList();
                }
                if (classes.Count == 0 && newname != "" && newname != oldname)
                {
                    classes = this.App.CurrentCompetition.Classes.Where((h) => h.Name.ToLower() == newname.ToLower()).ToList();
                }
                #endregion
                #region assign class
                // A single match is assigned only if the event does not already list that class.
                if (classes.Count == 1 && evcl.Event.EventsClasses.Where(i => i.Class == classes[0]).Count() == 0)
                {
                    evcl.Class = classes[0];
                }
                #endregion
                #region assign classes
                else if (classes.Count > 1)
                {
                    //old delete empty
                    evcl.Class.EventsClasses.Remove(evcl);
                    ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Remove(evcl);
                    foreach (Class aclass in classes)
                    {
                        if (((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Where(cc => cc.Class == aclass).Count() == 0)
                        {
                            var ec = new EventsClasses(aclass.Serie) { Event = (Event)dgMultiTeamEvents.SelectedItem, Class = aclass, Competition = this.App.CurrentCompetition };
                            ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Add(ec);
                        }
                    }
                }
                #endregion
                #region if combination already exists or is addition remove entry
                else if (((classes.Count > 0 && evcl.Event.EventsClasses.Where(j => j.Class == classes[0]).Count() > 1) || isadding))
                {
                    evcl.Class.EventsClasses.Remove(evcl);
                    ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Remove(evcl);
                }
                #endregion
                // Adds and removes a throwaway entry, so the collection's contents end unchanged.
                var ev2 = new EventsClasses((Serie)null);
                ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Add(ev2);
                ((Event)dgMultiTeamEvents.SelectedItem).EventsClasses.Remove(ev2);

            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// New class rows are bound to the currently selected event and the current competition.
        /// </summary>
        private void dgEventsClasses_InitializingNewItem(object sender, InitializingNewItemEventArgs e)
        {
            ((EventsClasses)e.NewItem).Event = (Event)this.dgMultiTeamEvents.SelectedItem;
            ((EventsClasses)e.NewItem).Competition = this.App.CurrentCompetition;
        }

        private void txtClassFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.dgMultiTeamEvents.SelectedItem == null)
            {
                return;
            }
            if (!(this.dgMultiTeamEvents.SelectedItem is Event))
            {
                return;
            }

            Event ev = (Event)this.dgMultiTeamEvents.SelectedItem;
            // Like the event filter, this is left alone while a class row is being added or
            // edited.
            if (!ev.EventsClasses.DefaultView.IsAddingNew && !ev.EventsClasses.DefaultView.IsEditingItem)
            {
                ev.EventsClasses.DefaultView.Filter = new Predicate<object>(FilterClasses);
            }
        }

        private bool FilterClasses(object item)
        {
            string filtertext = this.txtClassFilter.Text.ToLower();
            EventsClasses ev = item as EventsClasses;
            // Rows without a Class are always hidden, even when the filter text is empty.
            if (ev.Class != null)
            {
                if (ev.Class.Short.ToLower().Contains(filtertext) || ev.Class.Name.ToLower().Contains(filtertext))
                {
                    return true;
                }
            }
            return false;
        }

        private void dgAssignedEvents_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            #region store of old value
            // As with classes, the grid edits the bound Child event in place, so its code and name
            // are saved for restoring.
            Subevent ev = (Subevent)e.Row.Item;
            string oldcode = ev.Child.Short;
            string oldname = ev.Child.Name;
            bool isadding = ((Event)this.dgMultiTeamEvents.SelectedItem).Children.DefaultView.IsAddingNew;
            #endregion

            this.Dispatcher.BeginInvoke((Action)(() =>
            {
                string newcode = ev.Child.Short;
                string newname = ev.Child.Name;
                ev.Child.Short = oldcode;
                ev.Child.Name = oldname;

                List<Event> src = new List<Event>();
                // A changed name takes precedence and is matched exactly, case-sensitively. The
                // code is used only if the name is unchanged, and is matched case-insensitively.
                if (oldname != newname)
                {
                    src = App.DataBase.Serie.CurrentCompetition.Events.Where(c => c.Name == newname).ToList();
                }
                else if (newcode!="" && newcode != oldcode)
                {
                    src = App.DataBase.Serie.CurrentCompetition.Events.Where(c => c.Short.ToLower() == newcode.ToLower()).ToList();
                }
                // The first found event is linked only if MatchClasses with the selected event
                // returns a positive value and it is not already a child. The new Subevent is
                // registered on the child's Parents, the child's first round takes the parent's
                // name, and the placeholder row is replaced by it.
                if (src.Count > 0 && ((Event)dgMultiTeamEvents.SelectedItem).MatchClasses(src[0]) > 0 && !((Event)dgMultiTeamEvents.SelectedItem).Children.Where(c => c.Child == src[0]).Any())
                {
                    Subevent sub = new Subevent(ev.Serie) { Parent = (Event)dgMultiTeamEvents.SelectedItem, Child = src[0] };
                    src[0].Parents.Add(sub);
                    src[0].FirstRound.Name = ((Event)dgMultiTeamEvents.SelectedItem).Name;
                    ((Event)dgMultiTeamEvents.SelectedItem).Children.Replace(ev, sub);
                }
                else
                {
                    // An unresolved new row is removed. The warning quotes the typed code even
                    // when the lookup was by name.
                    if (isadding)
                    {
                        ((Event)dgMultiTeamEvents.SelectedItem).Children.Remove(ev);
                        App.Notify(NotificationLevel.Warning, "Discipline " + newcode + " does not exist!");
                    }
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void txtAssignedEventsFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null selection also fails this type test, so no separate null check is needed.
            if (!(this.dgMultiTeamEvents.SelectedItem is Event))
            {
                return;
            }

            if (!((Event)dgMultiTeamEvents.SelectedItem).Children.DefaultView.IsAddingNew && !((Event)dgMultiTeamEvents.SelectedItem).Children.DefaultView.IsEditingItem)
            {
                ((Event)dgMultiTeamEvents.SelectedItem).Children.DefaultView.Filter = new Predicate<object>(FilterChilds);
            }
        }

        private bool FilterChilds(object item)
        {
            string filtertext = this.txtAssignedEventsFilter.Text.ToLower();
            // Items may be Subevent wrappers or plain events. A Subevent is unwrapped to its
            // Child, and anything else that is not an Event is hidden.
            Event ev = item is Subevent ? ((Subevent)item).Child : item as Event;
            if (ev == null)
            {
                return false;
            }
            if (ev.Short.ToLower().Contains(filtertext) || ev.Name.ToLower().Contains(filtertext))
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
