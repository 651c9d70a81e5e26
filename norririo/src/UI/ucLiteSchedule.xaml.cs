/*
 * A WPF control that shows the competition schedule as a sorted, filterable view over the schedule
 * provider's shared round list. The constructor wraps the provider's SchedulerItems in a
 * ListCollectionView sorted by start time, and refreshes that view whenever the provider raises
 * RefreshSchedulerItems. Picking a day sets DateFilter, and its change callback reinstalls the
 * date filter and the start-time sort once the control is loaded. Double-clicks and context menu
 * items send a round to the startlist, execution or endurance execution screens, change its state
 * or protest flag and push it over the network, or open printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.EnduranceExecution;
using norririo.UI.Execution;
using norririo.UI.Printing;
using WPFLocalizeExtension.Extensions;
using EventType = Dradetra.Athletics.Enums.EventType;
using EventsEventClassesComparer = norririo.competition.Helper.EventsEventClassesComparer;

// ReSharper disable UselessBinaryOperation
// ReSharper disable InconsistentNaming

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucLiteSchedule.xaml
    /// </summary>
    public partial class ucLiteSchedule : ucNorririoBase
    {
        #region Fields

        #endregion Fields

        #region Constructors

        public ucLiteSchedule()
        {
            // The application object must implement IScheduleProviderHost, because the view setup
            // below dereferences ScheduleProviderHost without a null check.
            ScheduleProviderHost = Application.Current as IScheduleProviderHost;
            PrintHost            = Application.Current as IPrintHost;

            

            this.InitializeComponent();
            // This is subscribed after InitializeComponent, because dgSchedule only exists once
            // the XAML has been loaded.
            dgSchedule.Sorting += dgSchedule_Sorting;

            // The view wraps the provider's own collection rather than a copy, so rounds the
            // provider adds or removes appear here.
            LiteScheduleView = new ListCollectionView(ScheduleProviderHost.ScheduleProvider.SchedulerItems);
            LiteScheduleView.SortDescriptions.Clear();
            LiteScheduleView.SortDescriptions.Add(new SortDescription(nameof(RoundItem.StartTime), ListSortDirection.Ascending));
            // Live shaping lets the view refilter and reorder items as their values change,
            // without a full Refresh for each edit.
            LiteScheduleView.IsLiveFiltering = true;
            LiteScheduleView.IsLiveSorting   = true;

            // The provider signals bulk changes through this event, and the handler answers with a
            // full view refresh.
            ScheduleProviderHost.ScheduleProvider.RefreshSchedulerItems += App_RefreshSchedulerItems;
        }

        #endregion Constructors

        #region Properties

        public IScheduleProviderHost ScheduleProviderHost { get; protected set; }
        public IPrintHost            PrintHost            { get; protected set; }

        #endregion Properties

        #region Methods

        private void App_RefreshSchedulerItems()
        {
            // Refresh runs the current Filter again and reapplies the sort to the whole
            // collection.
            LiteScheduleView?.Refresh();
        }

        private void dgSchedule_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var column = e.Column;
            // Only the column whose header matches the localized classes text gets custom
            // handling, and every other column falls through to the DataGrid's default sort.
            if (column.Header != (object) LocExtension.GetLocalizedValue<string>("norririo.resources:ui:classes", null, null)) return;

            // Marking the event handled suppresses the grid's built-in sort, which would otherwise
            // overwrite the custom comparer.
            e.Handled                 = true;
            // A column with no direction yet (null) or Descending becomes Ascending, and Ascending
            // becomes Descending, so repeated clicks alternate.
            var newDirection          = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            column.SortDirection      = newDirection;
            var dataView              = (ListCollectionView) CollectionViewSource.GetDefaultView(dgSchedule.ItemsSource);
            // Assigning CustomSort on a ListCollectionView clears its SortDescriptions, so the
            // start-time order is replaced by the event-classes comparer.
            dataView.CustomSort       = new EventsEventClassesComparer(newDirection);
        }

        public event ShouldCloseEventHandler ShouldClose;

        protected virtual void OnShouldClose(EventArgs e)
        {
            ShouldClose?.Invoke(this, e);
        }

        #endregion Methods
        #region Dependency Properties

        

        /// <summary>
        /// LiteScheduleView is a dependency property, so XAML bindings pick up a replaced view.
        /// </summary>
        public static readonly DependencyProperty LiteScheduleViewProperty =
            DependencyProperty.Register("LiteScheduleView", typeof(ListCollectionView), typeof(ucLiteSchedule), new PropertyMetadata(null));

        

        private void CmbDays_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection leaves the previous DateFilter in place, and the unbox below
            // requires the combo items to be DateTime values.
            if (cmbDays.SelectedItem != null)
            {
                DateFilter = (DateTime) cmbDays.SelectedItem;
            }
        }

        private void DgSchedule_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element clicked, and its inherited DataContext
            // identifies the row's item.
            var element = e.OriginalSource as FrameworkElement;
            if (element != null)
            {
                RoundItem rd = element.DataContext as RoundItem;
                if(rd!=null)
                    if (rd.State <= RoundState.StartlistOfficial)
                    {
                        EditStartlists(rd);
                    }
                    else
                    {
                        EditResults(rd);
                    }
            }
        }

        private async void mnuSetRoundState_OnClick(object sender, RoutedEventArgs e)
        {
            if (!(((FrameworkElement) sender).DataContext is RoundItem roundItem)) return;
            // The menu item's Tag carries the target state, and it is applied locally before any
            // network send.
            var newState = (Dradetra.Athletics.Enums.RoundState) (((MenuItem) sender).Tag);
            roundItem.State = newState;
            if (roundItem.Round != null)
            {
                // The timeslot and squad are passed so the network data describes this schedule
                // entry's part of the round.
                await NetworkApp.SendDataAsync(roundItem.Round.GetRoundDataForNetwork(null, roundItem.Timeslot, roundItem.Squad)).ConfigureAwait(false);
            }
        }

        private void mnu_edit_startlist_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(((FrameworkElement) sender).DataContext is ScheduleItem si)) return;

                // A ScheduleItem that is not a RoundItem becomes null here, and EditStartlists
                // returns without action.
                EditStartlists(si as RoundItem);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Prepares the startlist screen's round selector and then switches the main window to it,
        /// and any exception is logged rather than rethrown.
        /// </summary>
        private void EditStartlists(RoundItem si)
        {
            if (App == null) return;

            try
            {
                if (si == null) return;
                var rs = si.Round;
                SquadStart ss = si.Squad;
                var        ucStart            = App.wdMain.ucStartlist;
                if (ucStart != null)
                {
                    ucStart.ucerss.cmbEvent.ResetFilter();
                    ucStart.ucerss.Event = rs.Event;
                    // With a squad, both round and squad must match, and without one the first
                    // item for the round is taken.
                    var roundItem = ss != null ? ucStart.ucerss.RoundItemsSource.FirstOrDefault(rsi => rsi.Round == rs && rsi.Squad == ss) : ucStart.ucerss.RoundItemsSource.FirstOrDefault(rsi => rsi.Round == rs);
                    // The first item is the fallback, and it is still null when the items source
                    // is empty.
                    if (roundItem == null) roundItem = ucStart.ucerss.RoundItemsSource.FirstOrDefault();
                    ucStart.ucerss.RoundItem             = roundItem;
                }

                // The display switch happens even when the startlist control is null, so the user
                // still lands on that screen.
                App.wdMain.ForceDisplaySwitch(typeof(ucStartlist));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private void EditResults(RoundItem si)
        {
            if (App == null) return;

            try
            {
                if (si == null) return;
                    // A RoundItem without a Round throws on rs.Event, and the catch below logs it.
                    var rs = si.Round;

                    SquadStart ss;
                    // Endurance events open their own execution screen and return early, and they
                    // match on round alone without the squad.
                    if (EventTypeHelper.isEndurance(rs.Event.Type))
                    {
                        var ucEnd = App.wdMain.ucEnduranceExecution;
                        if (ucEnd != null)
                        {
                            ucEnd.ucerss.cmbEvent.ResetFilter();
                            ucEnd.ucerss.Event = rs.Event;
                            var roundItem = ucEnd.ucerss.RoundItemsSource.FirstOrDefault(rsi => rsi.Round == rs);
                            if (roundItem == null) roundItem             = ucEnd.ucerss.RoundItemsSource.FirstOrDefault();
                            ucEnd.ucerss.RoundItem = roundItem;
                        }

                        App.wdMain.ForceDisplaySwitch(typeof(ucEnduranceExecution));
                        return;
                    }

                    ss = si.Squad;
                    var  ucexec = App.wdMain.ucExecution;
                    if (ucexec != null)
                    {
                        ucexec.ucerss.cmbEvent.ResetFilter();
                        ucexec.ucerss.Event = rs.Event;
                        // Squad matching works as in EditStartlists, and it falls back to the
                        // first round item when nothing matches.
                        var roundItem = ss != null ? ucexec.ucerss.RoundItemsSource.FirstOrDefault(rsi => rsi.Round == rs && rsi.Squad == ss) : ucexec.ucerss.RoundItemsSource.FirstOrDefault(rsi => rsi.Round == rs);
                        if (roundItem == null) roundItem           = ucexec.ucerss.RoundItemsSource.FirstOrDefault();
                        ucexec.ucerss.RoundItem = roundItem;
                    }

                    App.wdMain.ForceDisplaySwitch(typeof(ucExecution));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private void mnu_edit_results_click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(((FrameworkElement) sender).DataContext is RoundItem si)) return;

                EditResults(si);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private async void mnu_Print_click(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement) sender;
            if (!(element.DataContext is RoundItem si)) return;
            // The menu item's Tag must hold a PrintSelection, because the cast throws on any other
            // value.
            var p = (PrintSelection) element.Tag;
            UiPrintHelper.OpenPrint(PrintHost, si, p);
        }

        public ListCollectionView LiteScheduleView
        {
            get => (ListCollectionView)GetValue(LiteScheduleViewProperty);
            set => SetValue(LiteScheduleViewProperty, value);
        }

        public void SetItemsSource()
        {
            // Before Loaded, a DateFilter change installs neither the filter nor the sort.
            if (!IsLoaded) return;

            // Assigning Filter makes the view re-evaluate every item against FilterDates.
            LiteScheduleView.Filter = FilterDates;

            // Resetting to the start-time sort also replaces a custom classes sort chosen from the
            // column header.
            LiteScheduleView.SortDescriptions.Clear();
            LiteScheduleView.SortDescriptions.Add(new SortDescription(nameof(RoundItem.StartTime), ListSortDirection.Ascending));
        }

        private bool FilterDates(object obj)
        {
            // With no day selected every item passes, and items that are not RoundItems pass as
            // well.
            if(!DateFilter.HasValue) return true;
            if (obj is RoundItem i)
            {
                // Only the calendar dates are compared, so a 10:00 filter keeps a round dated
                // 18:30 on the same day and drops one dated just after midnight the next day.
                if (DateFilter.Value.Date!=i.Date.Date)
                    return false;
            }

            return true;
        }

        private static void DateFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cont = (ucLiteSchedule) d;
            // Each DateFilter change, including a reset to null, reapplies the filter and the
            // sort.
            cont.SetItemsSource();
        }
        public static readonly DependencyProperty DateFilterProperty =
            DependencyProperty.Register("DateFilter", typeof(DateTime?), typeof(ucLiteSchedule), new FrameworkPropertyMetadata((DateTime?)null, DateFilterChanged));

        public DateTime? DateFilter
        {
            get { return (DateTime?)GetValue(DateFilterProperty); }
            set { SetValue(DateFilterProperty, value); }
        }


        private static void DateTimesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var cont = (ucLiteSchedule) d;
            // Only assigning a different list fires this callback, and adding to or removing from
            // the same list instance does not.
            cont.SetItemsSource();

        }
        public static readonly DependencyProperty DateTimesProperty =
            DependencyProperty.Register("DateTimes", typeof(List<DateTime>), typeof(ucLiteSchedule), new FrameworkPropertyMetadata((List<DateTime>)null, DateTimesChanged));

        public List<DateTime> DateTimes
        {
            get { return (List<DateTime>)GetValue(DateTimesProperty); }
            set { SetValue(DateTimesProperty, value); }
        }

        #endregion Dependency Properties

        private async void mnu_RoundProtestToggle_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!(((FrameworkElement) sender).DataContext is ScheduleItem si)) return;
                // The flag is flipped in place, so repeated clicks alternate between protest and
                // no protest.
                si.Round.Protest = !si.Round.Protest;
                // Null timeslot and squad send the round's data without narrowing it to one
                // schedule entry, and any failure is caught and logged.
                await NetworkApp.SendDataAsync(si.Round.GetRoundDataForNetwork(null, null, null)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }
    }
}
