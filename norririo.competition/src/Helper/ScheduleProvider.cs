/*
 * Keeps a live-sorted list of schedule items in step with the current competition. It creates one
 * RoundItem per round squad, per timeslot, or per bare round of every scheduled event. It listens
 * for the host's competition change and the competition's RoundDates change, and both rebuild
 * through SetSchedulerItems. That rebuild compares the new items with the existing list and
 * changes only what differs. It then queues a view refresh and RefreshSchedulerItems on the
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using norririo.competition.Events;
using norririo.resources;
using BRARETEC;

namespace norririo.competition.Helper
{
    public class ScheduleProvider : SimpleBindableBase
    {
        private ObservableList<ScheduleItem> _schedulerItems;
        public IDatabaseHost DBHost
        {
            get;
            set;
        }

        /// <summary>
        /// Raised on the UI dispatcher after the view refresh, and only when items changed or a
        /// refresh was forced.
        /// </summary>
        public event Action RefreshSchedulerItems;

        #region Constructor
        public ScheduleProvider()
        {
            SchedulerItems = new ObservableList<ScheduleItem>();
            // Live sorting by StartTime lets the view reorder items whose start time changes
            // without re-adding them.
            SchedulerItems.DefaultView.IsLiveSorting = true;
            SchedulerItems.DefaultView.IsLiveFiltering = true;

            SchedulerItems.DefaultView.SortDescriptions.Clear();
            SchedulerItems.DefaultView.SortDescriptions.Add(new SortDescription(nameof(ScheduleItem.StartTime), ListSortDirection.Ascending));

            // Null when the application is not an IDatabaseHost. Then no subscription is made and
            // SetSchedulerItems returns at once.
            DBHost = Application.Current as IDatabaseHost;

            if (DBHost != null)
            {
                DBHost.CurrentCompetitionChanged += DBHost_CurrentCompetitionChanged;
            }
        }

        private void DBHost_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            // Moves the RoundDates listener from the old competition to the new one, so the old
            // one no longer triggers rebuilds.
            if (e.OldValue != null)
                e.OldValue.PropertyChanged -= CurrentCompetition_PropertyChanged;
            if (e.NewValue != null)
                e.NewValue.PropertyChanged += CurrentCompetition_PropertyChanged;

            // Not forced: the view is refreshed only if the comparison adds or removes items.
            SetSchedulerItems(false);
        }

        private void CurrentCompetition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A RoundDates change forces a refresh even when the set of items stays the same.
            if (e.PropertyName == nameof(Competition.RoundDates))
                SetSchedulerItems(true);
        }
        #endregion


        #region public properties
        /// <summary>
        /// The ItemsSource for the WebScheduleView
        /// </summary>
        public ObservableList<ScheduleItem> SchedulerItems
        {
            get => _schedulerItems;
            set
            {
                _schedulerItems = value;
                Notify(nameof(SchedulerItems));
            }
        }

        #endregion

        public void SetSchedulerItems(bool forceRefresh)
        {
            // Returns without touching the list when there is no host, competition or scheduled
            // events, so the old items remain.
            if (DBHost?.CurrentCompetition?.ScheduledEvents == null)
                return;

            List<ScheduleItem> rds = new List<ScheduleItem>();

            try
            {
                foreach (var e in DBHost.CurrentCompetition.ScheduledEvents)
                {
                    // Each round yields items from one source only: its squads if any, otherwise
                    // its timeslots, otherwise the round itself. Example: a round with two squads
                    // and three timeslots gives two items.
                    e.Rounds.ToList().ForEach(r =>
                    {
                        if (r.RoundSquads.Count > 0)
                        {
                            r.RoundSquads.ToList().ForEach(s =>
                            {
                                // Squad items take their durations from the squad, while timeslot
                                // items take them from the round.
                                rds.Add(new RoundItem()
                                {
                                    Round = s.Round,
                                    Squad = s.SquadStart,
                                    CalculatedDuration = s.CalculatedDuration,
                                    EstimatedDuration = s.EstimatedDuration
                                });
                            });
                        }
                        else if (r.Timeslots.Count > 0)
                        {
                            r.Timeslots.ToList().ForEach(ts =>
                            {
                                rds.Add(new RoundItem()
                                {
                                    Round = ts.Round,
                                    Timeslot = ts,
                                    CalculatedDuration = r.CalculatedDuration,
                                    EstimatedDuration = r.EstimatedDuration
                                });
                            });
                        }
                        else
                        {
                            rds.Add(new RoundItem()
                            {
                                Round = r,
                                CalculatedDuration = r.CalculatedDuration,
                                EstimatedDuration = r.EstimatedDuration
                            });
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // An exception is only logged. The comparison below then runs on whatever items
                // were collected before it.
                GlobalListener.Instance.NotifyGlobalLog(this, "ScheduleProvider build ScheduledEvents Source:" + Environment.NewLine + ex?.ToString());
            }

            bool listChanged = false;

            try
            {
                // DeferRefresh holds back view updates until the using block ends, so many adds
                // and removes cause no per-item refresh.
                using (SchedulerItems.DefaultView.DeferRefresh())
                {
                    foreach (var scheduleItem in rds)
                    {
                        // Items are matched by the Round, Squad and Timeslot they refer to. A
                        // matching existing item is kept instead of the new one.
                        if (!SchedulerItems.Any(s => s.Round == scheduleItem.Round &&
                             s.Squad == scheduleItem.Squad &&
                             s.Timeslot == scheduleItem.Timeslot))
                        {
                            SchedulerItems.AddWithoutNotification(scheduleItem);
                            listChanged = true;
                        }
                    }
                    // ToList takes a snapshot, so items can be removed while looping.
                    foreach (var item in SchedulerItems.ToList())
                    {
                        if (!rds.Any(s => s.Round == item.Round &&
                        s.Squad == item.Squad &&
                        s.Timeslot == item.Timeslot))
                        {
                            SchedulerItems.RemoveWithoutNotification(item);
                            listChanged = true;
                        }
                    }
                }
            }
            catch (Exception ex) {
                GlobalListener.Instance.NotifyGlobalLog(this, "ScheduleProvider Items List Update:" + Environment.NewLine + ex?.ToString());
            }

            SchedulerItems.Count = 0;

            try
            {

                if (listChanged || forceRefresh)
                {
                    // Refresh and the event are queued at Background priority on the UI
                    // dispatcher. This method returns before they run.
                    Application.Current.Dispatcher.BeginInvoke(() =>
                    {
                        SchedulerItems.DefaultView.Refresh();
                        RefreshSchedulerItems?.Invoke();
                    }, DispatcherPriority.Background);
                }
            }
            catch(Exception ex) {
                GlobalListener.Instance.NotifyGlobalLog(this, "ScheduleProvider Refresh:" + Environment.NewLine + ex?.ToString());
            }
        }
    }
}
