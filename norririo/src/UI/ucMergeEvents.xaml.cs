/*
 * Lets the user pick a target event and merge other events of the current competition into it.
 * Choosing a target rebuilds SourceEvents. The target itself is always a fixed, checked red row,
 * followed by candidate events, each with the next colour, which the checkboxes tick or untick.
 * The merge button refuses when nothing is ticked or when an involved entry already sits in a heat
 * group. Otherwise it merges single events directly, or, for a Multi target, merges each ticked
 * source's child events into the target's child of the same discipline. It then saves the
 * database, rebuilds the list and regenerates the competition's single rounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using norririo.asynccomm.BrokerModel;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucMergeEvents.xaml
    /// </summary>
    public partial class ucMergeEvents : ucNorririoBase
    {
        /// <summary>
        /// Backs SourceEvents so the XAML can bind the candidate rows; the registered default is
        /// null and the constructor replaces it.
        /// </summary>
        public static readonly DependencyProperty SourceEventsProperty =
            DependencyProperty.Register(nameof(SourceEvents), typeof(ObservableList<EventItemCheck>), typeof(ucMergeEvents), new PropertyMetadata(null));

        public ObservableList<EventItemCheck>SourceEvents
        {
            get => (ObservableList<EventItemCheck>)GetValue(SourceEventsProperty);
            set => SetValue(SourceEventsProperty, value);
        }

        public ucMergeEvents()
        {
            // Created before InitializeComponent, so the list already exists when the XAML
            // elements load.
            SourceEvents = new ObservableList<EventItemCheck>();
            InitializeComponent();            
            // Without App, this constructor leaves the target combo unfilled.
            if (App != null)
                cmb_TargetEvent.ListEventsOf(App);
        }

        private void cmbEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each new target choice discards the previous candidate rows and their ticks.
            RefreshSourceEventList();

        }

        private void RefreshSourceEventList()
        {
            // A cleared selection, or one that is not an Event, returns before SourceEvents is
            // touched, so the previous rows remain.
            object TargetEv = cmb_TargetEvent.SelectedItem;
            Event targetEv = TargetEv as Event;
            if (targetEv == null) return;

            // Colour assignment restarts on every refresh, so the first source row always gets the
            // first colour of NorririoColors.
            NorririoColors.Reset();
            
            SourceEvents.Clear();
            // The first row is always the target: checked, red and disabled. SelectedSourceEvents
            // and the check-all handler skip disabled rows, so the target never counts as a
            // source.
            SourceEvents.Add(new EventItemCheck(){Event = targetEv, IsChecked = true, Color = Colors.Red, IsEnabled = false});


            // Without a loaded competition, only the target row is shown.
            if (this.App?.CurrentCompetition?.Events == null)
                return;

            //Add Splittetvents to list
            if (targetEv.Type == EventType.Multi)
            {
                // For a Multi target, the candidates are all other multi events that allow split
                // and merge for their own evaluation type, whatever their discipline. Example:
                // target A, B multi and mergeable, C multi but not mergeable gives rows A and B.
                foreach (var ev in from ev in App.CurrentCompetition.Events 
                                   where ev != targetEv && ev.Type.isMultiEvent() && ev.Type.IsPossibleSplitAndMergeEvent(ev.EvaluationType) 
                                   select ev)
                {
                    SourceEvents.Add(new EventItemCheck(){Event = ev, IsChecked = false,Color = NorririoColors.GetNext(),IsEnabled = true});
                }
            }
            else
            {
                // Any other target accepts only events with the same discipline; the event type is
                // not compared here.
                foreach (var ev in from ev in App.CurrentCompetition.Events where ev != targetEv && ev.Discipline == targetEv.Discipline select ev)
                {
                    SourceEvents.Add(new EventItemCheck() { Event = ev, IsChecked = false, Color = NorririoColors.GetNext(),IsEnabled = true });
                }
            }
        }

        private void Cb_UseEvent_OnClick(object sender, RoutedEventArgs e)
        {
            CheckBox rb = sender as CheckBox;
            EventItemCheck c = rb.DataContext as EventItemCheck;
            // Only clicks whose DataContext is an EventItemCheck row change anything.
            if (c != null)
            {
                // IndexOf finds the first row equal to c, and the checkbox state is copied into
                // it.
                SourceEvents[SourceEvents.IndexOf(c)].IsChecked = rb.IsChecked.Value;
                SourceEvents.Count = 0; //DataGrids DataContext.
                
            }
        }

        private void cb_CheckAllEvents_Click(object sender, RoutedEventArgs e)
        {
            // A null header state counts as unchecked and clears every tick.
            if ((sender as CheckBox).IsChecked.GetValueOrDefault())
            {
                // Only enabled rows are touched, so the target row stays checked.
                foreach (EventItemCheck c in SourceEvents.Where(s => s.IsEnabled))
                {
                    c.IsChecked = true;
                }
            }
            else
            {
                foreach (EventItemCheck c in SourceEvents.Where(s => s.IsEnabled))
                {
                    c.IsChecked = false;
                }
            }
            SourceEvents.Count = 0; //DataGrids DataContext.
        }


        /// <summary>
        /// Stops at the first problem with one warning. It checks, in order: nothing ticked, a
        /// heat-grouped single entry in a ticked source's own rounds, then one in the target's
        /// rounds. Child events are not checked here; MergeMultiEvents checks them itself.
        /// </summary>
        private bool PreCheckMerge()
        {
            //Check if there are any events to Merge.
            if (SelectedSourceEvents.Count == 0)
            {
                App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_no_source_selected".Translate());
                return false;
            }

            //Does any of the Events already have a heatgroup.
            foreach (SingleEntry se in SelectedSourceEvents.SelectMany(r => r.Rounds).SelectMany(r => r.SingleEntries))
            {
                if (se.HeatGroup != null)
                {
                    App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_already_on_heatgroup".Translate());
                    return false;
                }
            }
            foreach (SingleEntry se in SelectedTargetEvent.Rounds.SelectMany(r => r.SingleEntries))
            {
                if (se.HeatGroup != null)
                {
                    App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_already_on_heatgroup".Translate());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Recomputed on every access from the current ticks, so each use sees the latest checkbox
        /// state.
        /// </summary>
        private List<Event> SelectedSourceEvents => (SourceEvents.Where(s => s.IsEnabled && s.IsChecked).Select(c => c.Event)).ToList();

        /// <summary>
        /// Null when the combo holds no Event.
        /// </summary>
        private Event SelectedTargetEvent => cmb_TargetEvent.SelectedItem as Event;

        private void MergeSingleEvents()
        {
            // The list is shared across iterations, so each notification also repeats the entities
            // gathered for earlier sources.
            var changedEntities = new List<EntityBase>();
            //Iterate over all Source Single Events
            foreach (var srcEvent in SelectedSourceEvents)
            {
                // Captured before Merge and passed to the delete notification as the owning
                // competition.
                var removedEvent = srcEvent.Competition;
                //Merge Event.
                srcEvent.Merge(SelectedTargetEvent);
            
                //Notify network changes.
                changedEntities.Add(SelectedTargetEvent);
                changedEntities.AddRange(srcEvent.Rounds);
                changedEntities.AddRange(SelectedTargetEvent.EventsClasses);
                changedEntities.AddRange(SelectedTargetEvent.Parents);
                changedEntities.AddRange(SelectedTargetEvent.Children);
                changedEntities.AddRange(SelectedTargetEvent.Rounds);
                changedEntities.AddRange(SelectedTargetEvent.SingleEntries);
                changedEntities.AddRange(SelectedTargetEvent.MultiEntries);

                GlobalListener.Instance.NotifyNetwork("this",changedEntities);

                // A source that still holds entries after Merge is kept; only the announced
                // changes apply to it.
                if (srcEvent.SingleEntries.Count == 0 && srcEvent.MultiEntries.Count == 0)
                {
                    //Also merge legacy id for BradaTro to target event in order to resync results
                    SelectedTargetEvent.BradaTroIds.Add(srcEvent.BradaTroIds);
                    if (SelectedTargetEvent.FirstRound != null && srcEvent.FirstRound != null)
                        SelectedTargetEvent.FirstRound.BradaTroIds.Add(srcEvent.FirstRound.BradaTroIds);
                    // Navigations are cleared before the event is removed from the competition's
                    // event list.
                    srcEvent.DeleteNavigations();
                    this.App.CurrentCompetition.Events.Remove(srcEvent);

                    //must be forwarded with network after merge or event will not be removed on network clients
                    GlobalListener.Instance.NotifyNetwork("delete",srcEvent, removedEvent, null, NetworkChangeHandleType.Delete);
                }
            }
        }

        /// <summary>
        /// Cannot be run in a multi device network
        /// </summary>
        private void MergeMultiEvents()
        {
            // Refuses while the broker server is in any state other than NotRunning, or while the
            // client is meant to stay connected.
            if (App.BrokerServer.RunState != BrokerServerRunState.NotRunning || App.BrokerClient.ShouldBeConnected)
            {
                App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_no_multi_network".Translate());
                return;
            }


            //Check if someone of the src events have entries with HeatGroups.
            foreach (SingleEntry se in SelectedSourceEvents.SelectMany(c => c.Children).SelectMany(t => t.Child.Rounds.SelectMany(r => r.SingleEntries)))
            {
                // Entries are reached through each event's child events and their rounds, not
                // through the Multi event's own rounds.
                if (se.HeatGroup != null)
                {
                    App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_already_on_heatgroup".Translate());
                    return;
                }
            }
            //Check if someone of the target events have entries with HeatGroups.
            foreach (SingleEntry se in SelectedTargetEvent.Children.SelectMany(t => t.Child.Rounds.SelectMany(r => r.SingleEntries)))
            {
                if (se.HeatGroup != null)
                {
                    App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_error_already_on_heatgroup".Translate());
                    return;
                }
            }

            //let's merge
            foreach (var src in SelectedSourceEvents.SelectMany(c => c.Children))
            {
                // Each child of a ticked source is paired with the target's first child of the
                // same discipline, e.g. a source child in discipline X merges into the target's
                // child in X. Children with no match, or that already are the target's child, are
                // skipped.
                Event newsrc = src.Child;
                var target = SelectedTargetEvent.Children.FirstOrDefault(c => c.Child.Discipline == newsrc.Discipline);
                if (target?.Child != null && target.Child != newsrc)
                {
                    var removedEvent = newsrc.Competition;
                    newsrc.Merge(target.Child);
                    // Only an emptied child event is deleted; the multi source event itself stays
                    // in the competition.
                    if (newsrc.SingleEntries.Count == 0 && newsrc.MultiEntries.Count == 0)
                    {
                        newsrc.DeleteNavigations();
                        this.App.CurrentCompetition.Events.Remove(newsrc);
                        GlobalListener.Instance.NotifyNetwork("delete", newsrc, removedEvent, null, NetworkChangeHandleType.Delete);
                    }
                    // UpdateNavigation runs for every merged pair, whether or not the child was
                    // deleted.
                    target.UpdateNavigation();
                }
            }

            App.Notify(NotificationLevel.Warning, "norririo.resources:ui:merge_info_multi_success".Translate());
        }

        private void btn_MergeClick(object sender, RoutedEventArgs e)
        {
            //Check Data
            if (PreCheckMerge() == false) return;

            // Both merge methods warn and return early when blocked, and the save, refresh and
            // round regeneration below still run afterwards.
            if (SelectedTargetEvent.Type == EventType.Multi)
                MergeMultiEvents();
            else
                MergeSingleEvents();

            //persist changes and refresh 
            App.DataBase.SaveChanges(true);
            // Rebuilding the list drops merged-away events and resets every tick for the same
            // target.
            RefreshSourceEventList();

            //Recreate RoundsPool
            App.CurrentCompetition.GenerateSingleRounds();

        }
    }
}
