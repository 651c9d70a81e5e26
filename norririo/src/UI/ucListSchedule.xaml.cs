/*
 * Shows the competition's schedule items in a DataGrid through the DefaultView of the schedule
 * provider that the application object supplies, and narrows that view with one predicate
 * combining day, class or category, squad, discipline and state or entry options. Each
 * filter-related dependency property, a change of the host's CurrentDay and item changes to State
 * or EntriesCount reassign that same predicate so the view re-evaluates it. Two columns get custom
 * comparers on sorting. Menu and double-click handlers take the clicked round item to the
 * start-list, execution or endurance views, open settings and qualification dialogs, change state
 * or protest and send round data to the network.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Competition_Setup.KiLa;
using norririo.UI.EnduranceExecution;
using norririo.UI.Entries;
using norririo.UI.Printing;

namespace norririo.UI
{
    /// <summary>
    /// Interaction logic for ucListSchedule.xaml
    /// </summary>
    public partial class ucListSchedule : ucNorririoBase
    {
        /// <summary>
        /// Set from Application.Current in the constructor, so filtering and custom sorting done
        /// here act on that provider's SchedulerItems.DefaultView itself rather than on a private
        /// view.
        /// </summary>
        public IScheduleProviderHost ScheduleProviderHost { get; protected set; } 
        /// <summary>
        /// Handed to UiPrintHelper.OpenPrint by the print menu handler.
        /// </summary>
        public IPrintHost PrintHost { get; protected set; } 

        /// <summary>
        /// Defaults to true; when false, the state-setting, start-list, result and event-settings
        /// handlers return without acting.
        /// </summary>
        public static readonly DependencyProperty EditOptionsEnabledProperty = DependencyProperty.Register(nameof(EditOptionsEnabled), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(true));
        public bool EditOptionsEnabled { get { return (bool)GetValue(EditOptionsEnabledProperty); } set { SetValue(EditOptionsEnabledProperty, value); } }

        public static readonly DependencyProperty CertifitcatePrintEnabledProperty = DependencyProperty.Register(nameof(CertifitcatePrintEnabled), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(true));
        public bool CertifitcatePrintEnabled { get { return (bool)GetValue(CertifitcatePrintEnabledProperty); } set { SetValue(CertifitcatePrintEnabledProperty, value); } }

        public static readonly DependencyProperty ShowRegistrationOptionsProperty = DependencyProperty.Register(nameof(ShowRegistrationOptions), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(false));
        public bool ShowRegistrationOptions { get { return (bool)GetValue(ShowRegistrationOptionsProperty); } set { SetValue(ShowRegistrationOptionsProperty, value); } }

        public static readonly DependencyProperty QualificationOptionsEnabledProperty = DependencyProperty.Register(nameof(QualificationOptionsEnabled), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(false));
        public bool QualificationOptionsEnabled { get { return (bool)GetValue(QualificationOptionsEnabledProperty); } set { SetValue(QualificationOptionsEnabledProperty, value); } }

        /// <summary>
        /// No default is given for this and the two following Hide options, so they start false;
        /// each change reapplies the filter through OnViewOptionChanged.
        /// </summary>
        public static readonly DependencyProperty HideWithoutEntriesProperty = DependencyProperty.Register(nameof(HideWithoutEntries), typeof(bool),
        typeof(ucListSchedule), new FrameworkPropertyMetadata(
            OnViewOptionChanged));
        public bool HideWithoutEntries { get { return (bool)GetValue(HideWithoutEntriesProperty); } set { SetValue(HideWithoutEntriesProperty, value); } }

        public static readonly DependencyProperty HideCertificateProperty = DependencyProperty.Register(nameof(HideCertificate), typeof(bool),
        typeof(ucListSchedule), new FrameworkPropertyMetadata(
            OnViewOptionChanged));
        public bool HideCertificate { get { return (bool)GetValue(HideCertificateProperty); } set { SetValue(HideCertificateProperty, value); } }

        public static readonly DependencyProperty HideResultsOfficialProperty = DependencyProperty.Register(nameof(HideResultsOfficial), typeof(bool),
        typeof(ucListSchedule), new FrameworkPropertyMetadata(
            OnViewOptionChanged));
        public bool HideResultsOfficial { get { return (bool)GetValue(HideResultsOfficialProperty); } set { SetValue(HideResultsOfficialProperty, value); } }

        public static readonly DependencyProperty AllowDateChangeProperty = DependencyProperty.Register(nameof(AllowDateChange), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(
            false));
        public bool AllowDateChange { get { return (bool)GetValue(AllowDateChangeProperty); } set { SetValue(AllowDateChangeProperty, value); } }

        public static readonly DependencyProperty ShowOfficialTimeProperty = DependencyProperty.Register(nameof(ShowOfficialTime), typeof(bool),
        typeof(ucListSchedule), new PropertyMetadata(
            false));
        public bool ShowOfficialTime { get { return (bool)GetValue(ShowOfficialTimeProperty); } set { SetValue(ShowOfficialTimeProperty, value); } }


        /// <summary>
        /// Setting Filter on a collection view makes it refresh, even when the same method is
        /// assigned again, which is how the view learns that a control property read by Filter has
        /// changed.
        /// </summary>
        private static void OnViewOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucListSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = ((ucListSchedule)d).Filter;
        }


        public ucListSchedule()
        {
            // Both as-casts give null if the application object lacks the interface;
            // ScheduleProviderHost is dereferenced a few lines below, so the constructor throws in
            // that case.
            ScheduleProviderHost = Application.Current as IScheduleProviderHost;
            PrintHost = Application.Current as IPrintHost;

            // Must run before dgSchedule is used below, because the XAML creates the grid.
            InitializeComponent();

            ScheduleProviderHost.ScheduleProvider.SchedulerItems.setupproptrack();
            // Item property changes reach SchedulerItems_PropertyOfCollectionChanged, which
            // reapplies the filter when State or EntriesCount change.
            ScheduleProviderHost.ScheduleProvider.SchedulerItems.PropertyOfCollectionChanged += SchedulerItems_PropertyOfCollectionChanged;

            ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = Filter;
            // Live filtering is requested, yet the handlers still reassign Filter explicitly for
            // the properties the predicate depends on.
            ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.IsLiveFiltering = true;
            // Intercepted so the classes and status columns can use their own comparers.
            this.dgSchedule.Sorting += DgSchedule_Sorting;
            ((INotifyPropertyChanged)ScheduleProviderHost).PropertyChanged += ScheduleProviderHost_PropertyChanged;

            this.ScheduleProviderHost.ScheduleProvider.RefreshSchedulerItems += ScheduleProvider_RefreshSchedulerItems;
        }

        void ScheduleProvider_RefreshSchedulerItems()
        {
        }

        /// <summary>
        /// Returns early unless the control is both loaded and visible, so a hidden instance does
        /// not re-filter the view on every item change.
        /// </summary>
        private void SchedulerItems_PropertyOfCollectionChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!IsLoaded)
            {
                return;
            }
            if (!IsVisible)
            {
                return;
            }
            // These two properties are the ones tested by the HideCertificate, HideResultsOfficial
            // and HideWithoutEntries options; other item properties the filter reads, such as Date
            // or Squad, do not trigger a refresh here.
            if (e.PropertyName == nameof(ScheduleItem.State) || e.PropertyName == nameof(ScheduleItem.EntriesCount))
            {
                // Unfortunetly, we don't really know, if it was the change of a round in this view. Whatever, we need to refresh the filter property, since
                // these filter is set by changes in the state property.
                GlobalListener.Instance.NotifyGlobalLog(this, "Will do, because in view!", GlobalLogLevel.Error);
                ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = Filter;
            }
        }

        /// <summary>
        /// The filter compares each item's date with CurrentDay, so switching the day must re-run
        /// it.
        /// </summary>
        void ScheduleProviderHost_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ScheduleProviderHost.CurrentDay))
            {
                ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = Filter;
            }
        }

        private void DgSchedule_Sorting(object sender, DataGridSortingEventArgs e)
        {
            var column = e.Column;
            // Header must be non-null; its text is compared with localized resource values, so
            // matching follows the current UI language.
            var header = column.Header.ToString();
            // Flips the column's present direction: Ascending becomes Descending, while Descending
            // or an unsorted column (null) becomes Ascending.
            var dir = column.SortDirection == ListSortDirection.Ascending
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;

            // Setting e.Handled stops the grid's own sort, so the direction is set by hand to keep
            // the header arrow in step with the comparer assigned to CustomSort.
            if (header == "norririo.resources:ui:classes".GetLocalizedValue<string>(null))
            {
                e.Handled = true;
                column.SortDirection = dir;
                ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.CustomSort = new EventsEventClassesComparer(dir);
            }

            else if (header == "norririo.resources:ui:status".GetLocalizedValue<string>(null))
            {
                e.Handled = true;
                column.SortDirection = dir;
                ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.CustomSort = new RoundStateComparer(dir);
            }
            else
            {
                // Other columns clear CustomSort and leave the event unhandled, so the DataGrid
                // sorts them through its normal sort descriptions.
                ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.CustomSort = null;
            }
        }

        /// <summary>
        /// The tests below are combined with AND: any failing test returns false, and each filter
        /// left null or neutral skips its test. Every ScheduleItem is cast to RoundItem, so a
        /// ScheduleItem of another kind throws an InvalidCastException here.
        /// </summary>
        private bool Filter(object o)
        {
            ScheduleItem si = o as ScheduleItem;
            if (si == null) return false;

            // A CurrentDay whose value is DateTime.MinValue means no day is chosen and every day
            // passes; otherwise only the date parts are compared, so an item at any time on the
            // selected day matches.
            if (ScheduleProviderHost.CurrentDay > DateTime.MinValue.Date)
                if (((RoundItem)si).Date.Date != ScheduleProviderHost.CurrentDay.Date)
                    return false;


            if (CatClassFilter != null)
            {
                // In class mode the round only has to contain the chosen class among its classes,
                // so class U14M matches a round with {U14M, U14W}, unlike the exact set match used
                // for categories.
                if (CatClassFilter.isClass)
                {
                    if (((RoundItem)si).Round == null || ((RoundItem)si).Round.Classes == null) return false;

                    if (!(((RoundItem)si).Round.Classes.Contains(CatClassFilter.cls))) return false;
                }
                else if (CatClassFilter.isCategory)
                {
                    // A category matches only when its class set equals the round's class set
                    // exactly, compared by Short after sorting both. Example: category {U14M,
                    // U14W} matches a round with {U14W, U14M} but not one with {U14M} alone. As in
                    // the class branch above, a round item without Round or Round.Classes does not
                    // match.
                    if (((RoundItem)si).Round == null || ((RoundItem)si).Round.Classes == null) return false;

                    if (!CatClassFilter.cat.Classes.OrderBy(s => s.Short).SequenceEqual(((RoundItem)si).Round.Classes.OrderBy(t => t.Short))) return false;
                }
            }

            // A SquadItem with IsAll set passes every item; otherwise the item's Squad must equal
            // SquadFilter.Squad.
            if (SquadFilter != null)
            {
                if (!SquadFilter.IsAll)
                {
                    if (((RoundItem)si).Squad != SquadFilter.Squad) return false;
                }
            }

            // The "all" entry is recognised by comparing with localized text that is looked up
            // again on each call, that is once per item on every refresh. Once a discipline is
            // chosen, items without Round or Event drop out and the rest need an exact string
            // match.
            if (DisciplineFilter != null && DisciplineFilter != "norririo.resources:ui:all".GetLocalizedValue<string>(null)) // !!! could be stressfull !!!
            {
                if (((RoundItem)si).Round == null || ((RoundItem)si).Round.Event == null) return false;
                if (((RoundItem)si).Round.Event.Discipline != DisciplineFilter) return false;
            }

            // Both state options test for equality only, so each hides just its own state and
            // every other state passes.
            if (HideCertificate)
            {
                if (((RoundItem)si).State == RoundState.CertificatePrinted) return false;
            }
            if (HideResultsOfficial)
            {
                if (((RoundItem)si).State == RoundState.ResultsOfficial) return false;
            }

            // An item with no entries is still kept when the first round of its event has real
            // competing single entries; for example, a final with EntriesCount 0 whose event's
            // first round has 8 such entries stays visible. It is hidden if that first round is
            // missing or has none.
            if (HideWithoutEntries)
            {
                if (((RoundItem)si).EntriesCount == 0)
                {
                    Round r = ((RoundItem)si).Round?.Event?.FirstRound;
                    if (r == null || r.RealCompetingSingleEntries.Count == 0) return false;
                }
            }

            return true;

        }


        private void butEventSettings_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Depth-first search that checks each child before descending into it, and returns the
        /// first element of the requested type or null when the subtree has none.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
     where childItem : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void UcListSchedule_OnLoaded(object sender, RoutedEventArgs e)
        {

            // The explicit cast throws if the host does not implement IDatabaseHost; the
            // null-conditional chain only covers a missing competition or a null ScheduledEvents,
            // in which case loading does not rebuild the items.
            if (((IDatabaseHost)ScheduleProviderHost)?.CurrentCompetition?.ScheduledEvents == null)
                return;

            ScheduleProviderHost.ScheduleProvider.SetSchedulerItems(false);
        }

        private async void mnuSetRoundState_OnClick(object sender, RoutedEventArgs e)
        {
            // When EditOptionsEnabled is false, this handler returns before reading the item's
            // state.
            if (!EditOptionsEnabled) return;

            ScheduleItem SI = ((FrameworkElement)sender).DataContext as ScheduleItem;
            if (SI == null) return;

            // The menu item's Tag carries the target RoundState; the state is changed locally
            // first, and network data for the item's timeslot and squad is sent only when the item
            // has a Round.
            SI.State = (RoundState)((MenuItem)sender).Tag;
            if (SI.Round != null)
                await NetworkApp.SendDataAsync(SI.Round.GetRoundDataForNetwork(null, SI.Timeslot, SI.Squad)).ConfigureAwait(false);
        }

        private void mnu_edit_startlist_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem SI = ((FrameworkElement)sender).DataContext as ScheduleItem;
                if (SI == null) return;

                // A ScheduleItem that is not a RoundItem arrives as null and EditStartlists
                // returns without acting.
                EditStartlists(SI as RoundItem);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Selects the round in the start-list view, then switches the display to it. The filter is
        /// reset and the event set first, then the round item is picked by round and squad, by
        /// round alone when the item has no squad, or else the first listed item. A round item
        /// without Round throws at r.Event, and the catch logs it.
        /// </summary>
        private void EditStartlists(RoundItem si)
        {
            if (App == null || !EditOptionsEnabled) return;

            try
            {
                if (si == null) return;

                Round r = si.Round;
                SquadStart sq = si.Squad;

                ucStartlist ucu = App.wdMain.ucStartlist;
                if (ucu != null)
                {
                    ucu.ucerss.cmbEvent.ResetFilter();
                    ucu.ucerss.Event = r.Event;             //sorgt auch für aktualisierung der filterung
                    RoundItem ri = null;
                    if (sq != null)
                        ri = ucu.ucerss.RoundItemsSource.FirstOrDefault(rs => rs.Round == r && rs.Squad == sq);
                    else
                        ri = ucu.ucerss.RoundItemsSource.FirstOrDefault(rs => rs.Round == r);
                    // With an empty list FirstOrDefault leaves ri null, and the view receives
                    // null.
                    if (ri == null) ri = ucu.ucerss.RoundItemsSource.FirstOrDefault();  //für leeres Round

                    ucu.ucerss.RoundItem = ri;
                }
                // Runs even when the start-list view instance is null, so the display still
                // switches.
                App.wdMain.ForceDisplaySwitch(typeof(ucStartlist));
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Endurance events go to the endurance execution view and match by round only, ignoring
        /// the squad; other event types follow the start-list pattern against the execution view,
        /// including the squad match.
        /// </summary>
        private void EditResults(RoundItem si)
        {
            if (App == null || !EditOptionsEnabled) return;

            try
            {
                if (si == null) return;

                Round r = si.Round;


                // A round item without Round throws here, and the catch logs it.
                if (EventTypeHelper.isEndurance(r.Event.Type))
                {
                    ucEnduranceExecution ucu2 = App.wdMain.ucEnduranceExecution;
                    if (ucu2 != null)
                    {
                        ucu2.ucerss.cmbEvent.ResetFilter();
                        ucu2.ucerss.Event = r.Event;
                        RoundItem ri2 = ucu2.ucerss.RoundItemsSource.FirstOrDefault(rs => rs.Round == r);
                        if (ri2 == null) ri2 = ucu2.ucerss.RoundItemsSource.FirstOrDefault();
                        ucu2.ucerss.RoundItem = ri2;
                    }
                    App.wdMain.ForceDisplaySwitch(typeof(ucEnduranceExecution));
                }

                else
                {
                    SquadStart sq = si.Squad;

                    UI.Execution.ucExecution ucu = App.wdMain.ucExecution;
                    if (ucu != null)
                    {
                        ucu.ucerss.cmbEvent.ResetFilter();
                        ucu.ucerss.Event = r.Event;
                        RoundItem ri = null;
                        if (sq != null)
                            ri = ucu.ucerss.RoundItemsSource.FirstOrDefault(rs => rs.Round == r && rs.Squad == sq);
                        else
                            ri = ucu.ucerss.RoundItemsSource.FirstOrDefault(rs => rs.Round == r);
                        if (ri == null) ri = ucu.ucerss.RoundItemsSource.FirstOrDefault();

                        ucu.ucerss.RoundItem = ri;
                    }
                    App.wdMain.ForceDisplaySwitch(typeof(UI.Execution.ucExecution));
                }
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// A ScheduleItem that is not a RoundItem arrives as null and EditResults returns.
        /// </summary>
        private void mnu_edit_results_click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;

                if (si == null) return;

                EditResults(si as RoundItem);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private async void mnu_Print_click(object sender, RoutedEventArgs e)
        {
            FrameworkElement ss = (FrameworkElement)sender;
            // Only RoundItem contexts are printed; any other context returns.
            RoundItem SI = ss.DataContext as RoundItem;
            if (SI == null) return;

            // F517... GAAANZ WICHTIG!!! das tag MUSS ZWINGEND vor der Round ausgewertet werden, sonst ist das tag durch den Refresh des Datenkontextes verlorengerangen!
            PrintSelection param = (PrintSelection)ss.Tag;
            // The sender's Tag must hold a PrintSelection, otherwise the cast above throws, and
            // this handler has no catch of its own.
            UiPrintHelper.OpenPrint(PrintHost, SI, param);
        }


        /// <summary>
        /// Opens one of three modal settings dialogs chosen by event type, then saves the database,
        /// sends the event with its intermediate times and its rounds' network data, and rebuilds
        /// the schedule items. These steps follow once the dialog closes, since its result is not
        /// checked.
        /// </summary>
        private void mnu_edit_event_settings_click(object sender, RoutedEventArgs e)
        {
            if (!EditOptionsEnabled) return;

            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;  //ltzter Klick
                if (si == null) return;
                // Round is captured before the null test, which only decides whether to go on.
                Round selRound = ((RoundItem)si).Round;
                if (((RoundItem)si).Round == null) return;

                Event es = selRound.Event;
                if (es == null) return;

                // Endurance is checked first, so an endurance event always gets the endurance
                // dialog, whatever its IsKiLaSingleEvent value.
                if (EventTypeHelper.isEndurance(es.Type))
                {
                    wdEnduranceEventSettings se2 = new wdEnduranceEventSettings(es) { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                    se2.ShowDialog();
                }
                else
                {
                    if (es.IsKiLaSingleEvent)
                    {
                        wdKiLaSingleEventSettings se2 = new wdKiLaSingleEventSettings(es) { Owner = App.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                        se2.ShowDialog();
                    }
                    else
                    {
                        wdEventSettings se = new wdEventSettings(es) { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };

                        se.ShowDialog();
                    }
                }

                DatabaseHost.DataBase.SaveChanges(true, false);       //bekommen wir von refclass nicht mit

                ////um beim WithdrawWindNonvalid zu feuern, WICHTIG... deshalb doch nicht auskommentiert - ucListSchedule Refresh und ucFunction
                ObservableList<EntityBase> eb = new ObservableList<EntityBase> { es };
                eb.Add(es.IntermediateTimes);
                // Each round's data is built without timeslot or squad, and AddIfNotExists keeps
                // repeated entries out of the list.
                foreach (Round rr in es.Rounds)
                    eb.AddIfNotExists(rr.GetRoundDataForNetwork(null, null, null));
                GlobalListener.Instance.NotifyNetwork("this", eb);
                // Rebuilds the schedule items so changes made in the dialog appear in the list.
                ScheduleProviderHost.ScheduleProvider.SetSchedulerItems(true);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }


        private void DgSchedule_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //Edit startlist: wenn vor Status 4, Edit results, wenn bis 5, siehe menuItem (wird trotzdem durchlaufen, egal woher das mouse doubleclick kommt)

            // Header ausschliessen, wird auch als frameworkelement erkannt.
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            // Elements whose type name is TextBoxView are skipped, and sources whose DataContext
            // is not a RoundItem, such as headers, do nothing.
            if (fe != null && fe.GetType().Name != "TextBoxView")
            {
                RoundItem SI = fe.DataContext as RoundItem;
                if (SI != null)
                {
                    // Depends on the order of the RoundState values: every state up to
                    // StartlistOfficial opens the start list, later states open results.
                    if (SI.State <= RoundState.StartlistOfficial)
                    {
                        EditStartlists(SI);
                    }
                    else
                    {
                        EditResults(SI);
                    }
                }
            }
        }

        //über cancel kann dann das entwurf verlassen werden
        private void DgSchedule_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Execute the commit command.
            ((DataGrid)sender).CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// Defaults to null; null or the localized "all" text turns the discipline test off, and
        /// each change reapplies the filter.
        /// </summary>
        public static readonly DependencyProperty DisciplineFilterProperty = DependencyProperty.Register(nameof(DisciplineFilter), typeof(string),
            typeof(ucListSchedule), new FrameworkPropertyMetadata(
            null, DisciplineFilterChanged));

        private static void DisciplineFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucListSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = ((ucListSchedule)d).Filter;
        }

        public string DisciplineFilter
        {
            get { return (string)GetValue(DisciplineFilterProperty); }
            set { SetValue(DisciplineFilterProperty, value); }
        }

        /// <summary>
        /// Defaults to null; the filter tests classes when isClass is set, tests categories when
        /// isCategory is set, and skips this test when neither flag is set.
        /// </summary>
        public static readonly DependencyProperty CatClassFilterProperty = DependencyProperty.Register(nameof(CatClassFilter), typeof(CategoryClass),
            typeof(ucListSchedule), new FrameworkPropertyMetadata(
            null, CatClassFilterChanged));

        private static void CatClassFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucListSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = ((ucListSchedule)d).Filter;
        }

        public CategoryClass CatClassFilter
        {
            get { return (CategoryClass)GetValue(CatClassFilterProperty); }
            set { SetValue(CatClassFilterProperty, value); }
        }

        /// <summary>
        /// Defaults to null, which turns the squad test off; each change reapplies the filter.
        /// </summary>
        public static readonly DependencyProperty SquadFilterProperty = DependencyProperty.Register(nameof(SquadFilter), typeof(SquadItem),
            typeof(ucListSchedule), new FrameworkPropertyMetadata(
            null, SquadFilterChanged));

        private static void SquadFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ucListSchedule)d).ScheduleProviderHost.ScheduleProvider.SchedulerItems.DefaultView.Filter = ((ucListSchedule)d).Filter;
        }

        public SquadItem SquadFilter
        {
            get { return (SquadItem)GetValue(SquadFilterProperty); }
            set { SetValue(SquadFilterProperty, value); }
        }

        private async void mnuSetQualificationForNextRound_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem SI = ((FrameworkElement)sender).DataContext as ScheduleItem;  //ltzter Klick

                if (SI == null) return;

                // Edits qualification on the clicked round itself.
                await EditQualification(((RoundItem)SI).Round);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        private async void mnuSetQualificationFromPreviousRound_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem SI = ((FrameworkElement)sender).DataContext as ScheduleItem;  //ltzter Klick

                if (SI == null) return;

                // Edits qualification on the round before the clicked one; if the item has no
                // Round or no PreviousRound, EditQualification receives null and returns.
                await EditQualification(((RoundItem)SI).Round?.PreviousRound);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// The modal dialog blocks until closed; the round's data is then sent without timeslot or
        /// squad, whatever was done in the dialog.
        /// </summary>
        protected async System.Threading.Tasks.Task EditQualification(Round r)
        {
            if (r == null) return;

            new wdQualificationOverview(r)
            { Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();

            await NetworkApp.SendDataAsync(r.GetRoundDataForNetwork(null, null, null)).ConfigureAwait(false);
        }

        private async void mnu_RoundProtestToggle_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduleItem si = ((FrameworkElement)sender).DataContext as ScheduleItem;  //ltzter Klick

                if (si == null) return;

                ((RoundItem)si).Round.Protest = !((RoundItem)si).Round.Protest;

                // The toggled Protest value is sent as round data with no timeslot or squad.
                await NetworkApp.SendDataAsync(((RoundItem)si).Round.GetRoundDataForNetwork(null, null, null)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
            }
        }
        
    }
}
