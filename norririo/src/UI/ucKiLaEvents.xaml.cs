/*
 * Shows events whose Type passes isKilaTeamEvent in one grid and the subevents of the selected
 * event in a second grid, with new-row controls for adding both. The Loaded handler sets the
 * filter on the competition's Events default view. Selecting an event builds a live-sorted view of
 * its Children for the lower grid and hands the event to the new-subevent row. Deletes start from
 * row buttons or the grids' Delete command, ask for confirmation, remove navigations and save the
 * database. The generate button creates missing multi-events from the static JSON stores, copies
 * squads and subevents into them, rebuilds entries and sends every touched entity to the network
 * listener.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using HelperEventsClassesCode = norririo.resources.Helper.EventTypeHelper;
using WPFLocalizeExtension.Extensions;
using ComboBox = System.Windows.Controls.ComboBox;

namespace norririo.UI
{
    /// <summary>
    /// This is a user control to handle KiLa Events.
    /// </summary>
    public partial class ucKiLaEvents : ucNorririoBase
    {
        /// <summary>
        /// Handlers are attached after InitializeComponent because the named grids and new-row
        /// controls only exist once the XAML has loaded.
        /// </summary>
        public ucKiLaEvents()
        {
            InitializeComponent();
            this.dgKiLaEvents.Sorting += this.DgKiLaEvents_Sorting;
            this.ucNewKiLaEventRow.RowSaved += this.UcNewKiLaEventRow_RowSaved;
            this.NewKiLaSubEventRow.RowSaved += this.UcNewKiLaSubEventRow_RowSaved;
        }

        /// <summary>
        /// Assigning the filter makes the view re-evaluate its items, so the saved event appears if
        /// it passes. Selecting it then raises the selection handler, which loads its subevents.
        /// </summary>
        private void UcNewKiLaEventRow_RowSaved(object sender, competition.Event e)
        {
            App.CurrentCompetition.Events.DefaultView.Filter = this.FilterKiLaEventsDetail;
            this.dgKiLaEvents.ScrollIntoView(e);
            this.dgKiLaEvents.SelectedItem = e;
        }

        private void UcNewKiLaSubEventRow_RowSaved(object sender, competition.Subevent sev)
        {
            this.dgKiLaSubEvents.ScrollIntoView(sev);
            this.dgKiLaSubEvents.SelectedItem = sev;
        }

        /// <summary>
        /// Only the classes column gets a custom sort, and e.Handled suppresses the grid's default
        /// sort for it. The direction toggles: Ascending becomes Descending, while null or
        /// Descending becomes Ascending, so the first click sorts ascending. The cast throws if the
        /// default view is not a ListCollectionView.
        /// </summary>
        private void DgKiLaEvents_Sorting(object sender, DataGridSortingEventArgs e)
        {
            DataGridColumn column = e.Column;

            if (column.Header == "norririo.resources:ui:classes".GetLocalizedValue<string>())
            {
                e.Handled = true;
                ListSortDirection direction = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
                column.SortDirection = direction;
                ListCollectionView lcv = (ListCollectionView)CollectionViewSource.GetDefaultView(this.dgKiLaEvents.ItemsSource);
                lcv.CustomSort = new EventsEventClassesComparer(direction);
            }
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The filter is replaced only while the control is visible, and only when the view is
            // neither adding nor editing an item.
            if (App.CurrentCompetition.Events.DefaultView.IsAddingNew == false && App.CurrentCompetition.Events.DefaultView.IsEditingItem == false)
            {
                if (this.IsVisible)
                {
                    App.CurrentCompetition.Events.DefaultView.Filter = this.FilterKiLaEvents;
                }
            }

            // Selecting the first row raises the selection handler, so the subevent grid fills as
            // soon as the control loads.
            if (this.dgKiLaEvents?.Items != null && this.dgKiLaEvents.Items.Count > 0)
            {
                this.dgKiLaEvents.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// When the selection is cleared or is not an Event, both the subevent grid and the
        /// new-subevent row are detached.
        /// </summary>
        private void DgKiLaEvents_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(this.dgKiLaEvents.SelectedItem is competition.Event ev))
            {
                this.dgKiLaSubEvents.ItemsSource = null;
                this.NewKiLaSubEventRow.ParentEvent = null;
                return;
            }

            this.NewKiLaSubEventRow.ParentEvent = ev;
            // A new view is built for each selection. Live sorting on Order re-sorts rows as their
            // Order values change, for example after renumbering on delete, without rebuilding the
            // view.
            ListCollectionView lcv = new ListCollectionView(ev.Children);
            lcv.SortDescriptions.Add(new SortDescription("Order", ListSortDirection.Ascending));
            lcv.IsLiveSorting = true;
            lcv.LiveSortingProperties.Add("Order");
            this.dgKiLaSubEvents.ItemsSource = lcv;
            this.dgKiLaSubEvents.SelectedIndex = 0;
        }

        private void butDeleteTeamEvent_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button b))
            {
                return;
            }

            // The row's DataContext is expected to be an Event. A non-null value of another type
            // makes this cast throw.
            competition.Event ev = (competition.Event)b.DataContext;
            if (ev == null)
            {
                return;
            }

            this.deleteKiLaEvent(ev);
        }

        /// <summary>
        /// Returns true only after both confirmations pass and the changes are saved. The second
        /// prompt appears only when entries exist: with 3 multi-entries it reads "&lt;name&gt;
        /// contains 3 entries!" followed by the confirmation text.
        /// </summary>
        private bool deleteKiLaEvent(competition.Event ev)
        {
            if (ev == null)
            {
                return false;
            }

            if (MessageBox.Show(string.Format("norririo.resources:ui:delete_multievent_text".GetLocalizedValue<string>(), ev), "norririo.resources:ui:delete_multievent_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return false;
            }

            if (ev.MultiEntries.Count > 0)
            {
                if (MessageBox.Show(ev.DetailName + " " + "norririo.resources:ui:contains".GetLocalizedValue<string>() + " " + ev.MultiEntries.Count + " " + "norririo.resources:ui:entries".GetLocalizedValue<string>() + "!" + Environment.NewLine + "norririo.resources:ui:really_shure".GetLocalizedValue<string>(), "norririo.resources:ui:Events_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                {
                    return false;
                }
            }

            // Each subevent's child event loses its navigations before the link itself, so child
            // events are removed together with the team event, working from the last subevent to
            // the first.
            foreach (Subevent sev in ev.Children.Reverse())
            {
                sev.Child.DeleteNavigations();
                sev.DeleteNavigations();
            }

            ev.DeleteNavigations();

            // The competition's three multi-event and squad-event lists are reset to null once
            // navigations are gone and before saving.
            if (this.App?.CurrentCompetition != null)
            {
                this.App.CurrentCompetition.MultiEvents = null;
                this.App.CurrentCompetition.KiLaMultiEvents = null;
                this.App.CurrentCompetition.PossibleSquadEvents = null;
            }

            // SaveChanges is skipped without error when App or DataBase is null, because of the
            // null-conditional chain.
            this.App?.DataBase?.SaveChanges(true);
            return true;
        }

        /// <summary>
        /// Used as the view filter after a new event row is saved. It accepts only Event items
        /// whose Type passes isKilaTeamEvent and rejects every other item.
        /// </summary>
        private bool FilterKiLaEventsDetail(object item)
        {
            if (item is competition.Event ev)
            {
                if (HelperEventsClassesCode.isKilaTeamEvent(ev.Type))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Used as the view filter on Loaded. It applies the same type test and rejects non-Event
        /// items.
        /// </summary>
        private bool FilterKiLaEvents(object item)
        {
            if (item is competition.Event ev)
            {
                if (HelperEventsClassesCode.isKilaTeamEvent(ev.Type))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Marking DeleteCommand as handled stops the grid's built-in row removal, so the Delete
        /// key goes through the confirmation path instead.
        /// </summary>
        private void dgKiLaEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                if (e.Command == DataGrid.DeleteCommand)
                {
                    e.Handled = true;

                    if (dataGrid.SelectedItem is competition.Event ev)
                    {
                        this.deleteKiLaEvent(ev);
                    }
                }
            }
        }

        /// <summary>
        /// Same interception for the subevent grid, routing the Delete key to the subevent delete
        /// with its confirmation.
        /// </summary>
        private void dgKiLaSubEvents_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                if (e.Command == DataGrid.DeleteCommand)
                {
                    e.Handled = true;

                    if (dataGrid.SelectedItem is competition.Subevent sev)
                    {
                        this.DeleteKiLaSubEvent(sev);
                    }
                }
            }
        }

        private void butDeleteSubEvent_OnClick(object sender, RoutedEventArgs e)
        {
            if (sender is Button b)
            {
                if (b.DataContext is competition.Subevent sev)
                {
                    this.DeleteKiLaSubEvent(sev);
                }
            }
        }

        /// <summary>
        /// Deletes the child event itself, not only the selected link. Every Subevent linking the
        /// child to any parent is removed, and the remaining siblings are renumbered. A null
        /// subevent or one without a child returns at once without a prompt.
        /// </summary>
        private bool DeleteKiLaSubEvent(competition.Subevent sev)
        {
            Event child = sev?.Child;
            if (child == null)
            {
                return false;
            }

            // The competition is read before any navigations are deleted and is used afterwards to
            // notify round-date changes.
            Competition comp = child.Competition;
            if (
                MessageBox.Show(child.DetailName + ": " + "norririo.resources:ui:really_delete_text".GetLocalizedValue<string>(),
                                "norririo.resources:ui:Events_delete_caption".GetLocalizedValue<string>(), MessageBoxButton.OKCancel) != MessageBoxResult.OK)
            {
                return false;
            }

            foreach (Subevent s in child.Parents.Reverse())
            {
                Event parent = s.Parent;

                s.DeleteNavigations();

                if (parent != null)
                {
                    int i = 0;
                    // OrderBy sorts all items before yielding, so setting Order inside ForEach
                    // does not disturb the sort. If the removed link no longer appears among the
                    // children, orders 0,2,3 become 0,1,2.
                    parent.Children.OrderBy(ce => ce.Order).ForEach(
                        ce => ce.Order = i++);
                }
            }

            child.DeleteNavigations();

            this.App?.DataBase?.SaveChanges(true);
            // Runs after the save, and only if the child had a competition.
            comp?.NotifyRoundDatesChange();
            return false;
        }

        private void DgKiLaSubEvents_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Nothing happens unless an event is selected and KiLaMultiEventsAllowed is true.
        /// toRecreateNetwork gathers the competition plus every entity created or touched here for
        /// the final network notification.
        /// </summary>
        private void btnGenerateMultiEvents_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.dgKiLaEvents.SelectedItem is competition.Event ev)
            {
                if (ev.KiLaMultiEventsAllowed)
                {
                    List<EntityBase> toRecreateNetwork = new List<EntityBase>();
                    toRecreateNetwork.Add(ev.Competition);

                    // Only the event's first class drives the lookup of sub-classes in the global
                    // JSON classes.
                    norririo.competition.Class kilaClass = ev.Classes.FirstOrDefault();
                    foreach (norririo.jsondata.Class jsonSubClass in norririo.competition.StaticJsonStore.JGlobalClasses.GetSubClasses(kilaClass))
                    {
                        foreach (norririo.jsondata.EventClass jsonEventsClass in norririo.competition.StaticJsonStore.JEventsClasses.Values.Where(jec => string.Equals(jec.ClassCode, jsonSubClass.Shortname, StringComparison.Ordinal)).ToList())
                        {
                            // A multi-event is created for each JSON event-class pairing whose
                            // class code matches a sub-class shortname and whose event code names
                            // a multi-event template.
                            norririo.jsondata.Event jMultiEvent = norririo.competition.StaticJsonStore.JEvents.KiLaMultiEvents.FirstOrDefault(je => string.Equals(je.Shortname, jsonEventsClass.EventCode, StringComparison.Ordinal));
                            if (jMultiEvent != null)
                            {
                                // Pairings already present in the competition, matched on both
                                // event short and class short codes, are skipped, so pressing the
                                // button again does not create duplicates.
                                if (!ev.Competition.EventsClasses.Any(ec => string.Equals(ec.Event.Short, jsonEventsClass.EventCode, StringComparison.Ordinal) &&
                                                                            string.Equals(ec.Class.Short, jsonEventsClass.ClassCode, StringComparison.Ordinal)))
                                {
                                    //Create a new MultiEvent From this Parent
                                    Event newMultiEvent = new Event(ev.Serie);
                                    // The template's data is copied in, then the competition link
                                    // and navigation are set before the default lanes, callroom
                                    // time and intermediate definitions are applied.
                                    jMultiEvent.Copy(newMultiEvent);
                                    newMultiEvent.Competition = ev.Competition;
                                    newMultiEvent.UpdateNavigation();

                                    newMultiEvent.BreakToAwardCeremony = ev.Competition.BreakToAwardCeremony;

                                    //Add default Lanes
                                    newMultiEvent.SetDefaultLanes();

                                    //Set new Callroomtime for this Parent event
                                    newMultiEvent.SetCallroomTime();

                                    //Set Intermediate Definitions
                                    newMultiEvent.SetIntermediateDefininitions();

                                    //Set empty Pointtable
                                    newMultiEvent.PointtableId = "1";

                                    //If this multievent has no rounds, create a default round
                                    if (newMultiEvent.Rounds.Count == 0)
                                    {
                                        // The new event gets a default round, and single rounds
                                        // are then regenerated for the whole competition.
                                        newMultiEvent.CreateDefaultRound();
                                        ev.Competition.GenerateSingleRounds();
                                    }

                                    // Navigation is refreshed again after rounds exist, and the
                                    // event and all its rounds are queued for the network.
                                    newMultiEvent.UpdateNavigation();
                                    toRecreateNetwork.Add(newMultiEvent);
                                    toRecreateNetwork.AddRange(newMultiEvent.Rounds);

                                    //add Class if not exists
                                    norririo.competition.Class cl = ev.Competition.Classes.FirstOrDefault(c => c.Short == jsonEventsClass.ClassCode);
                                    // An existing class with the same Short code is reused.
                                    // Otherwise one is copied from the JSON sub-class. Either way
                                    // it is queued for the network.
                                    if (cl == null)
                                    {
                                        cl = new norririo.competition.Class(newMultiEvent.Serie);
                                        jsonSubClass.Copy(cl);
                                        cl.Competition = newMultiEvent.Competition;
                                        cl.UpdateNavigation();
                                    }

                                    toRecreateNetwork.Add(cl);

                                    //Add new EventsClass join table
                                    norririo.competition.EventsClasses ec = new norririo.competition.EventsClasses(newMultiEvent.Serie);
                                    ec.Competition = newMultiEvent.Competition;
                                    ec.Event = newMultiEvent;
                                    ec.Class = cl;
                                    StaticJsonStore.JEventsClasses.Copy(ec);
                                    StaticJsonStore.JEventsClasses.SetOfficial(ec);
                                    ec.UpdateNavigation();
                                    toRecreateNetwork.Add(ec);

                                    //Set MultiEvent Parameters from MultiEntry
                                    newMultiEvent.SetMultiParameters(ec);

                                    // Adds the multievent competition type to the competition
                                    // unless it is already present.
                                    newMultiEvent.Competition.Types.AddIfNotExists(CompetitionType.Multievent_Competition);
                                }
                            }
                        }
                    }

                    //Add the squads of the parent event to all related multievents that miss them
                    ev.Notify(nameof(ev.RelatedKiLaMultiEventsInfo));
                    // Squads are copied first. If the parent has no first round, the loop stops at
                    // once and no squads are added.
                    List<competition.Event> relatedMultiEvents = ev.RelatedKiLaMultiEvents;

                    foreach (competition.Event relMutli in relatedMultiEvents)
                    {
                        if (ev.FirstRound == null)
                        {
                            break;
                        }

                        foreach (RoundSquad kilaEventSquad in ev.FirstRound.RoundSquads)
                        {
                            // A squad start is added only to multi-events that have a first round
                            // and lack that start. If the parent has starts S1 and S2 and a
                            // related event has only S1, just S2 is added.
                            if (relMutli.FirstRound != null && relMutli.FirstRound.RoundSquads.All(rs => rs.SquadStart != kilaEventSquad.SquadStart))
                            {
                                toRecreateNetwork.AddRange(relMutli.AddSquad(kilaEventSquad.SquadStart, null));
                            }
                        }
                    }

                    //Add all single competitor events of the parent event to the related multievents that miss them
                    foreach (Subevent kiLaSubevent in ev.Children.Where(sev => sev.Child.IsKiLaSingleCompetitorEvent))
                    {
                        foreach (Event relMutli in relatedMultiEvents)
                        {
                            if (relMutli.Children.All(sev => sev.Child != kiLaSubevent.Child))
                            {
                                SubEventHelper.AddSubevent(relMutli, kiLaSubevent.Child, ref toRecreateNetwork);
                            }
                        }
                    }

                    //Regenerate Multientries if needed
                    foreach (MultiEntry mu in ev.MultiEntries)
                    {
                        toRecreateNetwork.AddRange(KiLaHelper.BuildKiLaSingleCompetitorMultiEntriesIfNeeded(mu));
                    }

                    // Short IDs are generated only when the running application implements
                    // INetworkApp, using its client short number.
                    if (System.Windows.Application.Current is INetworkApp app)
                    {
                        ev.Serie.GenerateAllShortIDs(app.ClientShortNumber);
                    }

                    //Lastly recreate network structure
                    GlobalListener.Instance.NotifyNetwork("this", toRecreateNetwork.Distinct());
                }

            }
        }
    }
}
