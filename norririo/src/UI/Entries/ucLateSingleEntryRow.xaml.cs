/*
 * Adds one late single entry to a round: the host supplies the round, squad, heat group and
 * competitor, and the user picks a free heat position, an entry type, a class and a fee. Changing
 * the round, squad, heat group or position filter rebuilds the list of free positions. Changing
 * the competitor refills the type, class and fee combos, either from an unplaced entry the
 * competitor already has in the round or from a new draft entry. ApplyData checks the choices,
 * places the entry in the chosen heat group, saves the database, raises EntryCreated and sends the
 * changed entities over the network. LoadData sets the `isLoading` flag so that the positions list
 * is rebuilt once rather than once per property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Class to enter single Entries with heatposition, <see cref="EntryType"/>, <see cref="Class"/> and <see cref="SquadStart"/>
    /// </summary>
    public partial class ucLateSingleEntryRow : UserControl
    {
        /// <summary>
        /// True only while LoadData writes its four properties. The change callbacks and the class
        /// combo handlers check it so they ignore those intermediate states.
        /// </summary>
        private bool isLoading;
        /// <summary>
        /// Filled by an `as` cast, so it stays null if the application does not implement the
        /// interface.
        /// </summary>
        private INotifitcationHost NotificationHost;
        private readonly IDatabaseHost DataBaseHost;

        public ucLateSingleEntryRow()
        {
            // Created before InitializeComponent, so it already exists if the markup loaded there
            // refers to it.
            AvailableHeatPositions = new ObservableList<HeatPositionItem>();

            InitializeComponent();

            try
            {
                // The `as` casts give null rather than throwing. Only the direct cast to App can
                // throw InvalidCastException, which is logged and leaves App null.
                NotificationHost = Application.Current as INotifitcationHost;
                DataBaseHost = Application.Current as IDatabaseHost;
                App = (App) Application.Current;
            }
            catch (Exception exp)
            {
                // The failure is logged and not rethrown, so the control is still built.
                GlobalListener.Instance.NotifyGlobalLog(this, "Error creating App or DC in Base " + exp?.ToString(), GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Loads the managed round, squad and heatgroup.
        /// </summary>
        /// <param name="round">The round.</param>
        /// <param name="squad">The squad.</param>
        /// <param name="hg">The heatgroup.</param>
        /// <param name="onlyPositionsInHeatGroup">if set to <c>true</c> only <see cref="HeatPosition"/> of the given <see cref="HeatGroup"/> can be used</param>
        public void LoadData(Round round, SquadStart squad, HeatGroup hg, bool onlyPositionsInHeatGroup)
        {
            // Suppresses FillStartPositions in the Round, Squad, HeatGroup and
            // OnlyPositionsInHeatGroup callbacks. SetCurrentValue changes the values without
            // replacing any bindings on these properties.
            isLoading = true;

            SetCurrentValue(RoundProperty, round);
            SetCurrentValue(SquadProperty, squad);
            SetCurrentValue(HeatGroupProperty, hg);
            SetCurrentValue(OnlyPositionsInHeatGroupProperty, onlyPositionsInHeatGroup);

            // Cleared before the single rebuild below, so FillStartPositions sees all four new
            // values together.
            isLoading = false;

            FillStartPositions();
        }

        /// <summary>
        /// Resets the view.
        /// </summary>
        /// <param name="setFocus">if set to true the focus will set to the first needed input</param>
        public void ResetView(bool setFocus = false)
        {
            // True means an existing unplaced SingleEntry was reused. False means a new draft was
            // made, or Entry was set to null.
            var result = GenerateEntryObject();


            // No entry can be built when the round or competitor is missing, the event is not a
            // single event, or the competitor is already in a heat group of this round. The class
            // list is then emptied.
            if (Entry == null || Competitor == null)
            {
                cmbClass.ItemsSource = new List<Class>();
                return;
            }

            // New draft: the type, class and fee combos are reset to the event's best fit for the
            // competitor.
            if (!result)
            {
                //not reusable entry found, create new
                EntryType bestType = Round.Event.GetBestFittingEntryType(Competitor);


                //only change classes and all if type has been changed - otherwise all values are manual enetred and should stay
                if ((EntryType)cmbType.SelectedItem == bestType)
                {
                    // Assigning the type combo the value it already shows raises no
                    // SelectionChanged, so the class list is rebuilt directly. Otherwise, the
                    // assignment in the else branch raises cmbType_SelectionChanged, which
                    // rebuilds it.
                    setClassItemSource(Round?.Event);
                }
                else
                {
                    cmbType.SelectedItem = bestType;
                }

                // Tests the type stored on the entry, not the type combo's selection.
                if (Entry.Type == EntryType.WE)
                {
                    cmbClass.SelectedIndex = 0;
                }
                // ReSharper disable once PossibleNullReferenceException - Checked before in GetEntry
                else
                {
                    // ReSharper disable once PossibleNullReferenceException - Checked before in GetEntry
                    Class bestClass = Round.Event.GetBestFittingClass(Competitor);
                    // Falls back to the first class in the list when the event reports no
                    // best-fitting class.
                    if (bestClass != null)
                    {

                        cmbClass.SelectedItem = bestClass;
                    }
                    else
                    {
                        cmbClass.SelectedIndex = 0;
                    }

                }
                // A new draft always starts with the first fee option.
                cmbFee.SelectedIndex = 0;
            }
            else
            {
                // Reused entry: its stored type is mirrored into the combo, with the same rule
                // about raising SelectionChanged as for a new draft.
                if ((EntryType) cmbType.SelectedItem == Entry.Type)
                {
                    setClassItemSource(Round?.Event);
                }
                else
                {
                    cmbType.SelectedItem = Entry.Type;
                }


                // The fee combo is assigned only when it differs from the stored fee.
                if ((FeeType) cmbFee.SelectedItem != Entry.Fee)
                {
                    cmbFee.SelectedItem = Entry.Fee;
                }

            }

            // Focus goes to the first control that still needs a decision: the heat position combo
            // if it offers more than one item, then the class combo if it offers more than one,
            // then the value box.
            if (setFocus && AvailableHeatPositions.Count > 0)
            {

                if (Competitor != null && !String.IsNullOrEmpty(Competitor.Lastname))
                {
                    if (cmbHeatPosition.Items.Count > 1)
                    {
                        // Focus is queued on the dispatcher at Input priority rather than set at
                        // once, so it runs after the current work, including the selection changes
                        // made above.
                        cmbHeatPosition.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() =>
                        {
                            cmbHeatPosition.Focus();
                        }));
                    }
                    else if (cmbClass.Items.Count > 1)
                    {
                        cmbClass.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() =>
                        {
                            cmbClass.Focus();
                        }));
                    }
                    else if (Round != null && cmbClass.SelectedItem != null)
                    {
                        txtEntryValue.Dispatcher.BeginInvoke(DispatcherPriority.Input, new ThreadStart(() =>
                        {
                            txtEntryValue.Focus();

                        }));
                    }
                }

            }

        }

        /// <summary>
        /// Set in the constructor; null if the cast to App failed.
        /// </summary>
        protected App App { get; set; }

        #region CompetitorProperty

        /// <summary>Identifies the <see cref="Competitor" /> dependency property.</summary>
        public static readonly DependencyProperty CompetitorProperty = DependencyProperty.Register("Competitor", typeof(Competitor), typeof(ucLateSingleEntryRow), new FrameworkPropertyMetadata(CompetitorChanged));

        /// <summary></summary>
        public Competitor Competitor
        {
            get => (Competitor)GetValue(CompetitorProperty);
            set => SetValue(CompetitorProperty, value);
        }

        /// <summary>Handles changes to the <see cref="Competitor" /> property.</summary>
        private static void CompetitorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucLateSingleEntryRow reD = (ucLateSingleEntryRow)d;

            // Unlike the other property callbacks, this one ignores `isLoading` and does not
            // rebuild positions. It refills the combos without moving focus.
            reD?.ResetView();
        }

        #endregion

        #region RoundProperty


        /// <summary>Identifies the <see cref="Round" /> dependency property.</summary>
        public static readonly DependencyProperty RoundProperty = DependencyProperty.Register("Round", typeof(Round), typeof(ucLateSingleEntryRow), new FrameworkPropertyMetadata(RoundChanged));

        /// <summary></summary>
        public Round Round
        {
            get => (Round)GetValue(RoundProperty);
            set => SetValue(RoundProperty, value);
        }
        /// <summary>Handles changes to the <see cref="Round" /> property.</summary>
        private static void RoundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucLateSingleEntryRow reD = (ucLateSingleEntryRow)d;
            if (reD == null) return;
            // Skipped while LoadData is setting several properties; LoadData rebuilds the
            // positions itself afterwards.
            if (reD.isLoading) return;

            reD.FillStartPositions();
        }

        #endregion

        #region SquadProperty


        /// <summary>Identifies the <see cref="Squad" /> dependency property.</summary>
        public static readonly DependencyProperty SquadProperty = DependencyProperty.Register("Squad", typeof(SquadStart), typeof(ucLateSingleEntryRow), new FrameworkPropertyMetadata(SquadChanged));

        public SquadStart Squad
        {
            get => (SquadStart)GetValue(SquadProperty);
            set => SetValue(SquadProperty, value);
        }
        /// <summary>Handles changes to the <see cref="Squad" /> property.</summary>
        private static void SquadChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucLateSingleEntryRow reD = (ucLateSingleEntryRow)d;
            if (reD == null) return;
            // Same gating as RoundChanged.
            if (reD.isLoading) return;

            reD.FillStartPositions();
        }

        #endregion

        #region HeatGroupProperty


        /// <summary>Identifies the <see cref="HeatGroup" /> dependency property.</summary>
        public static readonly DependencyProperty HeatGroupProperty = DependencyProperty.Register("HeatGroup", typeof(HeatGroup), typeof(ucLateSingleEntryRow), new FrameworkPropertyMetadata(HeatGroupChanged));

        /// <summary></summary>
        public HeatGroup HeatGroup
        {
            get => (HeatGroup)GetValue(HeatGroupProperty);
            set => SetValue(HeatGroupProperty, value);
        }
        /// <summary>Handles changes to the <see cref="HeatGroup" /> property.</summary>
        private static void HeatGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucLateSingleEntryRow reD = (ucLateSingleEntryRow)d;
            if (reD == null) return;
            // Same gating as RoundChanged.
            if (reD.isLoading) return;

            reD.FillStartPositions();
        }

        #endregion

        #region OnlyPositionsInHeatGroupProperty


        /// <summary>Identifies the <see cref="OnlyPositionsInHeatGroup" /> dependency property.</summary>
        public static readonly DependencyProperty OnlyPositionsInHeatGroupProperty = DependencyProperty.Register("OnlyPositionsInHeatGroup", typeof(bool), typeof(ucLateSingleEntryRow), new FrameworkPropertyMetadata(OnlyPositionsInHeatGroupChanged));

        /// <summary></summary>
        public bool OnlyPositionsInHeatGroup
        {
            get => (bool)GetValue(OnlyPositionsInHeatGroupProperty);
            set => SetValue(OnlyPositionsInHeatGroupProperty, value);
        }
        /// <summary>Handles changes to the <see cref="OnlyPositionsInHeatGroup" /> property.</summary>
        private static void OnlyPositionsInHeatGroupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ucLateSingleEntryRow reD = (ucLateSingleEntryRow)d;
            if (reD == null) return;
            // Same gating as RoundChanged.
            if (reD.isLoading) return;

            reD.FillStartPositions();
        }

        #endregion

        public event Action<Entry> EntryCreated;
        /// <summary>
        /// Called by ApplyData after the database is saved and before the network send.
        /// </summary>
        protected virtual void OnEntryCreated(Entry entry)
        {
            EntryCreated?.Invoke(entry);
        }

        /// <summary>
        /// Gets or sets the <see cref="Entry"/>.
        /// </summary>
        public Entry Entry
        {
            get => (Entry)GetValue(EntryProperty);
            set => SetValue(EntryProperty, value);
        }

        /// <summary>Identifies the <see cref="Entry" /> dependency property.</summary>
        public static readonly DependencyProperty EntryProperty = DependencyProperty.Register("Entry", typeof(Entry), typeof(ucLateSingleEntryRow), new PropertyMetadata(null));

        private void CleanUpEntryIfNeeded()
        {
            // An entry missing from its competitor's SingleEntries is a draft made by
            // GenerateEntryObject. Before it is replaced, it is passed to DeleteNavigations.
            // Entries already attached to their competitor are left alone.
            if (Entry != null && (Entry.Competitor == null || !Entry.Competitor.SingleEntries.Contains(Entry)))
            {
                Entry?.DeleteNavigations();
            }
        }

        /// <summary>
        /// Generates the entry. If existing Entries exist, these will be returned
        /// </summary>
        /// <returns><c>true</c> if <see cref="Entry"/> has been generated or found, <c>false</c> if the <see cref="Class"/> must be selected</returns>
        private bool GenerateEntryObject()
        {
            // Runs first, so each call deals with the previous draft before choosing a new Entry.
            CleanUpEntryIfNeeded();

            if (Round == null || Competitor == null)
            {
                SetCurrentValue(EntryProperty, null);
                return false;
            }

            // Only single-event types get an entry; every other event type ends with Entry set to
            // null.
            if (EventTypeHelper.isSingleEvent(Round.Event.Type))
            {
                // There are three outcomes. With no entry for this round, a new draft is made and
                // false is returned. An entry with no heat group is reused and true is returned.
                // An entry that is already placed gives null and false.
                SingleEntry semp = Competitor.SingleEntries.FirstOrDefault(se => se.Round == Round);
                if (semp == null)
                {
                    // The draft knows its Serie, Round and Competitor but is added to neither
                    // collection until ApplyData.
                    SetCurrentValue(EntryProperty, new SingleEntry { Serie = Round.Serie, Round = Round, Competitor = Competitor });
                    return false;
                }

                if (semp.HeatGroup == null)
                {
                    SetCurrentValue(EntryProperty, semp);
                    return true;
                }
            }

            SetCurrentValue(EntryProperty, null);
            return false;
        }

        /// <summary>Identifies the <see cref="EntryType" /> dependency property.</summary>
        public static readonly DependencyProperty EntryTypeProperty = DependencyProperty.Register("EntryType", typeof(EntryType), typeof(ucLateSingleEntryRow), new PropertyMetadata(EntryType.NO));

        /// <summary>
        /// Gets or sets the <see cref="EntryType"/> of this <see cref="ucLateSingleEntryRow"/>
        /// </summary>
        public EntryType EntryType
        {
            // setClassItemSource filters by this value and ApplyData copies it into Entry.Type.
            // This class itself never sets it from cmbType. Its default is EntryType.NO.
            get => (EntryType)GetValue(EntryTypeProperty);
            set => SetValue(EntryTypeProperty, value);
        }

        private void cmbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared selection is ignored.
            if (cmbType.SelectedItem == null) return;

            // ReSharper disable once UnusedVariable
            EntryType et = (EntryType)cmbType.SelectedItem;
            // The class filter needs the competitor, and the class list needs the round's event.
            if (Competitor == null || Round == null) return;

            setClassItemSource(Round.Event);

        }

        /// <summary>
        /// Builds the class list from the EntryType property. NO keeps classes whose
        /// FitInCompetitor accepts the competitor. OC keeps classes of the competitor's gender or
        /// Mixed. Any other type keeps all the event's classes. For example, a female competitor
        /// with type OC and classes M, F and Mixed gets F and Mixed.
        /// </summary>
        public void setClassItemSource(Event ev)
        {

            // A null event leaves the current class list unchanged.
            if (ev == null) return;

            List<competition.Class> cls = new List<competition.Class>();
            if (EntryType == EntryType.NO)
            {
                ev.EventsClasses.Where(evcl => evcl.Class.FitInCompetitor(Competitor)).ForEach(evcl => cls.Add(evcl.Class));
            }
            else if (EntryType == EntryType.OC)
            {
                ev.EventsClasses.Where(evcl => evcl.Class.Gender == Competitor.Gender || evcl.Class.Gender == Gender.Mixed).ForEach(evcl => cls.Add(evcl.Class));
            }
            else
            {
                ev.EventsClasses.ToList().ForEach(evcl => cls.Add(evcl.Class));
            }

            //if nothing found, add first class
            if (Competitor.Type == CompetitorType.Team && Competitor.Gender == Gender.Mixed && !cls.Any())
            {
                cls.Add(ev.Classes.OrderBy(c => c.Order).FirstOrDefault());
            }


            // Wrapping the list in a ListCollectionView makes cmbClass.Items reflect it at once,
            // so the count check below sees the new list.
            cmbClass.ItemsSource = new ListCollectionView(cls);

            // A single option is selected automatically. Otherwise the entry's previous class is
            // kept if it is still offered. If not, focus goes to the combo so the user chooses.
            if (cmbClass.Items.Count == 1)
            {
                cmbClass.SelectedItem = cmbClass.Items[0];
            }
            else if (Entry?.Class != null && cls.Contains(Entry.Class))
            {
                cmbClass.SelectedItem = Entry.Class;
            }
            else
            {
                cmbClass.Focus();
            }
        }

        private void cmbClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections made during LoadData do not move focus.
            if (isLoading) return;

            if (Competitor == null) return;

            // Selecting all text lets the next keystrokes replace the old value.
            txtEntryValue.Focus();
            txtEntryValue.SelectAll();
        }

        /// <summary>
        /// Runs on any key, not only Enter, and moves focus to the value box just as a selection
        /// does.
        /// </summary>
        private void CmbClass_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (isLoading) return;

            if (Competitor == null) return;

            txtEntryValue.Focus();
            txtEntryValue.SelectAll();
        }

        /// <summary>
        /// The steps run in a fixed order: validate the choices, obtain the entry, confirm any
        /// squad move, write the fields, attach and place the entry, resize the heat group, handle
        /// relay members, save, raise EntryCreated, reset the view and send. All of the false
        /// returns happen before any field is written.
        /// </summary>
        public async Task<bool> ApplyData()
        {
            var hp = (HeatPositionItem) cmbHeatPosition.SelectedItem;

            // Each missing choice shows a localized message and returns false.
            if (hp == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_HeatPosition_selected"));
                return false; //no heatposition selected
            }

            if (Round == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_event_selected"));
                return false; //no event selected
            }

            Class cls = (Class) cmbClass.SelectedItem;
            if (cls == null)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_class_selected"));
                return false; //no class selected		                
            }


            // Entry can be null if a property changed since the last ResetView, so the entry is
            // generated again.
            if (Entry == null)
            {
                GenerateEntryObject(); //create Entry object
            }

            // Entry is still null when there is no round or competitor, the event is not a single
            // event, or the competitor is already placed in this round.
            if (Entry == null)
                return false; //no entry

            //only supported formats so far:
            if (Entry is MultiEntry)
                return false;

            // Team competitors, like MultiEntry above, are refused with no message shown.
            if (Competitor.Type == CompetitorType.Team)
                return false;

            // The entry already belongs to a different squad than the chosen position. Any answer
            // other than Yes stops before anything is changed.
            if (Entry.Squad != null && Entry.Squad != hp.HeatGroup.Squad)
            {
                if (MessageBox.Show(
                        String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_squad_move"), Entry.Competitor?.Name, Entry.Squad.Number, hp.HeatGroup?.Squad?.Number),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_squad_caption"), MessageBoxButton.YesNo)
                    != MessageBoxResult.Yes) 
                    return false;
            }


            Entry.Type = EntryType;
            Entry.Class = cls;

            // Pushes the value box's text into its bound source now. TextBox.Text bindings update
            // on lost focus by default, and Enter may be pressed without leaving the box. Any
            // exception here is swallowed.
            try
            {
                // ReSharper disable once CSharpWarnings::CS0219 
                BindingExpression x = BindingOperations.GetBindingExpression(txtEntryValue, TextBox.TextProperty);
               x.UpdateSource();
            }
            catch (Exception)
            {
            }

            // GenerateEntryObject only ever assigns SingleEntry values, and MultiEntry returned
            // earlier.
            SingleEntry se = (SingleEntry) Entry;
            
            // After it is added to the competitor, CleanUpEntryIfNeeded no longer treats the entry
            // as a draft. RebuildParentConnections runs only when the entry is newly added.
            Entry.Round.SingleEntries.AddIfNotExists(se);
            if(!Competitor.SingleEntries.Contains(se))
            {
                Competitor.SingleEntries.AddIfNotExists(se);
                se?.RebuildParentConnections();
            }

            // The position and sub-position come from the chosen item. The squad is set before the
            // heat group, and UpdateNavigation runs last.
            se.HeatPosition = hp.HeatPosition;
            se.HeatSubPosition = hp.HeatSubPosition;
            se.SetSquad(hp.HeatGroup.Squad);
            se.SetHeatGroup(hp.HeatGroup);
           se.UpdateNavigation();

            // For example, Size 6 with 6 entries, this one included, becomes 7, while Size 8 with
            // 3 entries stays 8. Run events keep their size unchanged.
            if (!EventTypeHelper.isRun(Round.Event.Type))
            {
                // For non-run events the heat group grows to at least one more than its current
                // entry count, and never shrinks. This keeps a free position available for the next late entry.
                se.HeatGroup.Size = Math.Max(se.HeatGroup.Size, se.HeatGroup.Entries.Count + 1);
            }

            if (se?.HeatGroup != null)
            {
                // Lets other views react to the new occupant of the heat group.
                GlobalListener.Instance.NotifyHeatgroupChanged(this, se?.HeatGroup);
            }

            // Collects entities besides the entry itself that must go out in the same network
            // send.
            List<EntityBase> additionalData = new List<EntityBase>();
            if (se.Competitor.Type == CompetitorType.Relay)
            {
                // With sending on close turned off, the dialog's changes are returned by
                // FinalizeChanges and sent together with the entry below.
                var relayMembersWindow = new wdRelayMembers(se) { FinalizeChangesAndSendToNetworkWhenClosed = false };
                Window wd = Parent as Window;
                // An owner is set only when the direct Parent is a Window.
                if (wd != null)
                {
                    relayMembersWindow.Owner = wd;
                }

                relayMembersWindow.ShowDialog();
                additionalData.AddRange(relayMembersWindow.FinalizeChanges());

                //add entry to next round but do not change and send yet, as the ui of the athlete may not be ready
                Round nextRound = se.Round.NextRound;
                if (nextRound != null)
                {
                    // For the next round, only the network data of the new entry is collected
                    // here.
                    var nextRoundEntry = se.CreateEntryForNextRound(nextRound);
                    if (nextRoundEntry != null)
                    {
                        additionalData.AddRange(nextRoundEntry.GetDataForNetwork(false));
                    }
                }
            }

            // A direct cast, so the application must implement INetworkApp.
            var netApp = (INetworkApp)Application.Current;
            // Short IDs are generated with this client's number before the save, so new entities
            // carry them when saved and sent.
            DataBaseHost?.CurrentCompetition.Serie.GenerateAllShortIDs(netApp.ClientShortNumber);
            DataBaseHost.DataBase.SaveChanges(true, false);
            OnEntryCreated(se);

            // The entry now has a heat group, so GenerateEntryObject clears Entry and the row
            // empties. The local `se` still holds the saved entry.
            ResetView();


            List<EntityBase> networkData = new List<EntityBase>();
            networkData.AddRange(se.GetDataForNetwork(false));
            networkData.AddRange(additionalData);
            // The heat group is sent as well, since its Size may have grown above.
            networkData.Add(se.HeatGroup);

            await netApp.SendDataAsync(networkData); //send completion happens later on athlete changes, as the ui of the athlete may not be ready
            return true;
        }

        private void EntryRow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void TxtEntryValue_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter only raises DataEntryFinished; it does not call ApplyData.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                OnDataEntryFinished();
            }
        }

        /// <summary>
        /// Event, when the data are processed and the control should close
        /// </summary>
        public event Action DataEntryFinished;

        /// <summary>
        /// Raises the <see cref="DataEntryFinished"/> event.
        /// </summary>
        protected virtual void OnDataEntryFinished()
        {
            DataEntryFinished?.Invoke();
        }

        /// <summary>
        /// Filled only by FillStartPositions; the setter is private.
        /// </summary>
        public ObservableList<HeatPositionItem> AvailableHeatPositions { get; private set; }

        public void FillStartPositions()
        {
            // The list is cleared every time, so with no round, or a heat group outside Squad, it
            // stays empty.
            AvailableHeatPositions.Clear();

            // When the flag is set, only HeatGroup is offered, and only if it belongs to the
            // current Squad. Otherwise every heat group of the round in Squad is offered, in
            // HeatNr order.
            if(OnlyPositionsInHeatGroup)
            {
                if (HeatGroup != null && HeatGroup.Squad == Squad)
                    FillHeatpositions(HeatGroup);
            }
            else if(Round != null)
            {
                foreach (var hg in Round.HeatGroups.Where(hg=>hg.Squad == Squad).OrderBy(hg => hg.HeatNr))
                {
                    FillHeatpositions(hg);
                }
            }

            // Preselects the first free slot in the current HeatGroup; otherwise the first item in
            // the list.
            var selected = AvailableHeatPositions.FirstOrDefault(hpi => hpi.HeatGroup == HeatGroup);
            if (selected != null)
            {
                cmbHeatPosition.SelectedItem = selected;
            }
            else
            {
                cmbHeatPosition.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Adds each free (position, sub-position) pair of the heat group. A pair is taken if any
        /// entry of the group already has exactly that pair. For run events, blocked lanes are
        /// skipped as well.
        /// </summary>
        private void FillHeatpositions(HeatGroup hg)
        {
            if (hg == null) return;

            Event ev = hg.Round.Event;
            var comp = ev?.Competition;
            bool isRun = EventTypeHelper.isRun(ev.Type);
            List<int> blockedMain = isRun ? ev.BlockedLanes : null;
            // Only run events in Double mode use the competition's RoundlaneDouble list, and only
            // when the competition has blocked lanes.
            List<int> blockedDouble = isRun && hg.Round.EffectiveSetMode == SetMode.Double && comp?.BlockedLanes != null ? comp.BlockedLanes[BlocklaneType.RoundlaneDouble] : null;

            // Sub-position 2 in Double mode checks the RoundlaneDouble list; every other slot
            // checks the event's blocked lanes.
            bool LaneBlocked(int lane, int subPos)
            {
                if (!isRun) return false;
                if (hg.Round.EffectiveSetMode == SetMode.Double && subPos == 2)
                    return blockedDouble != null && blockedDouble.Contains(lane);
                return blockedMain != null && blockedMain.Contains(lane);
            }

            // Single mode: lanes 1 to Size, each with sub-position 1. For example, Size 4 with
            // lane 2 taken and lane 3 blocked offers lanes 1 and 4.
            if (hg.Round.EffectiveSetMode == SetMode.Single)
            {
                for (var i = 1; i <= hg.Size; i++)
                {
                    if (LaneBlocked(i, 1))
                        continue;
                    if (!hg.Entries.Any(e => e.HeatPosition == i && e.HeatSubPosition == 1))
                    {
                        AvailableHeatPositions.Add(new HeatPositionItem { HeatGroup = hg, HeatPosition = i, HeatSubPosition = 1 });
                    }
                }
            }
            else if (hg.Round.EffectiveSetMode == SetMode.Double)
            {
                // Double mode: each lane gives two slots, in the order 1/1, 1/2, 2/1 and so on,
                // and each sub-position is checked against its own blocked list.
                for (var i = 1; i <= hg.Size; i++)
                {
                    for (var j = 1; j <= 2; j++)
                    {
                        if (LaneBlocked(i, j))
                            continue;
                        if (!hg.Entries.Any(e => e.HeatPosition == i && e.HeatSubPosition == j))
                        {
                            AvailableHeatPositions.Add(new HeatPositionItem { HeatGroup = hg, HeatPosition = i, HeatSubPosition = j });
                        }
                    }
                }
            }
            else
            {
                // Other modes swap the axes: HeatPosition is 1 or 2 and the sub-position runs from
                // 1 to Size, with no blocked-lane check. For example, Size 3 offers 1/1, 1/2, 1/3,
                // 2/1, 2/2 and 2/3.
                for (var i = 1; i <= 2; i++)
                {
                    for (var j = 1; j <= hg.Size; j++)
                    {
                        if (!hg.Entries.Any(e => e.HeatPosition == i && e.HeatSubPosition == j))
                        {
                            AvailableHeatPositions.Add(new HeatPositionItem { HeatGroup = hg, HeatPosition = i, HeatSubPosition = j });
                        }
                    }
                }
            }
        }


        private void CmbHeatPosition_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves on to the class combo only when it offers a choice; otherwise it moves
            // to the value box.
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                if (cmbClass.Items.Count > 1)
                {
                    cmbClass.Focus();
                }
                else
                {
                    txtEntryValue.Focus();
                }
            }
        }

        private void CmbHeatPosition_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Uses the same focus rule as the Enter key.
            if (cmbClass.Items.Count > 1)
            {
                cmbClass.Focus();
            }
            else
            {
                txtEntryValue.Focus();
            }
        }
    }

    /// <summary>
    /// One free slot offered by the heat position combo, together with the heat group it belongs
    /// to.
    /// </summary>
    public class HeatPositionItem
    {
        public HeatGroup HeatGroup { get; set; }
        public int HeatPosition { get; set; }
        public int HeatSubPosition { get; set; }

        public string Info
        {
            get
            {
                // An empty label while the heat group, round or event is missing.
                if (HeatGroup?.Round?.Event == null) return "";
                // Single mode shows "name - position". Other modes add the sub-position, for
                // example "name - 4/1".
                if (HeatGroup.Round.EffectiveSetMode == SetMode.Single)
                {
                    return HeatGroup.Name + " - " + HeatPosition;
                }

                return HeatGroup.Name + " - " + HeatPosition + "/" + HeatSubPosition;
            }
        }

        /// <summary>
        /// Returns Info, so the slot shows its label wherever it is turned into text.
        /// </summary>
        public override string ToString()
        {
            return Info;
        }
    }
}
