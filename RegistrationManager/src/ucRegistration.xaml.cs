/*
 * A WPF user control that confirms, late-confirms or cancels the start of a competitor's selected
 * entry, and records receipts, cards, entry values and relay members for it. Changing
 * SelectedEntry runs OnSelectedEntryChanged, which subscribes to the entry and to a RoundItem
 * built from the entry's round and squad, then derives status flags (StartConfirmed, OnStartlist,
 * time windows) and from them the CanConfirm, CanConfirmLate, CanCancel and CanNewReceipt gates.
 * The status flags must be computed before the gates, because the gates only read those flags. A
 * one-second timer re-runs the time-window and gate calculations, so buttons switch as the clock
 * passes the registration deadline. Each action builds an EntryLogItem, changes the entry, raises
 * EntryEdited, then sends the changed entities through the App and saves the database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using norririo;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI;
using norririo.UI.Entries;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using Timer = System.Windows.Forms.Timer;

namespace RegistrationManager
{
    /// <summary>
    /// Interaction logic for ucRegistration.xaml
    /// </summary>
    public partial class ucRegistration : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Raised only by SetEntry when auto-confirmation was requested: true after the start was
        /// confirmed, false when CanConfirm, another DNS entry or a red card blocked it.
        /// </summary>
        public event Action<bool> AutoConfirmTried;

        public static readonly DependencyProperty SelectedCompetitorProperty = DependencyProperty.Register(
            nameof(SelectedCompetitor), typeof(Competitor), typeof(ucRegistration), new PropertyMetadata(default(Competitor)));

        /// <summary>
        /// The only property here with a change callback; every entry switch goes through
        /// OnSelectedEntryChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedEntryProperty = DependencyProperty.Register(
            nameof(SelectedEntry), typeof(Entry), typeof(ucRegistration),
            new FrameworkPropertyMetadata(null, OnSelectedEntryPropertyChanged));

        public static readonly DependencyProperty ShowAllEntriesProperty = DependencyProperty.Register(
            "ShowAllEntries", typeof(bool), typeof(ucRegistration),
            new PropertyMetadata(false));

        public static readonly DependencyProperty ShowRelayParticipationsProperty = DependencyProperty.Register(
            "ShowRelayParticipations", typeof(bool), typeof(ucRegistration),
            new PropertyMetadata(false));

        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
            "Settings", typeof(BehaviourSettings), typeof(ucRegistration), new PropertyMetadata(default(BehaviourSettings)));

        public static readonly DependencyProperty HasAnyOtherDNSProperty = DependencyProperty.Register(
            nameof(HasAnyOtherDNS), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty HasRedCardProperty = DependencyProperty.Register(
            nameof(HasRedCard), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty StartTimeProperty = DependencyProperty.Register(
            nameof(StartTime), typeof(DateTime), typeof(ucRegistration), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty StartTimeDiffProperty = DependencyProperty.Register(
            nameof(StartTimeDiff), typeof(TimeSpan), typeof(ucRegistration), new PropertyMetadata(default(TimeSpan)));

        public static readonly DependencyProperty RegistrationTimeProperty = DependencyProperty.Register(
            nameof(RegistrationTime), typeof(DateTime), typeof(ucRegistration), new PropertyMetadata(default(DateTime)));

        public static readonly DependencyProperty RegistrationTimeDiffProperty = DependencyProperty.Register(
            nameof(RegistrationTimeDiff), typeof(TimeSpan), typeof(ucRegistration), new PropertyMetadata(default(TimeSpan)));

        public static readonly DependencyProperty StartConfirmedProperty = DependencyProperty.Register(
            nameof(StartConfirmed), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty OnStartlistProperty = DependencyProperty.Register(
            nameof(OnStartlist), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty StartlistSetProperty = DependencyProperty.Register(
            nameof(StartlistSet), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty StartListEditingProperty = DependencyProperty.Register(
            nameof(StartListEditing), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Written by CalcCanConfirm and read by SetEntry, ConfirmStart and FocusNextButton, so a
        /// stale value can block or allow auto-confirmation.
        /// </summary>
        public static readonly DependencyProperty CanConfirmProperty = DependencyProperty.Register(
            nameof(CanConfirm), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CanConfirmLateProperty = DependencyProperty.Register(
            nameof(CanConfirmLate), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CanCancelProperty = DependencyProperty.Register(
            nameof(CanCancel), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty CanNewReceiptProperty = DependencyProperty.Register(
            nameof(CanNewReceipt), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty IsInConfirmationWindowProperty = DependencyProperty.Register(
            nameof(IsInConfirmationWindow), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty IsInCancelWindowProperty = DependencyProperty.Register(
            nameof(IsInCancelWindow), typeof(bool), typeof(ucRegistration), new PropertyMetadata(default(bool)));

        /// <summary>
        /// Holds the round and squad of the selected entry; OnSelectedEntryChanged replaces it on
        /// every selection change and CalcRoundProps reads its State and StartTime.
        /// </summary>
        public static readonly DependencyProperty RoundSquadItemProperty = DependencyProperty.Register(
            nameof(RoundSquadItem), typeof(RoundItem), typeof(ucRegistration), new PropertyMetadata(default(RoundItem)));


        private App _app;
        /// <summary>
        /// Null when the running application does not implement the interface; every SaveChanges
        /// call goes through "?." for that reason.
        /// </summary>
        norririo.IDatabaseHost DataBaseHost;
        INotifitcationHost NotifitcationHost;
        /// <summary>
        /// A Windows Forms timer raises Tick through the message loop of the thread that created
        /// it, so the handler can set dependency properties directly.
        /// </summary>
        private Timer EvalTimer;

        /// <summary>
        /// The hosts and Behaviour are taken from Application.Current, which is cast separately to
        /// each interface and to App; Behaviour is read by almost every gate calculation.
        /// </summary>
        public ucRegistration()
        {
            DataBaseHost = Application.Current as norririo.IDatabaseHost;
            NotifitcationHost = Application.Current as INotifitcationHost;
            _app = Application.Current as App;
            Behaviour = _app?.Settings.Behaviour;

            // Started at construction and never stopped, so the time windows refresh at most about
            // one second late for as long as the control exists.
            EvalTimer = new Timer();
            EvalTimer.Interval = 1000;
            EvalTimer.Tick += EvalTimer_Tick;
            EvalTimer.Start();

            InitializeComponent();
        }

        public Competitor SelectedCompetitor
        {
            get { return (Competitor)GetValue(SelectedCompetitorProperty); }
            set { SetValue(SelectedCompetitorProperty, value); }
        }

        /// <summary>
        /// Forwards to the instance method; values that are not Entry arrive as null.
        /// </summary>
        private static void OnSelectedEntryPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as ucRegistration)?.OnSelectedEntryChanged(e.OldValue as Entry, e.NewValue as Entry);
        }

        public Entry SelectedEntry
        {
            get { return (Entry)GetValue(SelectedEntryProperty); }
            set { SetValue(SelectedEntryProperty, value); }
        }

        /// <summary>
        /// Shows a competitor and moves the entries list to its first item. For a single athlete
        /// who belongs to any team, it can open the new-entry dialog at once.
        /// </summary>
        public void SetCompetitor(Competitor comp, bool manual = true)
        {
            SelectedCompetitor = comp;
            lbEntries.Items.MoveCurrentToFirst();
            FocusNextButton();

            // All four conditions must hold: a single (non-team) competitor, new entries allowed,
            // the auto-open setting on, and at least one team returned by getCompetitorTeams.
            if (comp != null &&
                comp.Type == CompetitorType.Single &&
                Behaviour.AllowNewEntry && Behaviour.AutoOpenNewEntryDialogForTeamAthlete &&
                comp.getCompetitorTeams().Any())
            {
                OpenNewEntryDialog();
            }
        }

        /// <summary>
        /// Selects an entry in the list and optionally confirms its start straight away; the gates
        /// it reads are those in force once the selection has been applied.
        /// </summary>
        public async Task SetEntry(Entry entry, bool canAutoConfirmWhenOK, bool overrideEnableAutoConfirmWhenOK = false)
        {
            SelectedCompetitor = entry.Competitor;
            lbEntries.ScrollIntoView(entry);
            lbEntries.SelectedItem = entry;

            // OpenNewEntryDialog passes override true, so for new entries only AutoConfirmNewEntry
            // decides, whatever EnableAutoConfirmWhenOK is set to.
            if (canAutoConfirmWhenOK
                && (overrideEnableAutoConfirmWhenOK || Behaviour.EnableAutoConfirmWhenOK))
            {
                // Confirms only when the normal confirm gate is open, no other entry of the
                // competitor is DNS and there is no red card; a success returns early without
                // refocusing.
                if (CanConfirm && !HasAnyOtherDNS && !HasRedCard)
                {
                    await ConfirmStart();
                    SystemSounds.Beep.Play();
                    AutoConfirmTried?.Invoke(true);
                    return;
                }

                // The Hand sound and a false event mark a refused auto-confirmation; the code then
                // continues to FocusNextButton.
                SystemSounds.Hand.Play();
                AutoConfirmTried?.Invoke(false);
            }

            FocusNextButton();
        }

        public bool ShowAllEntries
        {
            get { return (bool)GetValue(ShowAllEntriesProperty); }
            set { SetValue(ShowAllEntriesProperty, value); }
        }

        public bool ShowRelayParticipations
        {
            get { return (bool)GetValue(ShowRelayParticipationsProperty); }
            set { SetValue(ShowRelayParticipationsProperty, value); }
        }

        private void ButNewEntry_OnClick(object sender, RoutedEventArgs e)
        {
            OpenNewEntryDialog();
        }

        /// <summary>
        /// Runs the modal new-entry dialog. Only a confirmed dialog with a non-null NewEntry
        /// continues, logging it as a late submission and optionally charging a fee before
        /// selecting it.
        /// </summary>
        private async void OpenNewEntryDialog()
        {
            if (SelectedCompetitor == null)
            {
                return;
            }

            var wdNewEntry = new wdNewEntry(SelectedCompetitor);
            wdNewEntry.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            wdNewEntry.Owner = Application.Current.MainWindow;
            wdNewEntry.ShowDialog();

            if (wdNewEntry.DialogResult != null && wdNewEntry.DialogResult.Value == true && wdNewEntry.NewEntry != null)
            {
                var entry = wdNewEntry.NewEntry;
                var eli = EntryLogItem.CreateLateSubmit(entry);

                // The fee dialog edits the same log item that is signalled afterwards; entries
                // with any Parents are never charged here.
                if (Behaviour.ChargeEntryFee && !entry.Parents.Any())
                {
                    var win = new wdFees(eli)
                    {
                        Owner = Application.Current.MainWindow,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner
                    };
                    win.ShowDialog();
                }

                SignalEntryEdit(eli);
                // Auto-confirmation follows AutoConfirmNewEntry and bypasses
                // EnableAutoConfirmWhenOK through the override flag.
                await SetEntry(entry, Behaviour.AutoConfirmNewEntry, true);

            }
        }

        public BehaviourSettings Behaviour
        {
            get { return (BehaviourSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Reset on every entry change and set by EditRelayMembers, so the "always open" relay
        /// dialog appears automatically at most once per selection.
        /// </summary>
        private bool RelayMembersDialogOpened { get; set; }

        public bool HasAnyOtherDNS
        {
            get { return (bool)GetValue(HasAnyOtherDNSProperty); }
            set { SetValue(HasAnyOtherDNSProperty, value); }
        }

        public bool HasRedCard
        {
            get { return (bool)GetValue(HasRedCardProperty); }
            set { SetValue(HasRedCardProperty, value); }
        }


        public DateTime StartTime
        {
            get { return (DateTime)GetValue(StartTimeProperty); }
            set { SetValue(StartTimeProperty, value); }
        }

        public TimeSpan StartTimeDiff
        {
            get { return (TimeSpan)GetValue(StartTimeDiffProperty); }
            set { SetValue(StartTimeDiffProperty, value); }
        }


        public DateTime RegistrationTime
        {
            get { return (DateTime)GetValue(RegistrationTimeProperty); }
            set { SetValue(RegistrationTimeProperty, value); }
        }

        public TimeSpan RegistrationTimeDiff
        {
            get { return (TimeSpan)GetValue(RegistrationTimeDiffProperty); }
            set { SetValue(RegistrationTimeDiffProperty, value); }
        }

        public bool StartConfirmed
        {
            get { return (bool)GetValue(StartConfirmedProperty); }
            set { SetValue(StartConfirmedProperty, value); }
        }

        public bool OnStartlist
        {
            get { return (bool)GetValue(OnStartlistProperty); }
            set { SetValue(OnStartlistProperty, value); }
        }

        public bool StartlistSet
        {
            get { return (bool)GetValue(StartlistSetProperty); }
            set { SetValue(StartlistSetProperty, value); }
        }

        public bool StartListEditing
        {
            get { return (bool)GetValue(StartListEditingProperty); }
            set { SetValue(StartListEditingProperty, value); }
        }

        public bool CanConfirm
        {
            get { return (bool)GetValue(CanConfirmProperty); }
            set { SetValue(CanConfirmProperty, value); }
        }

        public bool CanConfirmLate
        {
            get { return (bool)GetValue(CanConfirmLateProperty); }
            set { SetValue(CanConfirmLateProperty, value); }
        }

        public bool CanCancel
        {
            get { return (bool)GetValue(CanCancelProperty); }
            set { SetValue(CanCancelProperty, value); }
        }

        public bool CanNewReceipt
        {
            get { return (bool)GetValue(CanNewReceiptProperty); }
            set { SetValue(CanNewReceiptProperty, value); }
        }

        public bool IsInConfirmationWindow
        {
            get { return (bool)GetValue(IsInConfirmationWindowProperty); }
            set { SetValue(IsInConfirmationWindowProperty, value); }
        }

        public bool IsInCancelWindow
        {
            get { return (bool)GetValue(IsInCancelWindowProperty); }
            set { SetValue(IsInCancelWindowProperty, value); }
        }

        public RoundItem RoundSquadItem
        {
            get { return (RoundItem)GetValue(RoundSquadItemProperty); }
            set { SetValue(RoundSquadItemProperty, value); }
        }


        /// <summary>
        /// Receives every log item this control creates; with no subscriber the items are dropped.
        /// </summary>
        public event Action<EntryLogItem> EntryEdited;

        private void SignalEntryEdit(EntryLogItem eli)
        {
            if (EntryEdited != null)
            {
                EntryEdited(eli);
            }
        }

        /// <summary>
        /// CalcTimeDiffs must run first because the confirm and cancel gates read the windows it
        /// sets; CalcCanNewReceipt is left out because it does not depend on time.
        /// </summary>
        private void EvalTimer_Tick(object sender, EventArgs e)
        {
            CalcTimeDiffs();
            CalcCanConfirm();
            CalcCanConfirmLate();
            CalcCanCancel();
        }

        /// <summary>
        /// Moves change subscriptions from the old entry to the new one, rebuilds RoundSquadItem,
        /// recomputes every flag and gate, and logs the selection (including a null selection)
        /// through RegLog.
        /// </summary>
        public void OnSelectedEntryChanged(Entry oldEntry, Entry newEntry)
        {
            if (oldEntry != null)
            {
                oldEntry.PropertyChanged -= Entry_PropertyChanged;
            }

            if (RoundSquadItem != null)
            {
                // The handler is detached before Round and Squad are cleared, so clearing them
                // does not queue a recalculation for this control.
                RoundSquadItem.PropertyChanged -= RoundSquadItem_PropertyChanged;
                RoundSquadItem.Round = null;
                RoundSquadItem.Squad = null;
                RoundSquadItem = null;
            }


            if (newEntry != null)
            {
                newEntry.PropertyChanged += Entry_PropertyChanged;
                RoundSquadItem = new RoundItem();

                // A MultiEntry takes its round and squad from its first single entry; when none is
                // found the RoundItem keeps a null Round and CalcRoundProps takes its empty
                // branch.
                var singleEntry = newEntry as SingleEntry;

                if (newEntry is MultiEntry)
                {
                    singleEntry = EntryHelper.GetFirstSingleEntry((MultiEntry)newEntry);
                }

                if (singleEntry != null)
                {
                    RoundSquadItem.Round = singleEntry.Round;
                    RoundSquadItem.Squad = singleEntry.Squad;
                }

                RoundSquadItem.PropertyChanged += RoundSquadItem_PropertyChanged;
            }


            RelayMembersDialogOpened = false;

            // Status flags first, then round and time data, then the gates that depend on both.
            CalcEntryProps();
            CalcRoundProps();
            CalcCanNewReceipt();
            CalcCanConfirm();
            CalcCanConfirmLate();
            CalcCanCancel();

            _app.RegLog.LogEntrySelected(newEntry);
        }

        private void RoundSquadItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The recalculation is queued on the dispatcher at DataBind priority rather than run
            // inline, so it runs on the UI thread after the notification returns; each
            // notification queues its own pass.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, (Action)(() =>
            {
                CalcRoundProps();
                CalcCanConfirm();
                CalcCanConfirmLate();
            }));
        }

        private void Entry_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Notifications from senders that are not an Entry are ignored.
            if (!(sender is Entry))
            {
                return;
            }

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, (Action)(() =>
            {
                CalcEntryProps();
                CalcCanNewReceipt();
                CalcCanConfirm();
                CalcCanConfirmLate();
                CalcCanCancel();
            }));
        }

        /// <summary>
        /// Derives the entry status flags; with no entry every flag becomes false, which leaves the
        /// confirm gate open only on time grounds.
        /// </summary>
        private void CalcEntryProps()
        {
            if (SelectedEntry == null)
            {
                StartConfirmed = false;
                OnStartlist = false;
                HasAnyOtherDNS = false;
                HasRedCard = false;
                return;
            }

            // A MultiEntry is judged through its first single entry: OnStartlist is true once that
            // entry has a HeatGroup.
            StartConfirmed = SelectedEntry.Start;

            SingleEntry se = SelectedEntry as SingleEntry;
            if (SelectedEntry is MultiEntry)
            {
                se = EntryHelper.GetFirstSingleEntry((MultiEntry)SelectedEntry);
            }

            if (se == null)
            {
                OnStartlist = false;
            }
            else
            {
                OnStartlist = se.HeatGroup != null;
            }

            // Counts only the competitor's other entries in state Dns; the selected entry's own
            // state is ignored.
            HasAnyOtherDNS = SelectedCompetitor.Entries.Any(e => e != SelectedEntry && e.State == EntryState.Dns);

            var warnings = SelectedCompetitor.Warnings;
            // Only an exact RedCard or YellowRedCard value counts as a red card.
            HasRedCard = warnings == CompetitorWarnings.RedCard || warnings == CompetitorWarnings.YellowRedCard;

        }

        /// <summary>
        /// Each difference is now minus the target time, so it is positive once the time has
        /// passed. Example: registration 10:00, now 10:05, tolerance 3 minutes gives 5 &gt; 3,
        /// outside the window; with a tolerance of 10 it is inside.
        /// </summary>
        private void CalcTimeDiffs()
        {
            var currentDate = DateTime.Now;

            StartTimeDiff = currentDate - StartTime;
            RegistrationTimeDiff = currentDate - RegistrationTime;

            // With the registration-time check off the confirmation window is always open, but the
            // cancel window below is still checked.
            if (!Behaviour.CheckRegistrationTime)
            {
                IsInConfirmationWindow = true;
            }
            else
            {
                var toleranceLate =
                    TimeSpan.FromMinutes(Behaviour.RegistrationTimeConfirmationTolerance);

                IsInConfirmationWindow = RegistrationTimeDiff <= toleranceLate;
            }

            TimeSpan toleranceCancel =
                TimeSpan.FromMinutes(Behaviour.RegistrationTimeCancelTolerance);

            // When no round is known both times are DateTime.MaxValue, so the difference is hugely
            // negative and both windows count as open.
            IsInCancelWindow = RegistrationTimeDiff <= toleranceCancel;
        }

        /// <summary>
        /// Derives the start-list state and the start and registration times from RoundSquadItem,
        /// then refreshes the time windows.
        /// </summary>
        private void CalcRoundProps()
        {
            if (RoundSquadItem == null || RoundSquadItem.Round == null)
            {
                StartlistSet = false;
                StartListEditing = false;
                StartTime = DateTime.MaxValue;
                RegistrationTime = DateTime.MaxValue;
                CalcTimeDiffs();
                return;
            }

            StartListEditing = (RoundSquadItem.State == RoundState.StartlistSetting);
            // Relies on the enum order: every RoundState whose value is greater than
            // StartlistSetting counts as a start list already set.
            StartlistSet = (int)RoundSquadItem.State > (int)RoundState.StartlistSetting;

            // The squad's StartTime is added to the round's Date; the registration deadline is
            // then derived from that start by EntryHelper.GetRegistrationDateTime.
            StartTime = RoundSquadItem.Round.Date + RoundSquadItem.StartTime;
            RegistrationTime = EntryHelper.GetRegistrationDateTime(RoundSquadItem.Round, StartTime);

            CalcTimeDiffs();
        }

        /// <summary>
        /// Normal confirmation needs all four: not yet confirmed, no heat assigned, start list
        /// neither being edited nor set, and inside the confirmation window. Each failing check
        /// clears the flag.
        /// </summary>
        private void CalcCanConfirm()
        {
            bool doCanConfirm = true;

            if (StartConfirmed)
            {
                //Bereits angemeldet
                doCanConfirm = false;
            }

            if (OnStartlist)
            {
                //Heatzuordnung vorhanden
                doCanConfirm = false;
            }

            if (StartListEditing
                || StartlistSet)
            {
                //Bereits angemeldet wird geändert oder Startliste online, aber Anmeldung muss vor Ausgabe der Liste gesetzt werden
                doCanConfirm = false;
            }

            if (!IsInConfirmationWindow)
            {
                doCanConfirm = false;
            }

            CanConfirm = doCanConfirm;
        }

        /// <summary>
        /// Late confirmation is possible only outside the confirmation window, so CanConfirm and
        /// CanConfirmLate are never both true.
        /// </summary>
        private void CalcCanConfirmLate()
        {
            bool doCanConfirmLate = true;

            if (StartConfirmed)
            {
                //Bereits angemeldet
                doCanConfirmLate = false;
            }

            if (OnStartlist)
            {
                //Heatzuordnung vorhanden
                doCanConfirmLate = false;
            }

            if (IsInConfirmationWindow)
            {
                doCanConfirmLate = false;
            }

            if (!Behaviour.AllowLateConfirmStart)
            {
                // Late toggle turned off
                doCanConfirmLate = false;
            }

            // A start list being edited or already set blocks a late confirmation unless
            // AllowConfirmationWhenStartListSet is on; the normal gate has no such exception.
            if (StartListEditing || StartlistSet)
            {
                if (!Behaviour.AllowConfirmationWhenStartListSet)
                {
                    doCanConfirmLate = false;
                }
            }

            CanConfirmLate = doCanConfirmLate;
        }

        /// <summary>
        /// Cancelling needs a confirmed start, no heat, AllowCancelStart, and either the cancel
        /// window or AllowLateCancelStart; the start-list state is not checked here.
        /// </summary>
        private void CalcCanCancel()
        {
            bool doCanCancel = true;

            if (!StartConfirmed)
            {
                //Nicht angemeldet
                doCanCancel = false;
            }

            if (OnStartlist)
            {
                //Heatzuordnung vorhanden
                doCanCancel = false;
            }

            if (!Behaviour.AllowCancelStart)
            {
                //ALLOW_CANCEL_START setting
                doCanCancel = false;
            }

            if (!IsInCancelWindow && !Behaviour.AllowLateCancelStart)
            {
                doCanCancel = false;
            }

            CanCancel = doCanCancel;
        }

        /// <summary>
        /// A new receipt is offered exactly when the selected entry's Start flag is set.
        /// </summary>
        private void CalcCanNewReceipt()
        {
            if (SelectedEntry == null)
            {
                CanNewReceipt = false;
                return;
            }

            var doCanNewReceipt = SelectedEntry.Start;

            CanNewReceipt = doCanNewReceipt;
        }

        /// <summary>
        /// Signals the log item, then sends the entry, and then saves the database. A MultiEntry is
        /// sent together with the SingleEntry of each child; other entries send what
        /// GetDataForNetwork(false) returns.
        /// </summary>
        private async Task HandleEntryEdit(EntryLogItem eli)
        {
            //Log Entry Edit
            SignalEntryEdit(eli);

            //Save it
            if (eli.Entry is MultiEntry)
            {
                List<EntityBase> oiles = new List<EntityBase>() { eli.Entry };
                MultiEntry me = eli.Entry as MultiEntry;
                oiles.AddRange(me.Children.Select(child => child.SingleEntry));
                await _app.SendDataAsync(oiles);
            }
            else
            {
                var dataList = eli.Entry.GetDataForNetwork(false);
                await _app.SendDataAsync(dataList);
            }


            DataBaseHost?.DataBase.SaveChanges();
        }

        /// <summary>
        /// Re-checks the gate because both the button and SetEntry's auto-confirm path call this
        /// method; the log item is created before the start flag changes.
        /// </summary>
        private async Task ConfirmStart()
        {
            if (SelectedEntry == null || !CanConfirm)
            {
                return;
            }

            var eli = EntryLogItem.CreateConfirmStart(SelectedEntry);
            await ConfirmStart(eli.Entry);
            await HandleEntryEdit(eli);
        }

        private async void BtnConfirmStart_OnClick(object sender, RoutedEventArgs e)
        {
            await ConfirmStart();
        }

        /// <summary>
        /// Late confirmation shows an optional fee dialog and a notice when the start list is being
        /// edited or set, then follows the same confirm path as a normal confirmation.
        /// </summary>
        private async void BtnConfirmStartLate_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null || !CanConfirmLate)
            {
                return;
            }

            var eli = EntryLogItem.CreateConfirmStartLate(SelectedEntry);

            if (Behaviour.ChargeLateConfirmationFee)
            {
                var win = new wdFees(eli)
                {
                    Owner = Application.Current.MainWindow,
                    WindowStartupLocation = WindowStartupLocation.CenterOwner
                };
                win.ShowDialog();
            }

            if (StartListEditing || StartlistSet)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RegistrationManager_ConfirmStartLate_StartListSet", (IValueConverter)null, null));
            }

            await ConfirmStart(eli.Entry);
            await HandleEntryEdit(eli);
        }

        /// <summary>
        /// Sets the start flag as the registration manager. Depending on settings it then opens
        /// dialogs for data still missing: triple jump board, hammer rotation or relay members.
        /// </summary>
        private async Task ConfirmStart(Entry entry)
        {
            var me = entry as MultiEntry;
            if (me != null)
            {
                me.SetStartFlag(true, EntryEditor.RegistrationManager);
            }
            else
            {
                var se = entry as SingleEntry;
                if (se != null)
                {
                    se.SetStartFlag(true, EntryEditor.RegistrationManager);

                    // Triple jump takes precedence; the hammer check is only reached when the
                    // triple-jump condition fails.
                    if (se.Round.Event.IsTripleJump && Behaviour.CheckTripleJumpBoard &&
                        se.TripleJumpBoardDistance == TripleJumpBoardDistance.Unknown)
                    {
                        await EditExecutionInfo();
                    }
                    else if (se.Round.Event.IsHammerThrow && Behaviour.CheckHammerThrowRotation &&
                             se.ThrowRotationDirection == RotationDirection.Unknown)
                    {
                        await EditExecutionInfo();
                    }
                }
            }

            // Invalid relay members always open the dialog when CheckRelayMembers is on; otherwise
            // AlwaysOpenRelayMembersDialog opens it once per selection.
            if (entry.Round.Event.IsRelayEvent)
            {
                if (Behaviour.CheckRelayMembers && !entry.GetRelayMembersValid())
                {
                    EditRelayMembers();
                }
                else if (Behaviour.CheckRelayMembers && Behaviour.AlwaysOpenRelayMembersDialog &&
                    RelayMembersDialogOpened == false)
                {
                    EditRelayMembers();
                }
            }
        }

        /// <summary>
        /// Clears the start flag on the log item's entry and goes through HandleEntryEdit; unlike
        /// confirmation, no follow-up dialogs appear.
        /// </summary>
        private async void BtnCancelStart_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null || !CanCancel)
            {
                return;
            }

            var eli = EntryLogItem.CreateCancelStart(SelectedEntry);
            var me = eli.Entry as MultiEntry;
            if (me != null)
            {
                me.SetStartFlag(false, EntryEditor.RegistrationManager);
            }
            else
            {
                var se = eli.Entry as SingleEntry;

                if (se != null)
                {
                    se.SetStartFlag(false, EntryEditor.RegistrationManager);
                }
            }

            await HandleEntryEdit(eli);
        }

        /// <summary>
        /// Only logs the receipt through EntryEdited; nothing is sent or saved here.
        /// </summary>
        private void BtnNewReceipt_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null || !CanNewReceipt)
            {
                return;
            }

            var eli = EntryLogItem.CreateNewReceipt(SelectedEntry);
            SignalEntryEdit(eli);
        }

        /// <summary>
        /// Available for any selected entry; there is no gate property for new cards.
        /// </summary>
        private void BtnNewCard_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null)
            {
                return;
            }

            var eli = EntryLogItem.CreateNewCard(SelectedEntry);
            SignalEntryEdit(eli);
        }


        /// <summary>
        /// Shows the entry value details modally. Afterwards it always saves, then sends the entry
        /// plus any para guides, whatever the dialog outcome.
        /// </summary>
        private async void btnEntryValueDetails_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null)
            {
                return;
            }

            ucEntryValueDetails uce = new ucEntryValueDetails();
            uce.Entry = SelectedEntry;
            uce.ShowHeader = true;
            var win = new wdGenericDisplay(uce)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Width = 300,
                SizeToContent = SizeToContent.Height
            };
            win.ShowDialog();

            DataBaseHost?.DataBase.SaveChanges();
            List<EntityBase> dataList = new List<EntityBase>();
            dataList.Add(SelectedEntry);

            SingleEntry se = SelectedEntry as SingleEntry;
            if (se != null && se.ParaGuides != null && se.ParaGuides.Any())
            {
                dataList.AddRange(se.ParaGuides);
            }

            await _app.SendDataAsync(dataList);
            FocusNextButton();
        }

        private void ButRelayMembers_OnClick(object sender, RoutedEventArgs e)
        {
            EditRelayMembers();
        }

        /// <summary>
        /// After the modal relay dialog the database is saved; a log item is raised only when the
        /// dialog reports a changed member order.
        /// </summary>
        private void EditRelayMembers()
        {
            if (SelectedEntry == null)
            {
                return;
            }

            var wdRelayMembers = new wdRelayMembers(SelectedEntry)
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Application.Current.MainWindow
            };
            wdRelayMembers.ShowDialog();

            DataBaseHost?.DataBase.SaveChanges();

            if (wdRelayMembers.GetOrderChanged())
            {
                var eli = EntryLogItem.CreateRelayMembersChanged(SelectedEntry);
                SignalEntryEdit(eli);
            }

            RelayMembersDialogOpened = true;
        }

        private void TxtEntryValue_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter or Tab commits the typed value and moves focus to the next action button.
            if (e.Key == Key.Return || e.Key == Key.Return || e.Key == Key.Tab)
            {
                if (SelectedEntry == null)
                {
                    return;
                }

                ApplyEntryValue();
                FocusNextButton();
            }
        }

        /// <summary>
        /// Losing focus on any of the three value boxes pushes all three bindings through
        /// ApplyEntryValue.
        /// </summary>
        private void TxtPersonalBest_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null)
            {
                return;
            }

            ApplyEntryValue();
        }

        private void TxtSeasonBest_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null)
            {
                return;
            }

            ApplyEntryValue();
        }

        private void TxtEntryValue_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (SelectedEntry == null)
            {
                return;
            }

            ApplyEntryValue();
        }

        /// <summary>
        /// Pushes the three text boxes into their bindings, checks the entry value against the
        /// class limit, then saves and sends the entry. Any exception while pushing stops the
        /// remaining pushes and is ignored.
        /// </summary>
        private async void ApplyEntryValue()
        {
            try
            {
                BindingExpression exp = BindingOperations.GetBindingExpression(txtEntryValue, TextBox.TextProperty);
                exp.UpdateSource();
                exp = BindingOperations.GetBindingExpression(txtSeasonBest, TextBox.TextProperty);
                exp.UpdateSource();
                exp = BindingOperations.GetBindingExpression(txtPersonalBest, TextBox.TextProperty);
                exp.UpdateSource();
            }
            catch (Exception)
            {
            }

            if (SelectedEntry == null)
            {
                return;
            }

            var oiles = new List<EntityBase>();
            oiles.Add(SelectedEntry);

            try
            {
                // The check only applies when the event has a class entry matching the entry's
                // class with a MinValue above zero.
                var cl = SelectedEntry.Round.Event.EventsClasses.FirstOrDefault(ev => ev.Class == SelectedEntry.Class);
                if (cl != null && cl.MinValue > 0)
                {
                    Double entryValue;

                    if (EventTypeHelper.isRun(SelectedEntry.Round.Event.Type))
                    {
                        // Run times are parsed as milliseconds; a value above MinValue means
                        // slower than the limit and triggers the warning.
                        entryValue = norririo.resources.TextHelper.TimestringToMilliseconds(txtEntryValue.Text);
                    }
                    else
                    {
                        var eval = txtEntryValue.Text;
                        // Without a decimal separator the digits are treated as having two
                        // decimals. Example with "." as separator: "735" becomes "7.35" and "1234"
                        // becomes "12.34". A single digit makes Insert throw, so the catch skips
                        // the check.
                        if (!eval.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                        {
                            eval = new string(eval.Where(c => Char.IsDigit(c)).ToArray());
                            eval = eval.Insert(eval.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        }

                        entryValue = Double.Parse(eval);
                    }

                    if (entryValue > 0)
                    {
                        var resp = MessageBoxResult.Yes;
                        if (EventTypeHelper.isRun(SelectedEntry.Round.Event.Type))
                        {
                            if (entryValue > cl.MinValue)
                            {
                                resp = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_text", (IValueConverter)null, null),
                                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_caption", (IValueConverter)null, null), MessageBoxButton.YesNo);
                            }
                        }
                        else
                        {
                            if (entryValue < cl.MinValue)
                            {
                                resp = MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_text", (IValueConverter)null, null),
                                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:entry_value_not_in_limit_caption", (IValueConverter)null, null), MessageBoxButton.YesNo);
                            }
                        }

                        // Answering No returns before saving and sending, although the bindings
                        // above have already written the value into the entry.
                        if (resp != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached after a Yes, after no warning, or after any exception in the limit check.
            DataBaseHost?.DataBase.SaveChanges();
            await _app.SendDataAsync(oiles);
        }

        private async void CmbThrowRotationDirection_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbBox = cmbThrowRotationDirection;
            // Only changes made while the box is open or keyboard-focused are sent; selection
            // changes arriving while it is closed and unfocused are not. No database save happens
            // here.
            if (cmbBox.IsDropDownOpen || cmbBox.IsKeyboardFocused)
            {
                if (SelectedEntry != null)
                {
                    await _app.SendDataAsync(SelectedEntry, NetworkChangeHandleType.Instance);
                }
            }
        }


        private async void CmbTripleJumpBoardDistance_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmbBox = cmbTripleJumpBoardDistance;
            if (cmbBox.IsDropDownOpen || cmbBox.IsKeyboardFocused)
            {
                if (SelectedEntry != null)
                {
                    await _app.SendDataAsync(SelectedEntry, NetworkChangeHandleType.Instance);
                }
            }
        }

        /// <summary>
        /// Asks for execution details of a single entry in a fixed 300 by 175 dialog, then saves,
        /// sends the entry and refocuses; other entry types are ignored.
        /// </summary>
        private async Task EditExecutionInfo()
        {
            SingleEntry entry = SelectedEntry as SingleEntry;
            if (entry == null)
            {
                return;
            }

            ucExecutionInfo uce = new ucExecutionInfo();
            uce.SingleEntry = entry;
            uce.ShowHeader = true;
            var win = new wdGenericDisplay(uce)
            {
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Width = 300,
                Height = 175
            };
            win.ShowDialog();

            DataBaseHost?.DataBase.SaveChanges();
            await _app.SendDataAsync(entry, NetworkChangeHandleType.Instance);
            FocusNextButton();
        }

        /// <summary>
        /// Focuses the first enabled action in the order confirm, late confirm, new receipt,
        /// cancel; if none is enabled, focus stays where it is.
        /// </summary>
        private void FocusNextButton()
        {
            if (CanConfirm)
            {
                btnConfirmStart.Focus();
                return;
            }

            if (CanConfirmLate)
            {
                btnConfirmStartLate.Focus();
                return;
            }

            if (CanNewReceipt)
            {
                btnNewReceipt.Focus();
                return;
            }

            if (CanCancel)
            {
                btnCancelStart.Focus();
                return;
            }
        }
    }

}
