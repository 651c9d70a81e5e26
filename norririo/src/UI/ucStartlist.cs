using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using CsvHelper;
using GongSolutions.Wpf.DragDrop;
using MoreLinq;
using norririo.competition;
using norririo.competition.Events;
using norririo.competition.StartlistModes;
using norririo.Helpers;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI.Printing;
using WPFLocalizeExtension.Extensions;
using BRARETEC;
using BRARETEC.Core.Dispatcher;

namespace norririo.UI
{
    public partial class ucStartlist : ucNorririoBase, IDropTarget
    {
        public static readonly DependencyProperty ShowRegionProperty = DependencyProperty.Register(nameof(ShowRegion), typeof(bool),
            typeof(ucStartlist), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowTeamProperty = DependencyProperty.Register(nameof(ShowTeam), typeof(bool),
            typeof(ucStartlist), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowClassProperty = DependencyProperty.Register(nameof(ShowClass), typeof(bool),
            typeof(ucStartlist), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowExecutionInfoProperty = DependencyProperty.Register(nameof(ShowExecutionInfo), typeof(bool),
            typeof(ucStartlist), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowAllDataProperty = DependencyProperty.Register(nameof(ShowAllData), typeof(bool),
            typeof(ucStartlist), new PropertyMetadata(false));

        public static readonly DependencyProperty CurrentRoundItemProperty = DependencyProperty.Register(nameof(CurrentRoundItem), typeof(RoundItem),
            typeof(ucStartlist), new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentEntryValueSelectionProperty = DependencyProperty.Register(nameof(CurrentEntryValueSelection), typeof(EntryValueSelection),
            typeof(ucStartlist), new PropertyMetadata(EntryValueSelection.EntryValue));

        public bool ShowRegion
        {
            get { return (bool)GetValue(ShowRegionProperty); }
            set { SetValue(ShowRegionProperty, value); }
        }

        public bool ShowTeam
        {
            get { return (bool)GetValue(ShowTeamProperty); }
            set { SetValue(ShowTeamProperty, value); }
        }

        public bool ShowClass
        {
            get { return (bool)GetValue(ShowClassProperty); }
            set { SetValue(ShowClassProperty, value); }
        }

        public bool ShowExecutionInfo
        {
            get { return (bool)GetValue(ShowExecutionInfoProperty); }
            set { SetValue(ShowExecutionInfoProperty, value); }
        }

        public bool ShowAllData
        {
            get { return (bool)GetValue(ShowAllDataProperty); }
            set { SetValue(ShowAllDataProperty, value); }
        }

        public RoundItem CurrentRoundItem
        {
            get { return (RoundItem)GetValue(CurrentRoundItemProperty); }
            set { SetValue(CurrentRoundItemProperty, value); }
        }
        public EntryValueSelection CurrentEntryValueSelection
        {
            get { return (EntryValueSelection)GetValue(CurrentEntryValueSelectionProperty); }
            set { SetValue(CurrentEntryValueSelectionProperty, value); }
        }

        private readonly ObservableList<EntryItem> _entries;
        private readonly ObservableList<HeatGroupItem> _startlist;
        private readonly INetworkApp NetApp;
        private RoundItem _rounditem;
        private Entry _selectedEntry;
        private bool handleCheckChange = true;
        wdCancelableSplash splashWindow;

        #region OptionsUI

        private void butExportStartlist_Click(object sender, RoutedEventArgs e)
        {
            if (ucerss.CurrentRounditem != null)
            {
                var export = new List<StartlistExport>();
                // Rows are exported in heat, position and sub-position order. Entries without a
                // heat are left out.
                foreach (var r in ucerss.CurrentRounditem.SingleEntries.Where(c => c.HeatGroup != null).OrderBy(r => r.HeatGroup.HeatNr)
                    .ThenBy(r => r.HeatPosition).ThenBy(r => r.HeatSubPosition))
                    export.Add(new StartlistExport()
                    {
                        Event = r.Round.Event.NameWithClass,
                        Round = r.Round.Name,
                        HeatNumber = r.HeatGroup.HeatNr.ToString(),
                        Fullname = r.Competitor.Name,
                        HeatName = r.HeatGroup.Name,
                        Bib = r.Competitor.Bib,
                        Position = r.PositionForDisplay,
                        Firstname = r.Competitor.Firstname,
                        Infix = r.Competitor.Infix,
                        Lastname = r.Competitor.Lastname
                    });

                if (export.Any())
                {
                    try
                    {
                        System.Windows.Forms.SaveFileDialog sf = new System.Windows.Forms.SaveFileDialog();
                        sf.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist") + "|*.csv";
                        sf.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:save_startlist");
                        sf.CheckFileExists = false;
                        sf.OverwritePrompt = false;
                        var defaultName = ucerss.CurrentRounditem.Round.DetailName ?? "";
                        // Characters not allowed in file names are replaced by underscores in the
                        // suggested name.
                        defaultName = string.Join("_", defaultName.Split(Path.GetInvalidFileNameChars()));
                        sf.FileName = defaultName;
                        if (sf.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        {
                            return;
                        }

                        if (string.IsNullOrEmpty(sf.FileName))
                        {
                            return;
                        }

                        using (StreamWriter sw = new StreamWriter(sf.FileName, false))
                        {
                            using (var csvWriter = new CsvWriter(sw, CultureInfo.InvariantCulture, false))
                            {
                                csvWriter.WriteRecords(export);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, $"Unable to write Startlist CSV: {ex}", GlobalLogLevel.Error);
                    }
                }
            }
        }

        private async void butPrintStartlist_Click(object sender, RoutedEventArgs e)
        {
            if (ucerss.CurrentRounditem != null)
            {
                if (NetApp != null)
                {
                    // Entry IDs are generated before the data is sent over the network.
                    ucerss.CurrentRounditem.Round?.Serie?.GenerateSingleEntryIDs(NetApp.ClientShortNumber);
                }

                // Printing moves an early round on to DataEntrySTF. Later states are left as they
                // are.
                if (ucerss.CurrentRounditem.State <= RoundState.StartlistSet)
                {
                    ucerss.CurrentRounditem.State = RoundState.StartlistOfficial;
                }

                checkFollowUpQualification(ucerss.CurrentRounditem);
                CreateEntriesForNextRoundIfNeeded(ucerss.CurrentRounditem);
                await NetworkApp.SendDataAsync(ucerss.CurrentRounditem.GetDataForNetwork());
                UiPrintHelper.OpenPrint(PrintHost, ucerss.CurrentRounditem, PrintSelection.Executionlist);
            }
        }

        private async void ButResetStartlist_OnClick(object sender, RoutedEventArgs e)
        {
            if (cmbModes.SelectedItem == null)
            {
                return;
            }

            if (ucerss.CurrentRounditem == null)
            {
                return;
            }

            var ri = ucerss.CurrentRounditem;
            foreach (var en in ri.SingleEntries)
            {
                en.DeleteHeatGroupStart();
            }

            var isrun = ri.Round?.Event != null && EventTypeHelper.isRun(ri.Round.Event.Type);
            foreach (var hg in ri.HeatGroups)
            {
                hg.Entries.Clear();
                hg.State = HeatgroupState.HeatSet;
                if (!isrun || EventTypeHelper.isNonLaneRun(ri.Round.Event.Type))
                {
                    // After a reset, field events and runs without lanes keep one empty slot: Size
                    // = 0 + 1.
                    hg.Size = hg.Entries.Count + 1;
                }
            }

            SetHeatGroupsItemsSource();
            SetAvailableEntriesItemsSource();
            ri.State = RoundState.StartlistSetting;
            DatabaseHost.DataBase.SaveChanges();
            await GlobalListener.Instance.NotifyHeatgroupChanged(this, ri.HeatGroups);
            await NetworkApp.SendDataAsync(ri.GetDataForNetwork()).ConfigureAwait(false);
        }

        private async void Btn_setQualification_OnClick(object sender, RoutedEventArgs e)
        {
            if (cmbModes.SelectedItem == null)
            {
                return;
            }

            if (ucerss.CurrentRounditem == null)
            {
                return;
            }

            var ri = ucerss.CurrentRounditem;
            new wdRoundQualificationSettings {Owner = System.Windows.Application.Current.MainWindow, Round = ri.Round}.ShowDialog();
            await ri.Round.RecalcOnUpdate(false);
            await NetworkApp.SendDataAsync(ri.GetDataForNetwork()).ConfigureAwait(false);
        }

        private async void Btn_setHeights_OnClick(object sender, RoutedEventArgs e)
        {
            if (ucerss.CurrentRounditem == null)
            {
                return;
            }

            var ri = ucerss.CurrentRounditem;

            if (!ri.HeatGroups.Any())
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:heights_no_group_found"));
                return;
            }

            var wHE = new wdHeightEdit(ri);
            wHE.ShowDialog();
            // All results are created first, then ordered results are generated for every entry.
            ri.SingleEntries.ForEach(se =>
            {
                se.CreateResults();
                return;
            });
            ri.SingleEntries.ForEach(se =>
            {
                se.generateOrderedResults();
                return;
            });
            DatabaseHost.DataBase.SaveChanges();
            await GlobalListener.Instance.NotifyHeatgroupChanged(this, ri.HeatGroups);
            await NetworkApp.SendDataAsync(ri.GetDataForNetwork()).ConfigureAwait(false);
        }

        #endregion

        #region Manage HeatGroups

        private void butAddGroup_Click(object sender, RoutedEventArgs e)
        {
            if (_rounditem == null)
            {
                return;
            }

            _rounditem.Round.AddHeatGroup(_rounditem.Squad, _rounditem.Timeslot);
            SetHeatGroupsItemsSource();
            App.DataBase.SaveChanges();
        }

        private void butDeleteGroup_Click(object sender, RoutedEventArgs e)
        {
            HeatGroup hg = null;
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                if (fe.DataContext is CollectionViewGroup cVG)
                {
                    if (cVG.Name is HeatGroup hge)
                    {
                        hg = hge;
                    }
                }
            }

            if (hg == null)
            {
                return;
            }

            if (hg.Entries.Count > 0)
            {
                string msgText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_group_text");
                string msgCaption = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_group_text");
                if (EventTypeHelper.isRun(_rounditem.Round.Event.Type) && !EventTypeHelper.isEndurance(_rounditem.Round.Event.Type))
                {
                    msgText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_heat_text");
                    msgCaption = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_heat_text");
                }

                if (System.Windows.MessageBox.Show(msgText, msgCaption, MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                // A second confirmation appears when any entry in the heat already has a result.
                if (hg.RealCompetingSingleEntries.Any(enn => enn.BestValue > 0) &&
                    System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_hg_results_text"),
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_hg_results_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                // In later rounds, entries of a deleted heat are removed from the round.
                // First-round entries stay.
                if (_rounditem.Round != _rounditem.Round.Event.FirstRound)
                {
                    _rounditem.Round.SingleEntries.RemoveAll(se => hg.RealCompetingSingleEntries.Contains(se));
                }
            }
            else if (hg.IsPoolMerged &&
                     System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_hg_poolmerged_text"),
                         LocExtension.GetLocalizedValue<string>("norririo.resources:ui:delete_hg_poolmerged_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            _rounditem.Round.RemoveHeatGroup(hg);
            SetHeatGroupsItemsSource();
            SetAvailableEntriesItemsSource();
            App.DataBase.SaveChanges();
        }

        #endregion

        #region Entries

        public ObservableList<IStartlistMode> allModes { get; set; }

        private void FilterStartlistModeCombo()
        {
            if (_rounditem == null)
            {
                return;
            }

            if (_rounditem.Round == null)
            {
                return;
            }

            if (_rounditem.Round.Event == null)
            {
                return;
            }

            allModes.DefaultView.Filter = FilterModes;
            int index = 0;
            foreach (var item in allModes.DefaultView)
            {
                if (item is IStartlistMode mode)
                {
                    if (EventTypeHelper.isRun(_rounditem.Round.Event.Type))
                    {
                        if (mode.InternalName == _rounditem.Round.Event.Competition.DefaultStartlistMode)
                        {
                            break;
                        }
                    }
                    else if (mode.InternalName == _rounditem.Round.Event.Competition.DefaultTechStartlistMode)
                    {
                        break;
                    }
                }

                index++;
            }

            // The index counts up to the default mode. If no default is found, the index ends past
            // the last item.
            cmbModes.SelectedIndex = index;
        }

        private bool FilterModes(object obj)
        {
            if (((IStartlistMode)obj).isRoundApplicable(_rounditem.Round))
            {
                return true;
            }

            return false;
        }

        public ucStartlist()
        {
            _startlist = new ObservableList<HeatGroupItem>();
            _entries = new ObservableList<EntryItem>();
            allModes = new ObservableList<IStartlistMode>();
            // One instance of every IStartlistMode type in the assembly is created.
            foreach (var modeType in BRARETEC.Reflection.Reflector.GetTypesForInterface(typeof(IStartlistMode),
                Assembly.GetAssembly(typeof(IStartlistMode))))
            {
                allModes.Add((IStartlistMode)Activator.CreateInstance(modeType));
            }

            InitializeComponent();
            var lcv = new ListCollectionView(_startlist);
            lcv.GroupDescriptions.Add(new PropertyGroupDescription("HeatGroup"));
            dgStartlist.ItemsSource = lcv;
            dgEntries.ItemsSource = _entries.DefaultView;
            cmbModes.SelectedIndex = 0;
            cmbTarget.SelectedIndex = 0;
            // Heat order starts at index 2 and is reset to it whenever the round changes.
            cmbHeatOrder.SelectedIndex = 2;
            _entries.CollectionChanged += _entries_CollectionChanged;
            CurrentEntryValueSelection = EntryValueSelection.EntryValue;
            ucerss.RoundItemChanged += Ucerss_RoundItemChanged;
            ucerss.RoundStateChanged += Ucerss_RoundStateChanged;
            NetApp = System.Windows.Application.Current as INetworkApp;
            GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
            DatabaseHost.CurrentCompetitionChanged += App_CurrentCompetitionChanged;
        }

        /// <summary>
        /// The default mode is selected, and the Types handler moves to the new competition.
        /// </summary>
        private void App_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(DatabaseHost.CurrentCompetition?.DefaultStartlistMode))
            {
                var defStlMode = allModes.FirstOrDefault(am => am.InternalName == DatabaseHost.CurrentCompetition.DefaultStartlistMode);
                if (defStlMode != null)
                {
                    cmbModes.SelectedItem = defStlMode;
                }
            }

            if (e.OldValue != null)
            {
                e.OldValue.Types.CollectionChanged -= TypesOnCollectionChanged;
            }
            if (e.NewValue != null)
            {
                e.NewValue.Types.CollectionChanged += TypesOnCollectionChanged;
                setTeamVisibility();
            }
        }

        private void TypesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            setTeamVisibility();
        }

        private void setTeamVisibility()
        {
            if (DatabaseHost.CurrentCompetition == null)
            {
                return;
            }

            Competition c = DatabaseHost.CurrentCompetition;
            if (c.Types == null)
            {
                return;
            }

            // The team column shows for Team or Block competitions.
            if (c.Types.Contains(CompetitionType.Team_Competition) || c.Types.Contains(CompetitionType.Kids_Athletic_Competition))
            {
                ShowTeam = true;
            }
            else
            {
                ShowTeam = false;
            }
        }

        private void Ucerss_RoundStateChanged(RoundItem ri)
        {
            checkFollowUpQualification(ri);
            CreateEntriesForNextRoundIfNeeded(ri);
        }

        private void CreateEntriesForNextRoundIfNeeded(RoundItem ri)
        {
            // For relay events, next-round entries are created once the round is past Renewed.
            if (ri.State > RoundState.StartlistSet)
            { 
                if (ri?.Round?.Event != null)
                {
                    if (ri.Round.Event.IsRelayEvent)
                    { 
                        var nextRoundEntries = ri.Round.CreateEntriesForNextRound();
                        GlobalListener.Instance.NotifyNetwork("this", nextRoundEntries);
                    }
                }
            }
        }

        private void checkFollowUpQualification(RoundItem ri)
        {
            if (ri.State > RoundState.StartlistSet)
            {
                if (ri.Round.NextRound != null)
                {
                    if (ri.Round.NextRound != ri.Round)
                    {
                        // Qualification data is required only when a different next round exists.
                        if (EventTypeHelper.isRun(ri.Round.Event.Type))
                        {
                            if (ri.Round.Fastest == 0 && ri.Round.MinCompetitors == 0)
                            {
                                System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_qualification_data"));
                            }
                        }
                        else
                        {
                            if (ri.Round.MinCompetitors == 0)
                            {
                                System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_qualification_data"));
                            }
                        }
                    }
                }
            }
        }

        private async Task InstanceOnOnHeatgroupChanged(object sender, HeatgroupChangedEventArgs heatgroupChangedEventArgs)
        {
            if (!IsVisible)
            {
                return;
            }

            if (_rounditem == null)
            {
                return;
            }

            // Changes raised by this control are ignored, because it has already refreshed.
            if (sender == this)
            {
                return;
            }

            // Work from the listener runs on the UI thread, and only for heats of this round item.
            await Dispatcher.BeginInvoke((Action)(() =>
            {
                if (heatgroupChangedEventArgs.Heatgroup == null)
                {
                    if (heatgroupChangedEventArgs.HeatgroupCollection != null)
                    {
                        List<HeatGroup> schg = heatgroupChangedEventArgs.HeatgroupCollection.OfType<HeatGroup>().ToList();
                        if (_rounditem.HeatGroups.Any(hg => schg.Contains(hg)))
                        {
                            RefreshItemsSources();
                        }
                    }
                }
                else
                {
                    if (_rounditem.HeatGroups.Any(hg => hg == heatgroupChangedEventArgs.Heatgroup))
                    {
                        RefreshItemsSources();
                    }
                }

                return;
            }));
        }

        private void _entries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SetAvailableCompetitorsHeader();
        }

        private void SetAvailableCompetitorsHeader()
        {
            Round r = _rounditem.Round;
            string cnt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:available_competitors");
            cnt += ":  ";
            if (r.PreviousRound != null)
            {
                // In later rounds, the count is of entries whose qualification contains q in any
                // case.
                cnt += _entries.Count(ent => ent.Entry.Qualification != null && ent.Entry.Qualification.ToLower().Contains("q")).ToString();
            }
            else
            {
                cnt += _entries.Count(ent => ent.Entry.StartlistCheck).ToString();
            }

            cnt += " / " + _entries.Count.ToString();
            AvailableCompetitorsTileHeader.HeaderContent = cnt;
        }

        private void ucNorririoBase_Loaded(object sender, RoutedEventArgs e)
        {
            FilterStartlistModeCombo();
            if (IsVisible)
            {
                SetHeatGroupsItemsSource();
                SetAvailableEntriesItemsSource();
            }
        }
        private void ucNorririoBase_Unloaded(object sender, RoutedEventArgs e)
        {
            // Changes are saved on unload only if the last save is older than 30.
            DatabaseHost.DataBase.SaveChangesIfOlder(30);
        }

        private void RefreshItemsSources()
        {
            if (_rounditem == null)
            {
                return;
            }

            SetHeatGroupsItemsSource();
            SetAvailableEntriesItemsSource();
        }

        private void Ucerss_RoundItemChanged(RoundItem ri)
        {
            if (ri == null)
            {
                return;
            }

            // The handler is moved to the new round item so the old one stops updating the header.
            if (_rounditem != null)
            {
                _rounditem.PropertyChanged -= _rounditem_PropertyChanged;
            }

            _rounditem = ri;
            _rounditem.PropertyChanged += _rounditem_PropertyChanged;
            CurrentRoundItem = ri;
            cmbHeatOrder.SelectedIndex = 2;
            cb_freeInside.IsChecked = _rounditem.Round.Startlist_FreeInnerlane ?? false;
            FilterStartlistModeCombo();
            _checkEntrySelection();
            SetHeatGroupsItemsSource();
            SetAvailableEntriesItemsSource();
            // Start checks apply to the first round, and qualification columns to later rounds.
            if (_rounditem.Round.Event.FirstRound == _rounditem.Round)
            {
                dgtc_AutomaticCheck.Visibility = Visibility.Visible;

                dgtc_StartCheck.Visibility = Visibility.Visible;
                dgtc_StartCheckLeft.Visibility = Visibility.Visible;
                dgtc_Qualification.Visibility = Visibility.Collapsed;
                dgtc_Qualification_left.Visibility = Visibility.Collapsed;
            }
            else
            {
                dgtc_AutomaticCheck.Visibility = Visibility.Collapsed;

                dgtc_StartCheck.Visibility = Visibility.Collapsed;
                dgtc_StartCheckLeft.Visibility = Visibility.Collapsed;
                dgtc_Qualification.Visibility = Visibility.Visible;
                dgtc_Qualification_left.Visibility = Visibility.Visible;
            }

            if (_rounditem.Round.Event.IsRelayEvent || _rounditem.Round.Event.IsKiLaSingleTeamEvent)
            {
                dgtc_Yob_Left.Visibility = Visibility.Collapsed;
                dgtc_Yob_Right.Visibility = Visibility.Collapsed;

                dgtc_Bib_Left.Visibility = Visibility.Collapsed;
                dgtc_Bib_Right.Visibility = Visibility.Collapsed;

                tbManualLabel.Visibility = Visibility.Collapsed;
                tbManual.Visibility = Visibility.Collapsed;
            }
            else
            {
                dgtc_Yob_Left.Visibility = Visibility.Visible;
                dgtc_Yob_Right.Visibility = Visibility.Visible;

                dgtc_Bib_Left.Visibility = Visibility.Visible;
                dgtc_Bib_Right.Visibility = Visibility.Visible;

                tbManual.Visibility = Visibility.Visible;
                tbManualLabel.Visibility = Visibility.Visible;
            }

            if (EventTypeHelper.isRun(_rounditem.Round.Event.Type))
            {
                cmbTarget.Type = typeof(StartlistAutomaticTargetRunning);
            }
            else
            {
                cmbTarget.Type = typeof(StartlistAutomaticTargetTechnical);
            }

            cmbTarget.SelectedIndex = 0;
            chMarkAll.IsChecked = false;
        }

        private void _rounditem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_rounditem.StartlistCheckedEntriesCount))
            {
               SetAvailableCompetitorsHeader();
            }
        }

        private void SetAvailableEntriesItemsSource()
        {
            if (_rounditem == null)
            {
                return;
            }

            _entries.Clear();
            Round r = _rounditem.Round;
            // Later rounds take their available entries from the previous round.
            if (r.PreviousRound != null)
            {
                r = r.PreviousRound;
            }

            List<EntryItem> tempEnts = new List<EntryItem>();

            var ents = r.RealCompetingSingleEntries;
            if (_rounditem.Squad != null)
            {
                ents = ents.Where(se => se.Squad == _rounditem.Squad).ToList();
            }
            else if (_rounditem.Timeslot != null)
            {
                ents = ents.Where(se => se.Timeslot == _rounditem.Timeslot).ToList();
            }
            else
            {
                ents = ents.ToList();
            }

            // ReSharper disable PossibleUnintendedReferenceComparison
            if (_rounditem.Round == _rounditem.Round.Event.FirstRound)
                tempEnts = ents.Where(se => !_startlist.Any(sle => sle.Entry != null && sle.Entry == se)).Select(fe => new EntryItem()
                {
                    Entry = fe,
                    TargetRound = _rounditem
                }).ToList();
            else
                tempEnts = ents.Where(se => !_startlist.Any(sle => sle.Entry != null && sle.Entry.Competitor == se.Competitor)).Select(fe => new EntryItem()
                {
                    Entry = fe,
                    TargetRound = _rounditem
                }).ToList();

            // ReSharper restore PossibleUnintendedReferenceComparison
            _entries.Add(_sortEntriesBySelection(tempEnts));
        }

        private List<EntryItem> _sortEntriesBySelection(List<EntryItem> tempEnts)
        {
            switch (CurrentEntryValueSelection)
            {
                case EntryValueSelection.EntryValue:
                    if (EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
                    {
                        // Runs sort ascending and field events descending. Entries with a value
                        // near zero (below 0.0001) go last in both cases. For example, runs with
                        // 12.1, 0 and 11.9 give 11.9, 12.1, 0.
                        return tempEnts.OrderBy(ent => ent.Entry.EntryValue < 0.0001).ThenBy(e => e.Entry.EntryValue).ToList();
                    }
                    return tempEnts.OrderBy(ent => ent.Entry.EntryValue < 0.0001).ThenByDescending(e => e.Entry.EntryValue).ToList();

                case EntryValueSelection.MultiPoints:
                    return tempEnts.OrderByDescending(e => e.Entry.ParentMultiPoints).ToList();

                case EntryValueSelection.SwissAthletics:
                    return tempEnts.OrderBy(e => e.Entry.SwissAthleticsChampionshipOrder).ToList();

                case EntryValueSelection.PreviousRound:
                    return tempEnts.OrderBy(e => e.Entry.QualificationOrder).ToList();

                case EntryValueSelection.WorldAthletics:
                    return tempEnts.OrderBy(e => e.Entry.GetWorldAthleticsQualificationOrder(_rounditem.Round)).ToList();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        private List<SingleEntry> _sortEntriesBySelection(List<SingleEntry> tempEnts)
        {
            switch (CurrentEntryValueSelection)
            {
                case EntryValueSelection.EntryValue:
                    if (EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
                    {
                        return tempEnts.OrderBy(ent => ent.EntryValue < 0.0001).ThenBy(e => e.EntryValue).ToList();
                    }
                    return tempEnts.OrderBy(ent => ent.EntryValue < 0.0001).ThenByDescending(e => e.EntryValue).ToList();

                case EntryValueSelection.MultiPoints:
                    return tempEnts.OrderByDescending(e => e.ParentMultiPoints).ToList();

                case EntryValueSelection.SwissAthletics:
                    return tempEnts.OrderBy(e => e.SwissAthleticsChampionshipOrder).ToList();

                case EntryValueSelection.PreviousRound:
                    return tempEnts.OrderBy(e => e.QualificationOrder).ToList();

                case EntryValueSelection.WorldAthletics:
                    return tempEnts.OrderBy(e => e.GetWorldAthleticsQualificationOrder(_rounditem.Round)).ToList();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void tbManual_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key != Key.Return || e.Key != Key.Return)
            {
                return;
            }

            if (_startlist.Count == 0)
            {
                if (_rounditem == null)
                {
                    return;
                }

                string msgText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_groups_found_text");
                string msgCaption = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_groups_found_caption");
                if (EventTypeHelper.isRun(_rounditem.Round.Event.Type))
                {
                    msgText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_heats_found_text");
                    msgCaption = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_heats_found_caption");
                }

                if (System.Windows.MessageBox.Show(msgText, msgCaption, MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                _rounditem.Round.AddHeatGroup(_rounditem.Squad, _rounditem.Timeslot);
                SetHeatGroupsItemsSource();
                App.DataBase.SaveChanges();
            }

            tbManual.SelectAll();
            HeatGroupItem hg = null;
            HeatGroupItem selectedItem = null;
            if (dgStartlist.SelectedItem != null)
            {
                selectedItem = dgStartlist.SelectedItem as HeatGroupItem;
            }

            // An empty bib moves the cursor to the next free position instead of placing anyone.
            if (string.IsNullOrWhiteSpace(tbManual.Text))
            {
                SelectNextFreeStartPosition(selectedItem, true);
                return;
            }
            else
            {
                selectedItem = SelectNextFreeStartPosition(selectedItem);
                if (selectedItem == null)
                {
                    System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_free_position"));
                    return;
                }

                CompetitorType compType = CompetitorType.Single;
                if (_rounditem.Round.Event.IsRelayEvent)
                    compType = CompetitorType.Relay;
                // The bib is first looked up among available entries. After that the search covers
                // entries of other squads or timeslots, and finally any competitor of the matching
                // type.
                EntryItem origEntryItem = _entries.Where(ee => ee.Entry?.Competitor?.Bib != null).FirstOrDefault(ee => ee.Entry.Competitor.Bib == tbManual.Text);
                if (origEntryItem != null)
                {
                    SingleEntry en = origEntryItem.Entry;
                    // Later rounds place a new entry created for this round, and the list item is
                    // updated to point to it.
                    if (_rounditem.Round != _rounditem.Round.Event.FirstRound)
                    {
                        en = en.CreateEntryForNextRound(_rounditem.Round);
                        origEntryItem.Entry = en;
                    }

                    hg = SetEntryManuallyInNextFreeStartPosition(origEntryItem.Entry, selectedItem);
                    ClearSetEntry(origEntryItem);
                    SelectNextFreeStartPosition(hg);
                }
                else
                {
                    var se = _rounditem.Round.RealCompetingSingleEntries.FirstOrDefault(
                        s => s.Squad != null && s.Squad != _rounditem.Squad && s.Competitor?.Bib != null && s.Competitor.Bib == tbManual.Text);
                    var divingentry = _rounditem.Round.RealCompetingSingleEntries.FirstOrDefault(
                        s => s.Timeslot != null && s.Timeslot != _rounditem.Timeslot && s.Competitor?.Bib != null && s.Competitor.Bib == tbManual.Text);

                    if (se != null)
                    {
                        if (se.HeatGroup != null)
                        {
                            System.Windows.MessageBox.Show(
                                string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_already_set_in_other_squad"), se.Competitor?.Name,
                                    se.Squad.Name), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_squad_caption"));
                            return;
                        }

                        if (System.Windows.MessageBox.Show(
                                string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_squad_move"), se.Competitor?.Name,
                                    se.Squad.Number, _rounditem.Squad?.Number),
                                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_squad_caption"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // The original squad is kept so it can be restored when no free position
                        // is found.
                        SquadStart origSquad = se.Squad;
                        se.SetSquad(_rounditem.Squad);
                        se.Timeslot = _rounditem.Timeslot;
                        hg = SetEntryManuallyInNextFreeStartPosition(se, selectedItem);
                        SelectNextFreeStartPosition(hg);
                        if (hg != null)
                        {
                            se.UpdateNavigation();
                        }
                        else
                        {
                            se.SetSquad(origSquad);
                        }
                    }
                    else if (divingentry != null)
                    {
                        if (divingentry.HeatGroup != null)
                        {
                            System.Windows.MessageBox.Show(
                                string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_already_set_in_other_timeslot"), divingentry.Competitor?.Name,
                                    divingentry.Squad?.Name), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_timeslot_caption"));
                            return;
                        }

                        if (System.Windows.MessageBox.Show(
                                string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_timeslot_move"), divingentry.Competitor?.Name,
                                    divingentry.Timeslot.ToString(), _rounditem.Timeslot.ToString()),
                                LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_in_other_timeslot_caption"), MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                        {
                            return;
                        }

                        // The original timeslot is kept so it can be restored when placement
                        // fails.
                        Timeslot origTimeslot = divingentry.Timeslot;
                        divingentry.Timeslot = _rounditem.Timeslot;
                        hg = SetEntryManuallyInNextFreeStartPosition(divingentry, selectedItem);
                        SelectNextFreeStartPosition(hg);
                        if (hg != null)
                        {
                            divingentry.UpdateNavigation();
                        }
                        else
                        {
                            divingentry.Timeslot = origTimeslot;
                        }
                    }
                    else if (App.CurrentCompetition.Competitors.Any(c => c.Bib == tbManual.Text && c.Type == compType))
                    {
                        Competitor comp = App.CurrentCompetition.Competitors.FirstOrDefault(c => c.Bib == tbManual.Text && c.Type == compType);
                        if (_startlist.Any(s => s.Entry != null && s.Entry.Competitor != null && s.Entry.Competitor == comp))
                        {
                            System.Windows.MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_competitor_already_set"), comp.Name));
                            return;
                        }

                        if (System.Windows.MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_bib_submission_competitor_found_text"), comp.Name),
                            LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_bib_submission_competitor_found_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            // The new entry is added as a late entry with entry value 0. The class
                            // is chosen from the team class, then the best-fitting class, and
                            // finally the event's first class.
                            SingleEntry en = new SingleEntry(comp.Serie);
                            en.EntryValue = 0;
                            en.Competitor = comp;
                            en.Round = _rounditem.Round;
                            en.Round.SingleEntries.AddIfNotExists(en);
                            en.SetSquad(_rounditem.Squad);
                            en.Timeslot = _rounditem.Timeslot;
                            en.Type = EntryType.NO;
                            if (_rounditem.Round.Event.Parents.Any(p => p.Parent.IsTeamEvent))
                            {
                                if (comp.TeamClass != null && en.Round.Classes.Contains(comp.TeamClass))
                                {
                                    en.Class = comp.TeamClass;
                                }
                            }

                            if (en.Class == null)
                                en.Class = en.Round.Event.GetBestFittingClass(en.Competitor);

                            if (en.Class == null)
                            {
                                en.Type = EntryType.OC;
                                en.Class = en.Round.Event.Classes.First();
                            }

                            en.Type = en.Round.Event.GetBestFittingEntryType(en.Competitor);
                            en.Fee = FeeType.Normal;

                            hg = SetEntryManuallyInNextFreeStartPosition(en, selectedItem);
                            SelectNextFreeStartPosition(hg);

                            if (hg != null)
                            {
                                en.CreateResults();
                                en.UpdateNavigation();
                                INetworkApp networkApp = (INetworkApp)System.Windows.Application.Current;
                                App.CurrentCompetition.Serie.GenerateAllShortIDs(networkApp.ClientShortNumber);
                                en.RebuildParentConnections();
                                en.SetTypeByParents();
                            }
                            else
                            {
                                // The entry could not be placed, so its navigations are removed
                                // again.
                                en.DeleteNavigations();
                            }
                        }
                    }
                    else
                    {
                        System.Windows.MessageBox.Show(
                            string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_bib_not_found"), tbManual.Text));
                        return;
                    }
                }
            }

            if (hg?.HeatGroup != null)
            {
                GlobalListener.Instance.NotifyHeatgroupChanged(this, hg?.HeatGroup);
            }

            // Para point tables need the parent connections rebuilt after placement.
            if (hg != null && hg.Entry != null && ParaPointtableId.IsParaPointtableId(_rounditem.Round.Event.PointtableId))
            {
                hg.Entry.RebuildParentConnections();
            }

            tbManual.Text = "";
            tbManual.SelectAll();
            CheckAllWarnings();
        }

        private HeatGroupItem SetEntryManuallyInNextFreeStartPosition(SingleEntry entry, HeatGroupItem selectedPosition = null)
        {
            // The search starts at the selected row. Because IndexOf(null) is -1 when nothing is
            // selected, the search then starts at the first row.
            HeatGroupItem hg =
                _startlist.FirstOrDefault(ss => _startlist.IndexOf(ss) >= _startlist.IndexOf(selectedPosition) && ss.Entry == null);
            if (hg == null)
            {
                return hg;
            }

            hg.Entry = entry;
            entry.SetHeatGroup(hg.HeatGroup);
            entry.HeatPosition = hg.HeatPosition;
            entry.HeatSubPosition = hg.HeatSubPosition;

            // In field events and runs without lanes, the group grows so there is always one free
            // slot: Size = entries + 1. Positions are then compacted to 1..n. For example, 3
            // entries give Size 4.
            if (!EventTypeHelper.isRun(hg.HeatGroup.Round.Event.Type) || EventTypeHelper.isNonLaneRun(hg.HeatGroup.Round.Event.Type))
            {
                hg.HeatGroup.Size = hg.HeatGroup.Entries.Count + 1;
                reorderHeatGroup(hg.HeatGroup);
                SetHeatGroupsItemsSource();
            }

            return hg;
        }

        private HeatGroupItem SelectNextFreeStartPosition(HeatGroupItem currentPosition, bool force = false)
        {
            if (_startlist.Count == 0)
            {
                return null;
            }

            // The position is found by group and position values, not by reference, because
            // SetHeatGroupsItemsSource rebuilds every row.
            int currentIndex = -1;
            if (currentPosition != null)
                currentIndex = _startlist.FindIndex(c => c.HeatGroup == currentPosition.HeatGroup && c.HeatPosition == currentPosition.HeatPosition &&
                                                         c.HeatSubPosition == currentPosition.HeatSubPosition);
            if (currentIndex < 0)
            {
                currentIndex = 0;
                currentPosition = _startlist[0];
            }
            else if (force)
            {
                if (currentIndex == _startlist.Count - 1)
                {
                    currentIndex = 0;
                    currentPosition = _startlist[0];
                }
                else if (currentPosition.Entry == null)
                {
                    currentPosition = _startlist[++currentIndex];
                }
            }

            // The search prefers a free, unblocked row in the same heat, then any later free row,
            // then any free row from the start.
            HeatGroupItem hg = _startlist.FirstOrDefault(ss => _startlist.IndexOf(ss) >= currentIndex && !ss.BlockedLane && ss.HeatGroup == currentPosition?.HeatGroup && ss.Entry == null);
            if (hg == null)
            {
                hg = _startlist.FirstOrDefault(ss => _startlist.IndexOf(ss) >= currentIndex && !ss.BlockedLane && ss.Entry == null);
            }

            if (hg == null)
            {
                hg = _startlist.FirstOrDefault(ss => ss.Entry == null && !ss.BlockedLane);
            }

            if (hg != null)
            {
                dgStartlist.SelectedItem = hg;
            }

            if (hg != null)
            {
                dgStartlist.ScrollIntoView(hg);
            }

            return hg;
        }

        private void ClearSetEntry(EntryItem origEntryItem)
        {
            if (origEntryItem != null)
            {
                // In the first round an entry is removed directly. In later rounds every entry of
                // the same competitor in this event is removed, because the available list comes
                // from the previous round.
                if (_rounditem.Round == _rounditem.Round.Event.FirstRound)
                {
                    _entries.Remove(origEntryItem);
                }
                else
                {
                    var removeList = _entries.Where(ee => ee.Entry.Competitor == origEntryItem.Entry?.Competitor && ee.Entry.Round.Event == origEntryItem.Entry?.Round.Event);
                    _entries.RemoveAll(e => removeList.Contains(e));
                }
            }
        }

        private async void btn_checkQualificationOverview_OnClick(object sender, RoutedEventArgs e)
        {
            new Entries.wdQualificationOverview(_rounditem.Round.PreviousRound) {Owner = System.Windows.Application.Current.MainWindow}.ShowDialog();

            await App.SendDataAsync(_rounditem.Round.PreviousRound?.GetRoundDataForNetwork()).ConfigureAwait(false);
        }

        #endregion

        #region Events

        private async void btn_PullDigiregman_Click(object sender, RoutedEventArgs e)
        {
            await App.PullDigiRegman();
        }

        private void CmbModes_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _checkEntrySelection();
            SetAvailableEntriesItemsSource();
        }

        private void but_EventSettings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_rounditem == null)
                {
                    return;
                }

                if (_rounditem.Round == null)
                {
                    return;
                }

                if (_rounditem.Round.Event == null)
                {
                    return;
                }

                var ev = _rounditem.Round.Event;
                if (EventTypeHelper.isEndurance(ev.Type))
                {
                    new wdEnduranceEventSettings(ev) {Owner = App.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner}.ShowDialog();
                }
                else if (ev.IsKiLaSingleEvent)
                {
                    new Competition_Setup.KiLa.wdKiLaSingleEventSettings(ev) {Owner = App.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner}.ShowDialog();
                }
                else
                {
                    new wdEventSettings(ev) {Owner = App.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner}.ShowDialog();
                }

                App.DataBase.SaveChanges();
                foreach (var hg in _rounditem.HeatGroups)
                {
                    // Heats grow to the lane count. They shrink only when no entry sits in a lane
                    // above the new count.
                    if (hg.Size < ev.AvailableLanes)
                    {
                        hg.Size = ev.AvailableLanes;
                    }

                    if (hg.Size > ev.AvailableLanes)
                    {
                        var hgRemoveable = true;
                        // Each lane above AvailableLanes is checked for an occupying entry.
                        for (var lane = ev.AvailableLanes + 1; lane <= hg.Size; lane++)
                        {
                            if (hg.Entries.FirstOrDefault(ent => ent.HeatPosition == lane) != null)
                            {
                                hgRemoveable = false;
                            }
                        }

                        if (hgRemoveable)
                        {
                            hg.Size = ev.AvailableLanes;
                        }
                    }
                }

                ObservableList<EntityBase> sendList = new ObservableList<EntityBase>();
                sendList.Add(ev);
                sendList.Add(ev.IntermediateTimes);
                foreach (var r in ev.Rounds)
                {
                    sendList.AddIfNotExists(r.GetRoundDataForNetwork());
                }

                GlobalListener.Instance.NotifyNetwork("this", sendList);
                App.ScheduleProvider.SetSchedulerItems(true);
                SetAvailableEntriesItemsSource();
                SetHeatGroupsItemsSource();
                FilterStartlistModeCombo();
            }
            catch (Exception exc)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, exc.ToString(), GlobalLogLevel.Error);
            }
        }

        #endregion

        #region ContentMethods

        public void DragOver(IDropInfo dropInfo)
        {
            FrameworkElement dragFrameworkElement = (FrameworkElement)dropInfo.DragInfo.VisualSource;
            FrameworkElement targetFrameworkElement = (FrameworkElement)dropInfo.VisualTarget;
            if (dragFrameworkElement == null || targetFrameworkElement == null)
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            // Rows without an entry cannot be dragged from the start list.
            if (dragFrameworkElement == dgStartlist)
            {
                if (((HeatGroupItem)dropInfo.Data).Entry == null)
                {
                    dropInfo.DropTargetAdorner = null;
                    dropInfo.Effects = DragDropEffects.None;
                    return;
                }
            }

            // Dropping from the start list onto the entry list removes the entry from its heat.
            if (dragFrameworkElement == dgStartlist && targetFrameworkElement == dgEntries)
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.Move;
                return;
            }

            if (dropInfo.TargetGroup == null)
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            if (dropInfo.TargetItem == null)
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            // An entry from the available list can only be dropped on an empty row.
            if (((HeatGroupItem)dropInfo.TargetItem).Entry != null && dragFrameworkElement == dgEntries)
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                return;
            }

            if (dropInfo.TargetItem is HeatGroupItem hgiTarget && dropInfo.Data is HeatGroupItem hgiData)
            {
                // In field events, moving an entry to an empty row of its own group is refused.
                // Drop has the same check.
                if (EventTypeHelper.isTechnicalEvent(hgiTarget.HeatGroup.Round.Event.Type))
                {
                    if (hgiTarget.Entry == null)
                    {
                        if (hgiTarget.HeatGroup == hgiData.HeatGroup)
                        {
                            dropInfo.DropTargetAdorner = null;
                            dropInfo.Effects = DragDropEffects.None;
                            return;
                        }
                    }
                }
            }

            dropInfo.DropTargetAdorner = typeof (NorririoHightlightAdorner);
            dropInfo.Effects = DragDropEffects.Move;
        }

        public void Drop(IDropInfo dropInfo)
        {
            FrameworkElement dragFrameworkElement = (FrameworkElement)dropInfo.DragInfo.VisualSource;
            FrameworkElement targetFrameworkElement = (FrameworkElement)dropInfo.VisualTarget;
            HeatGroupItem targetGroupItem = null;
            HeatGroup origHeatGroupTarget = null;

            if (targetFrameworkElement == dgEntries)
            {
                targetGroupItem = dropInfo.Data as HeatGroupItem;
                if (targetGroupItem == null)
                    return;
                var en = targetGroupItem.Entry;
                if (CurrentRoundItem.Round.Event.Competition.AllowDuplicateEntries && _entries.Any(ei => ei.Entry == en))
                {
                    return;
                }

                // Every row that shows this entry is cleared before it is taken out of the heat.
                _startlist.Where(slhgi => slhgi.Entry == en).ForEach(ss => ss.Entry = null);
                HeatGroup origHeatGroup = en.HeatGroup;
                en.StartlistCheck = true;
                en.DeleteHeatGroupStart(true);
                _entries.Add(new EntryItem {Entry = en});
                if (!EventTypeHelper.isRun(en.Round.Event.Type) || EventTypeHelper.isNonLaneRun(en.Round.Event.Type))
                {
                    if (origHeatGroup != null)
                    {
                        origHeatGroup.Size = origHeatGroup.Entries.Count + 1;
                        reorderHeatGroup(origHeatGroup);
                    }

                    SetHeatGroupsItemsSource();
                }

                if (en.HasParaGuides)
                {
                    SetHeatGroupsItemsSource();
                }

                SetAvailableEntriesItemsSource();
                CheckAllWarnings();
            }

            if (targetFrameworkElement == dgStartlist)
            {
                targetGroupItem = dropInfo.TargetItem as HeatGroupItem;
                SingleEntry origEntryTarget = targetGroupItem.Entry;
                if (dropInfo.Data is HeatGroupItem gridItemData)
                {
                    // The source heat is recorded before the swap, so both heats can be reported
                    // as changed.
                    origHeatGroupTarget = gridItemData.Entry.HeatGroup;
                    if (EventTypeHelper.isTechnicalEvent(gridItemData.HeatGroup.Round.Event.Type))
                    {
                        if (targetGroupItem.Entry == null)
                        {
                            if (targetGroupItem.HeatGroup == gridItemData.HeatGroup)
                            {
                                return;
                            }
                        }
                    }

                    // The two entries swap positions and groups. The entry in the target row, if
                    // there is one, takes the dragged row's position.
                    gridItemData.Entry.SetHeatGroup(targetGroupItem.HeatGroup);
                    gridItemData.Entry.HeatSubPosition = targetGroupItem.HeatSubPosition;
                    gridItemData.Entry.HeatPosition = targetGroupItem.HeatPosition;
                    if (targetGroupItem.Entry != null)
                    {
                        targetGroupItem.Entry.HeatSubPosition = gridItemData.HeatSubPosition;
                        targetGroupItem.Entry.HeatPosition = gridItemData.HeatPosition;
                        targetGroupItem.Entry.SetHeatGroup(gridItemData.HeatGroup);
                    }

                    targetGroupItem.Entry = gridItemData.Entry;
                    gridItemData.Entry = origEntryTarget;
                    if (origHeatGroupTarget != null)
                    {
                        GlobalListener.Instance.NotifyHeatgroupChanged(this, origHeatGroupTarget);
                    }

                    if (gridItemData?.Entry?.HeatGroup != null)
                    {
                        GlobalListener.Instance.NotifyHeatgroupChanged(this, gridItemData?.Entry?.HeatGroup);
                    }

                    if (!EventTypeHelper.isRun(targetGroupItem.Entry.Round.Event.Type) || EventTypeHelper.isNonLaneRun(targetGroupItem.Entry.Round.Event.Type))
                    {
                        // Size is the larger of the highest used position and entries + 1. For
                        // example, positions 1, 2 and 5 give max(5, 4) = 5, so a gap is not lost.
                        int origSize = targetGroupItem.HeatGroup.Entries.OrderBy(e => e.HeatPosition).Select(e => e.HeatPosition).LastOrDefault();
                        int newSize = targetGroupItem.HeatGroup.Entries.Count + 1;
                        targetGroupItem.HeatGroup.Size = origSize > newSize ? origSize : newSize;
                        int origSize2 = gridItemData.HeatGroup.Entries.OrderBy(e => e.HeatPosition).Select(e => e.HeatPosition).LastOrDefault();
                        int newSize2 = gridItemData.HeatGroup.Entries.Count + 1;
                        gridItemData.HeatGroup.Size = origSize2 > newSize2 ? origSize2 : newSize2;
                        SetHeatGroupsItemsSource();
                    }

                    if (targetGroupItem.Entry.ParaGuides != null && targetGroupItem.Entry.ParaGuides.Any())
                    {
                        SetHeatGroupsItemsSource();
                    }

                    CheckAllWarnings();
                }
                else
                {
                    EntryItem ei = dropInfo.Data as EntryItem;
                    SingleEntry en = ei?.Entry;
                    if (targetGroupItem.Entry != null || en == null)
                    {
                        return;
                    }

                    // Entries from the previous round are copied into this round before placement.
                    if (_rounditem.Round != _rounditem.Round.Event.FirstRound)
                    {
                        en = en.CreateEntryForNextRound(_rounditem.Round);
                    }

                    ClearSetEntry(ei);
                    targetGroupItem.Entry = en;
                    en.SetHeatGroup(targetGroupItem.HeatGroup);
                    en.HeatPosition = targetGroupItem.HeatPosition;
                    en.HeatSubPosition = targetGroupItem.HeatSubPosition;
                    if (!EventTypeHelper.isRun(en.Round.Event.Type) || EventTypeHelper.isNonLaneRun(en.Round.Event.Type))
                    {
                        targetGroupItem.HeatGroup.Size = targetGroupItem.HeatGroup.Entries.Count + 1;
                        SetHeatGroupsItemsSource();
                    }

                    en.CreateResults();
                    en.UpdateNavigation();
                    INetworkApp networkApp = (INetworkApp)System.Windows.Application.Current;
                    App.CurrentCompetition.Serie.GenerateAllShortIDs(networkApp.ClientShortNumber);
                    en.RebuildParentConnections();
                    en.SetTypeByParents();
                    if (en.ParaGuides != null && en.ParaGuides.Any())
                    {
                        SetHeatGroupsItemsSource();
                    }
                }

                CheckAllWarnings();
            }

            if (targetGroupItem?.HeatGroup != null)
            {
                GlobalListener.Instance.NotifyHeatgroupChanged(this, targetGroupItem?.HeatGroup);
            }
        }

        private void reorderHeatGroup(HeatGroup hg)
        {
            var i = 1;
            // Positions are renumbered 1..n in their current order, which closes gaps. For
            // example, 2, 5 and 7 become 1, 2 and 3.
            foreach (var e in hg.Entries.OrderBy(e => e.HeatPosition))
            {
                e.HeatPosition = i++;
            }
        }

        private void SetHeatGroupsItemsSource()
        {
            List<HeatGroupItem> temphgi = new List<HeatGroupItem>();
            if (_rounditem == null)
            {
                return;
            }

            if (_rounditem.Round == null)
            {
                return;
            }

            if (_rounditem.Round.Event == null)
            {
                return;
            }

            // Old rows are unsubscribed before the list is cleared, so that rows which are no
            // longer shown drop their subscriptions.
            foreach (HeatGroupItem hgi in _startlist)
            {
                hgi.Unsubscribe();
            }

            _startlist.Clear();
            if (_rounditem.Round.EffectiveSetMode == SetMode.Single || _rounditem.Round.EffectiveSetMode == SetMode.Mass || (_rounditem.Round.EffectiveSetMode > SetMode.Mass && _rounditem.Round.EffectiveSetMode != SetMode.SimpleMultiSetting))
            {
                foreach (HeatGroup singleHeatGroup in _rounditem.HeatGroups.OrderBy(h => h.HeatNr))
                {
                    // IN, OutIn and the setting modes after Mass but SimpleMultiSetting build one row
                    // per lane: HeatPosition is the lane and HeatSubPosition is always 1. For
                    // example, a heat of Size 8 gives rows (1,1) to (8,1).
                    for (int j = 1; j <= singleHeatGroup.Size; j++)
                    {
                        temphgi.Add(new HeatGroupItem {HeatGroup = singleHeatGroup, HeatPosition = j, HeatSubPosition = 1});
                    }
                }
            }
            else if (_rounditem.Round.EffectiveSetMode == SetMode.Double || _rounditem.Round.EffectiveSetMode == SetMode.SimpleMultiSetting)
            {
                // ParaOI gives each lane two rows, and so does SimpleMultiSetting (its double slots).
                foreach (HeatGroup singleHeatGroup in _rounditem.HeatGroups.OrderBy(h => h.HeatNr))
                {
                    for (int j = 1; j <= singleHeatGroup.Size; j++)
                    {
                        // ParaOI gives each lane two rows, sub-position 1 and 2. CheckBlockedLanes
                        // tests sub-position 2 against the visually impaired blocked-lane list.
                        for (int vi = 1; vi <= 2; vi++)
                        {
                            temphgi.Add(new HeatGroupItem {HeatGroup = singleHeatGroup, HeatPosition = j, HeatSubPosition = vi});
                        }
                    }
                }
            }
            else
            {
                foreach (HeatGroup singleHeatGroup in _rounditem.HeatGroups.OrderBy(h => h.HeatNr))
                {
                    // In all other set modes the axes swap. HeatPosition takes only 1 and 2, and
                    // HeatSubPosition runs up to Size. For example, Size 4 gives 8 rows: (1,1) to
                    // (1,4), then (2,1) to (2,4).
                    for (int j = 1; j <= 2; j++)
                    {
                        for (int innerandouter = 1; innerandouter <= singleHeatGroup.Size; innerandouter++)
                        {
                            temphgi.Add(new HeatGroupItem {HeatGroup = singleHeatGroup, HeatPosition = j, HeatSubPosition = innerandouter});
                        }
                    }
                }
            }

            // Only the first entry matched to a row keeps it. A second entry with the same group
            // and position stays off the grid.
            foreach (SingleEntry en in _rounditem.Round.RealCompetingSingleEntries.Where(ee => ee.HeatGroup != null))
            {
                var hgi = temphgi.FirstOrDefault(s => s.HeatGroup == en.HeatGroup && en.HeatPosition == s.HeatPosition && en.HeatSubPosition == s.HeatSubPosition);
                if (hgi != null && hgi.Entry == null)
                {
                    hgi.Entry = en;
                }

                if (hgi != null && en.ParaGuides != null && en.ParaGuides.Any())
                {
                    // The guide takes the row next to the athlete, one position up or down
                    // depending on GuidePositionRight. CheckGuidesAvailable later looks for this
                    // row by matching its ParaGuides list.
                    var guidePosition = hgi.Entry.GuidePositionRight ? hgi.HeatPosition + 1 : hgi.HeatPosition - 1;
                    var guideHGI = temphgi.Where(s => s.HeatGroup == hgi.HeatGroup && s.HeatPosition == guidePosition).FirstOrDefault();
                    var guideHgi = guideHGI;

                    if (guideHgi != null && guideHgi.ParaGuides == null)
                    {
                        // A guide row is marked only if at least one guide has a last name, so an
                        // empty guide record leaves the neighbouring row free.
                        if (en.ParaGuides.Any(g => !string.IsNullOrWhiteSpace(g.Lastname)))
                        {
                            guideHgi.ParaGuides = en.ParaGuides.ToList();
                        }
                    }
                }
            }

            // The rows are added in one batch after they are all built and filled, and only then
            // are the warnings recomputed against the new rows.
            _startlist.Add(temphgi);
            CheckAllWarnings();
        }

        private void chMarkAll_Checked(object sender, RoutedEventArgs e)
        {
            // Mark-all applies only to the first round. Later rounds take their entries from
            // qualification.
            if (_rounditem.Round != _rounditem.Round.Event.FirstRound)
            {
                return;
            }

            try
            {
                // The per-entry Checked handlers are muted during the bulk change. The finally
                // block turns them back on and runs a single recalculation.
                this.handleCheckChange = false;
                System.Windows.Controls.CheckBox ch = sender as System.Windows.Controls.CheckBox;
                if (ch.IsChecked != null && (bool)ch.IsChecked)
                {
                    // If any entry is flagged Start, only those entries are marked. Otherwise
                    // every entry without warnings is marked. Wildcards and the two unconfirmed
                    // waiting-list states are never marked automatically.
                    if (_entries.Any(en => en.Entry.Start))
                    {
                        foreach (EntryItem entry in _entries.Where(en => en.Entry.Start && !en.StartlistWarnings))
                        {
                            if (!entry.Entry.Wildcard && entry.Entry.WaitinglistStatus != EntryWaitinglistStatus.Waitinglist &&
                                entry.Entry.WaitinglistStatus != EntryWaitinglistStatus.Declined)
                            {
                                entry.Entry.StartlistCheck = true;
                            }
                        }
                    }
                    else
                    {
                        foreach (EntryItem entry in _entries.Where(en => !en.StartlistWarnings))
                        {
                            if (!entry.Entry.Wildcard && entry.Entry.WaitinglistStatus != EntryWaitinglistStatus.Waitinglist &&
                                entry.Entry.WaitinglistStatus != EntryWaitinglistStatus.Declined)
                            {
                                entry.Entry.StartlistCheck = true;
                            }
                        }
                    }
                }
                else
                {
                    foreach (EntryItem entry in _entries)
                    {
                        entry.Entry.StartlistCheck = false;
                    }
                }
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                this.handleCheckChange = true;
                chStart_Checked(this, null);
            }
        }

        private void chStart_Checked(object sender, RoutedEventArgs e)
        {
            // This flag is cleared while mark-all changes many checkboxes, so the heat count is
            // recalculated once in the finally block instead of once per entry.
            if (!handleCheckChange)
                return;
            int perHGLaneCount = _rounditem.Round.Event.AvailableStartingSpotsWithBlockedLanes;
            // Field events and runs without lanes always need just one heat. Only lane runs
            // compute a count from the checked entries.
            int neededHeats = 1;
            if (EventTypeHelper.isRun(_rounditem.Round.Event.Type) && !EventTypeHelper.isNonLaneRun(_rounditem.Round.Event.Type))
            {
                var checkedEntriesCount = _entries.Where(ee => ee.Entry.GetStartListStartCheck(_rounditem.Round)).Count();
                int paraGuidesCount = 0;
                if (_rounditem.Round.Event.Classes.Any(c => c.IsVisualImpaired))
                {
                    paraGuidesCount = _entries.Where(ee => ee.Entry.GetStartListStartCheck(_rounditem.Round)).Where(c => c.Entry.HasParaGuides).Count();
                }

                int alreadyFilledCount = _startlist.Where(ss => ss.Entry != null || !ss.ParaGuides.IsNullOrEmtpy()).Count();
                // The count of needed heats includes checked entries, one extra lane per guided
                // entry, and rows already filled. For example, 10 checked, 2 guided and 3 filled
                // with 8 spots per heat gives ceil(15/8) = 2 heats.
                neededHeats = (int)Math.Ceiling((double)(checkedEntriesCount + paraGuidesCount + alreadyFilledCount) / perHGLaneCount);
            }

            if (neededHeats > _rounditem.HeatGroups.Count())
            {
                while (neededHeats > _rounditem.HeatGroups.Count())
                {
                        _rounditem.Round.AddHeatGroup(_rounditem.Squad, _rounditem.Timeslot);
                }

                SetHeatGroupsItemsSource();
            }
            else if (neededHeats < _rounditem.HeatGroups.Count())
            {
                // Heats are only removed when every heat of the round item has the same squad and
                // timeslot. Otherwise a heat from another split could be deleted.
                if (_rounditem.HeatGroups.Any(h => h.Timeslot != _rounditem.Timeslot) || _rounditem.HeatGroups.Any(h => h.Squad != _rounditem.Squad))
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Tried to remove Heatgroup but detected TS/SQ split", GlobalLogLevel.Error);
                    return;
                }

                // Only empty heats are removed, starting with the highest heat number. The loop
                // stops when the count fits or no empty heat is left.
                var hg = _rounditem.Round.HeatGroups.Where(h => h.Entries.Count == 0).OrderByDescending(h => h.HeatNr).FirstOrDefault();
                while (neededHeats < _rounditem.HeatGroups.Count() && hg != null)
                {
                    _rounditem.Round.RemoveHeatGroup(hg);
                    SetHeatGroupsItemsSource();
                    hg = _rounditem.Round.HeatGroups.Where(h => h.Entries.Count == 0).OrderByDescending(h => h.HeatNr).FirstOrDefault();
                }
            }
        }

        private void chStart_Unchecked(object sender, RoutedEventArgs e)
        {
            chStart_Checked(sender, e);
        }

        private async void butSetStartlist_Click(object sender, RoutedEventArgs e)
        {
            if (cmbModes.SelectedItem == null)
            {
                return;
            }

            if (ucerss.CurrentRounditem == null)
            {
                return;
            }

            var riCurrent = ucerss.CurrentRounditem;
            var stlMode = (IStartlistMode)cmbModes.SelectedItem;
            List<RoundItem> rLst = new List<RoundItem>();
            ObservableList<RoundItem> changedRoundsToComplete = new ObservableList<RoundItem>();
            rLst.Add(riCurrent);
            if (cmbTarget.SelectedIndex != 0)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_set_all_events_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_set_all_events_caption"),
                    MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }

                // When the target is not the current round only, the same start list is applied to
                // every round of the same kind (run or field). A round is included only if it is a
                // first round, has not reached DataEntrySTF and has no entries in heats yet.
                foreach (var rd in App.CurrentCompetition.SingleRounds.Where(
                    rd => EventTypeHelper.isRun(rd.Round.Event.Type) == EventTypeHelper.isRun(riCurrent.Round.Event.Type)))
                {
                    if (rd.Round != riCurrent.Round || rd.Timeslot != riCurrent.Timeslot || rd.Squad != riCurrent.Squad)
                    {
                        if (rd.State < RoundState.StartlistOfficial && rd.Round.Event.FirstRound == rd.Round)
                        {
                            if (rd.SingleEntries.All(en => en.HeatGroup == null))
                            {
                                rLst.Add(rd);
                            }
                        }
                    }
                }
            }

            foreach (var ri in rLst)
            {
                List<SingleEntry> seLst = new List<SingleEntry>();
                List<SingleEntry> tempEnts = new List<SingleEntry>();
                // Entries already in heats are kept in the list, so the mode sees them together
                // with the new entries.
                seLst.AddRange(ri.Round.RealCompetingSingleEntries.Where(ce => ce.HeatGroup != null));
                if (ri.Round.PreviousRound != null)
                {
                    // In later rounds, qualified entries become entries for this round through
                    // CreateEntryForNextRound. AddIfNotExists keeps each of them once.
                    seLst.AddRange(_entries.Where(en => en.Entry.HasQualification).Select(enn => enn.Entry));
                    seLst = _sortEntriesBySelection(seLst);
                    foreach (SingleEntry en in seLst)
                    {
                        tempEnts.AddIfNotExists(en.CreateEntryForNextRound(ri.Round));
                    }
                }
                else
                {
                    if (cmbTarget.SelectedIndex != 0)
                    {
                        var ses = ri.RealCompetingSingleEntries;
                        if (ri.Squad != null)
                        {
                            ses = ses.Where(se => se.Squad == ri.Squad).ToList();
                        }
                        else if (ri.Timeslot != null)
                        {
                            ses = ses.Where(se => se.Timeslot == ri.Timeslot).ToList();
                        }

                        seLst.AddRange(ses);
                    }
                    else
                    {
                        foreach (SingleEntry en in _entries.Where(en => en.Entry.StartlistCheck).Select(enn => enn.Entry))
                        {
                            seLst.AddIfNotExists(en);
                        }
                    }

                    tempEnts = _sortEntriesBySelection(seLst);
                }

                if (tempEnts.Count > 0)
                {
                    changedRoundsToComplete.AddIfNotExists(ri);
                }

                if (EventTypeHelper.isRun(ri.Round.Event.Type) && !EventTypeHelper.isNonLaneRun(ri.Round.Event.Type))
                {
                    // A lane run with no lanes is rejected here. Without this check the
                    // heat-adding loop below could never finish.
                    if (ri.Round.Event.AvailableLanes < 1)
                    {
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist_no_availableLanes"));
                        return;
                    }

                    // A heat holds AvailableLanes entries in IN mode and the one-row-per-lane modes
                    // after Mass, and twice that in the other set modes, as the rows built in
                    // SetHeatGroupsItemsSource. For example, 8 lanes in OutIn gives 16 per heat.
                    var modulo = ri.Round.Event.AvailableLanes;
                    if (ri.Round.EffectiveSetMode != SetMode.Single && (ri.Round.EffectiveSetMode <= SetMode.Mass || ri.Round.EffectiveSetMode == SetMode.SimpleMultiSetting))
                    {
                        modulo *= 2;
                    }

                    if (ri.Round.Event.Competition.ContainsParaAthletics)
                    {
                        // With para athletics, each guided entry counts twice. Heats are added
                        // until entries plus guides fit into heat count times modulo.
                        while (tempEnts.Count(ee => ee.Squad == ri.Squad && ee.Timeslot == ri.Timeslot) +
                               tempEnts.Count(ee => ee.Squad == ri.Squad && ee.Timeslot == ri.Timeslot && ee.HasParaGuides) >
                               ri.Round.HeatGroups.Count(hg => hg.Squad == ri.Squad && hg.Timeslot == ri.Timeslot) * modulo)
                        {
                            ri.Round.AddHeatGroup(ri.Squad, ri.Timeslot, true);
                        }
                    }
                    else
                    {
                        while (tempEnts.Count(ee => ee.Squad == ri.Squad && ee.Timeslot == ri.Timeslot) >
                               ri.Round.HeatGroups.Count(hg => hg.Squad == ri.Squad && hg.Timeslot == ri.Timeslot) * modulo)
                        {
                            ri.Round.AddHeatGroup(ri.Squad, ri.Timeslot, true);
                        }
                    }
                }
                else
                {
                    // must be tech
                    if (ri.Squad != null)
                    {
                        if (ri.Round.HeatGroups.Where(h => h.Squad == ri.Squad).Count() == 0)
                        {
                            ri.Round.AddHeatGroup(ri.Squad, ri.Timeslot, true);
                        }
                    }
                    else if (ri.Timeslot != null)
                    {
                        if (ri.Round.HeatGroups.Where(h => h.Timeslot == ri.Timeslot).Count() == 0)
                        {
                            ri.Round.AddHeatGroup(ri.Squad, ri.Timeslot, true);
                        }
                    }
                    else if (ri.Round.HeatGroups.Count == 0)
                    {
                        ri.Round.AddHeatGroup(ri.Squad, ri.Timeslot, true);
                    }
                }

                ri.Round.Startlist_FreeInnerlane = (bool)cb_freeInside.IsChecked;
                ri.Round.Startlist_Heatorder = (HeatOrder)cmbHeatOrder.SelectedItem;
                ri.Round.Startlist_Mode = stlMode;
                var destinationHg = ri.Round.HeatGroups.Where(hg => hg.Squad == ri.Squad && hg.Timeslot == ri.Timeslot).OrderBy(hg => hg.HeatNr).ToList();
                try
                {
                    // Only entries from this round item's squad and timeslot are passed on,
                    // together with its heats in heat-number order.
                    stlMode.SetHeatGroups(ri.Round, ri.Squad, ri.Timeslot, tempEnts.Where(ee => ee.Squad == ri.Squad && ee.Timeslot == ri.Timeslot).ToList(), destinationHg);
                }
                catch (StartlistModeException exs)
                {
                    if (exs.SetModeUnsupported != null)
                    {
                        MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlistmode_exception_setmode"),
                            LocExtension.GetLocalizedValue<string>($"norririo.resources:ui:SetMode_{exs.SetModeUnsupported.Value}")));
                    }
                    else if (exs.LanesUnsupported != null)
                    {
                        MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlistmode_exception_lanes"),
                            exs.LanesUnsupported.Value));
                    }
                    else
                    {
                        MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlistmode_exception_general"));
                    }

                    return;
                }

                // The mode that was used becomes the competition default for runs or for field
                // events, and FilterStartlistModeCombo selects it next time.
                if (EventTypeHelper.isRun(ri.Round.Event.Type))
                {
                    App.CurrentCompetition.DefaultStartlistMode = stlMode.InternalName;
                }
                else
                {
                    App.CurrentCompetition.DefaultTechStartlistMode = stlMode.InternalName;
                }

                ri.State = RoundState.StartlistSet;
                INetworkApp networkApp = (INetworkApp)System.Windows.Application.Current;
                // Short IDs are generated before results are created, so new entries carry IDs
                // before they go out over the network.
                App.CurrentCompetition.Serie.GenerateAllShortIDs(networkApp.ClientShortNumber);
                foreach (var se in tempEnts)
                {
                    se.CreateResults();
                    se.UpdateNavigation();
                    se.RebuildParentConnections();
                    se.SetTypeByParents();
                }

                // Team calculation helper entries need results as well, even though they are not
                // placed in heats.
                foreach (var se in ri.TeamCalcHelperSingleEntries)
                {
                    se.CreateResults();
                }

                await GlobalListener.Instance.NotifyHeatgroupChanged(this, ri.HeatGroups);
            }

            App.DataBase.SaveChanges();
            // The prompt to complete rounds appears only when rounds other than the current one
            // changed.
            if (changedRoundsToComplete.Count > 1 || changedRoundsToComplete.Count == 1 && changedRoundsToComplete.FirstOrDefault() != riCurrent)
            {
                if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:set_all_roundstate_caption"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:set_all_roundstate_title"),
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    foreach (var ri in changedRoundsToComplete)
                    {
                        ri.State = RoundState.StartlistOfficial;
                        try
                        {
                            if (NetApp != null)
                            {
                                ri.Round?.Serie?.GenerateSingleEntryIDs(NetApp.ClientShortNumber);
                            }

                            await ri.Round.RecalcOnUpdate(true);
                        }
                        catch (Exception exc)
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, exc.ToString(), GlobalLogLevel.Error);
                        }

                        await NetworkApp.SendDataAsync(ri.GetDataForNetwork());
                    }
                }
            }

            SetHeatGroupsItemsSource();
            SetAvailableEntriesItemsSource();
            App.DataBase.SaveChanges();
        }

        #endregion

        private void Txt_HgTime_OnKeyDown(object sender, KeyEventArgs e)
        {
            var key = e.Key;
        }

        private void dg_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_rounditem == null || !_rounditem.Round.Event.IsRelayEvent) return;
            SingleEntry en = null;
            if (sender is System.Windows.Controls.DataGrid)
            {
                System.Windows.Controls.DataGrid dg = sender as System.Windows.Controls.DataGrid;
                var hgi = dg.SelectedItem as HeatGroupItem;
                if (hgi == null)
                {
                    return;
                }

                en = hgi.Entry;
            }
            else if (sender is C1.WPF.DataGrid.C1DataGrid dg)
            {
                en = (dg.SelectedItem as EntryItem)?.Entry;
            }

            if (en != null)
            {
                if (en.Competitor.Type != CompetitorType.Single && en.Round.Event.IsRelayEvent)
                {
                    wdRelayMembers we = new wdRelayMembers(en);
                    norririo.Helpers.WindowHelper.SetDefaultWindowStartupLocation(we);
                    we.ShowDialog();
                }
            }
        }

        private void btn_EntryEdit_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.Button btn = (System.Windows.Controls.Button)sender;
            if (btn.Tag is Entry)
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                _selectedEntry = (Entry)btn.Tag;
                ucEntries ucEnt = ((App)System.Windows.Application.Current).wdMain.ForceDisplaySwitch(typeof(ucEntries)) as ucEntries;
                if (ucEnt == null)
                {
                    return;
                }

                DispatcherHelper.DoEvents();
                if (_selectedEntry.Competitor.Type == CompetitorType.Single)
                {
                    ucEnt.txtFilterCompetitors.Text = "";
                    ucEnt.tcCompetitorTab.IsSelected = true;
                    ucEnt.lbCompetitors.ScrollIntoView(_selectedEntry.Competitor);
                    ucEnt.lbCompetitors.SelectedItem = _selectedEntry.Competitor;
                    if (!_selectedEntry.IsFirstRoundEntry)
                    {
                        ucEnt.ucCompetitorsentryeditor.ShowDetails = true;
                    }

                    ucEnt.ucCompetitorsentryeditor.lbEntries.ScrollIntoView(_selectedEntry);
                    ucEnt.ucCompetitorsentryeditor.lbEntries.SelectedItem = _selectedEntry;
                }
                else if (_selectedEntry.Competitor.Type == CompetitorType.Relay)
                {
                    ucEnt.txtFilterRelays.Text = "";
                    ucEnt.tcRelayTab.IsSelected = true;
                    ucEnt.lbRelays.SelectedItem = _selectedEntry.Competitor;
                    ucEnt.lbRelays.ScrollIntoView(_selectedEntry.Competitor);
                    if (!_selectedEntry.IsFirstRoundEntry)
                    {
                        ucEnt.ucRelayssentryeditor.ShowDetails = true;
                    }

                    ucEnt.ucRelayssentryeditor.lbEntries.ScrollIntoView(_selectedEntry);
                    ucEnt.ucRelayssentryeditor.lbEntries.SelectedItem = _selectedEntry;
                }
                else if (_selectedEntry.Competitor.Type == CompetitorType.Team)
                {
                    ucEnt.txtFilterTeams.Text = "";
                    ucEnt.tcTeamTab.IsSelected = true;
                    ucEnt.lbTeams.SelectedItem = _selectedEntry.Competitor;
                    ucEnt.lbTeams.ScrollIntoView(_selectedEntry.Competitor);
                    ucEnt.ucTeamsentryeditor.ShowDetails = true;
                    ucEnt.ucTeamsentryeditor.lbEntries.ScrollIntoView(_selectedEntry);
                    ucEnt.ucTeamsentryeditor.lbEntries.SelectedItem = _selectedEntry;
                }

                DispatcherHelper.DoEvents();
                System.Windows.Input.Mouse.OverrideCursor = null;
            }
        }

        private void Btn_Timetable_OnClick(object sender, RoutedEventArgs e)
        {
            App.wdMain.ForceDisplaySwitch(typeof(ucListSchedule));
        }

        private void _checkEntrySelection()
        {
            if (App == null)
            {
                return;
            }

            if (_rounditem == null)
            {
                return;
            }

            if (_rounditem.Round == null)
            {
                return;
            }

            if (_rounditem.Round.Event == null)
            {
                return;
            }

            // if autoselection is not possible, reset to default
            var stlMode = cmbModes.SelectedItem as IStartlistMode;
            if (stlMode != null)
            {
                // A mode may force a value selection. Otherwise the first round sorts by entry
                // value and later rounds by previous-round order.
                var selectedConstraints = stlMode.forcedEntryValueSelection(_rounditem.Round);
                if (selectedConstraints != null)
                {
                    CurrentEntryValueSelection = selectedConstraints.Value;
                } else if (_rounditem.Round.Event.FirstRound == _rounditem.Round)
                {
                    CurrentEntryValueSelection = EntryValueSelection.EntryValue;
                } else
                {
                    CurrentEntryValueSelection = EntryValueSelection.PreviousRound;
                }
            }
            else if (_rounditem.Round.Event.FirstRound == _rounditem.Round)
            {
                CurrentEntryValueSelection = EntryValueSelection.EntryValue;
            } else
            {
                CurrentEntryValueSelection = EntryValueSelection.PreviousRound;
            }

            dgtc_PreRoundResultRight.Visibility = Visibility.Collapsed;
            dgtcEntryValueLeft.Visibility = Visibility.Collapsed;
            dgtc_EntryValueRight.Visibility = Visibility.Collapsed;
            dgtc_MultiPointsValueLeft.Visibility = Visibility.Collapsed;
            dgtc_MultiPointsValueRight.Visibility = Visibility.Collapsed;
            dgtc_SwissAthleticsChampionshipOrderLeft.Visibility = Visibility.Collapsed;
            dgtc_SwissAthleticsChampionshipOrderRight.Visibility = Visibility.Collapsed;
            dgtc_WorldAthleticsQualificationRight.Visibility = Visibility.Collapsed;
            dgtc_WorldAthleticsQualificationLeft.Visibility = Visibility.Collapsed;
            dgtcPursuitStartTimeTextLeft.Visibility = Visibility.Collapsed;

            // Pursuit runs show only the start time column.
            if (_rounditem.Round.Event.IsPursuitRun)
            {
                dgtcPursuitStartTimeTextLeft.Visibility = Visibility.Visible;
                return;
            }

            switch (CurrentEntryValueSelection)
            {
                case EntryValueSelection.EntryValue:
                    dgtc_EntryValueRight.Visibility = Visibility.Visible;
                    dgtcEntryValueLeft.Visibility = Visibility.Visible;
                    break;
                case EntryValueSelection.MultiPoints:
                    dgtc_MultiPointsValueLeft.Visibility = Visibility.Visible;
                    dgtc_MultiPointsValueRight.Visibility = Visibility.Visible;
                    break;
                case EntryValueSelection.SwissAthletics:
                    dgtc_SwissAthleticsChampionshipOrderLeft.Visibility = Visibility.Visible;
                    dgtc_SwissAthleticsChampionshipOrderRight.Visibility = Visibility.Visible;
                    break;
                case EntryValueSelection.PreviousRound:
                    dgtc_PreRoundResultRight.Visibility = Visibility.Visible;
                    dgtcEntryValueLeft.Visibility = Visibility.Visible;
                    break;
                case EntryValueSelection.WorldAthletics:
                    dgtc_WorldAthleticsQualificationRight.Visibility = Visibility.Visible;
                    dgtc_WorldAthleticsQualificationLeft.Visibility = Visibility.Visible;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void CheckNeighborhood()
        {
            if (!EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
            {
                return;
            }

            HeatGroupItem l, r, current;
            for (int i = 0; i < _startlist.Count; i++)
            {
                l = null;
                r = null;
                current = null;
                if (i - 1 >= 0)
                {
                    l = _startlist[i - 1];
                }

                if (i + 1 <= _startlist.Count - 1)
                {
                    r = _startlist[i + 1];
                }
                else
                {
                    r = null;
                }

                current = _startlist[i];
                if (current.Entry != null)
                {
                    if (_rounditem != null && _rounditem.Round.Event.IsPartOfTeamEvent)
                    {
                        // In team events, neighbours are compared by team, otherwise by club. A
                        // match only counts when both rows are in the same heat.
                        if ((l?.Entry?.Competitor?.Team != null && l.Entry.Competitor.Team == current.Entry?.Competitor?.Team && l.Entry.HeatGroup == current.Entry.HeatGroup) ||
                            (r?.Entry?.Competitor?.Team != null && r.Entry.Competitor.Team == current.Entry?.Competitor?.Team && r.Entry.HeatGroup == current.Entry.HeatGroup))
                        {
                            current.SameClubAsNeighbor = true;
                        }
                        else
                        {
                            current.SameClubAsNeighbor = false;
                        }
                    }
                    else
                    {
                        if (l?.Entry != null && l.Entry.Competitor?.Club == current.Entry.Competitor?.Club && l.Entry.HeatGroup == current.Entry.HeatGroup ||
                            r?.Entry != null && r.Entry.Competitor?.Club == current.Entry.Competitor?.Club && r.Entry.HeatGroup == current.Entry.HeatGroup)
                        {
                            current.SameClubAsNeighbor = true;
                        }
                        else
                        {
                            current.SameClubAsNeighbor = false;
                        }
                    }
                }
                else
                {
                    current.SameClubAsNeighbor = false;
                }
            }
        }

        private void CheckAllWarnings()
        {
            CheckGuidesAvailable();
            CheckNeighborhood();
            CheckSameClubHeat();
            CheckMembercount();
            CheckTeamWarnings();
            CheckBlockedLanes();
        }

        private void CheckGuidesAvailable()
        {
            if (!EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
            {
                return;
            }

            foreach (var hg in _startlist.GroupBy(sl => sl.HeatGroup))
            {
                foreach (var hgi in hg)
                {
                    if (hgi.Entry != null && hgi.Entry.ParaGuides != null && hgi.Entry.ParaGuides.Any())
                    {
                        var pgList = hgi.Entry.ParaGuides.ToList();
                        // The warning clears only when an empty row in the same heat holds the
                        // same guide list.
                        if (hg.Any(c => c.ParaGuides != null && c.ParaGuides.Any() && c.ParaGuides.SequenceEqual(pgList) && c.Entry == null))
                        {
                            hgi.GuideMissingWarning = false;
                        }
                        else
                        {
                            hgi.GuideMissingWarning = true;
                        }
                    }
                    else
                    {
                        hgi.GuideMissingWarning = false;
                    }
                }
            }
        }

        private void CheckSameClubHeat()
        {
            if (!EventTypeHelper.isRun(CurrentRoundItem.Round.Event.Type))
            {
                return;
            }

            foreach (var hg in _startlist.GroupBy(sl => sl.HeatGroup))
            {
                foreach (var hgi in hg)
                {
                    if (hgi.Entry != null && hgi.Entry.Competitor.Club != null)
                    {
                        if (hg.Count(h => h.Entry != null && h.Entry.Competitor?.Club == hgi.Entry.Competitor.Club) > 1)
                        {
                            hgi.SameClubInHeat = true;
                        }
                        else
                        {
                            hgi.SameClubInHeat = false;
                        }
                    }
                    else
                    {
                        hgi.SameClubInHeat = false;
                    }
                }
            }
        }

        private void CheckBlockedLanes()
        {
            foreach (var hgi in _startlist)
            {
                // Sub-position 2 in ParaOI uses the visually impaired blocked lanes. All other
                // rows use the event's blocked lanes.
                if (_rounditem.Round.EffectiveSetMode == SetMode.Double && hgi.HeatSubPosition == 2)
                {
                    if (_rounditem.Round.Event.Competition.BlockedLanes[BlocklaneType.RoundlaneDouble]!= null)
                    {
                        hgi.BlockedLane = _rounditem.Round.Event.Competition.BlockedLanes[BlocklaneType.RoundlaneDouble].Contains(hgi.HeatPosition);
                        if (hgi.BlockedLane && (hgi.Entry != null || hgi.ParaGuides != null))
                        {
                            hgi.BlockedLaneWithEntry = true;
                        }
                        else
                        {
                            hgi.BlockedLaneWithEntry = false;
                        }
                    }
                }
                else
                {
                    if (_rounditem.Round.Event.BlockedLanes != null)
                    {
                        hgi.BlockedLane = _rounditem.Round.Event.BlockedLanes.Contains(hgi.HeatPosition);
                        if (hgi.BlockedLane && (hgi.Entry != null || hgi.ParaGuides != null))
                        {
                            hgi.BlockedLaneWithEntry = true;
                        }
                        else
                        {
                            hgi.BlockedLaneWithEntry = false;
                        }
                    }
                }
            }
        }

        private void CheckTeamWarnings()
        {
            foreach (var hgi in _startlist)
            {
                if (hgi.Entry == null)
                {
                    hgi.TeamStartWarning = false;
                    continue;
                }

                if (hgi.Entry.Round.Event.IsKiLaSingleTeamEvent)
                {
                    hgi.TeamStartWarning = false;
                    continue;
                }
                    
                hgi.TeamStartWarning = false;
                var teamRelations = hgi.Entry.getTeamRelations();
                if (!teamRelations.Any())
                {
                    hgi.TeamStartWarning = false;
                    continue;
                }

                foreach (var teamRelation in teamRelations)
                {
                    // MaxMembers counts team members of this round that are placed in heats.
                    if (teamRelation.Round.Event.MaxMembers > 0)
                    {
                        var memberRelations = teamRelation.Children.Where(c => c.SingleEntry.Round == hgi.Entry.Round && c.SingleEntry.HeatGroup != null);
                        if (memberRelations.Count() > teamRelation.Round.Event.MaxMembers)
                        {
                            hgi.TeamStartWarning = true;
                            hgi.TeamStartWarningText = $"MaxMembers per Team:{memberRelations.Select(c => c.SingleEntry.Competitor.Name).ToDelimitedString(",")}";
                            continue;
                        }
                    }

                    if (teamRelation.Round.Event.MaxStarts > 0)
                    {
                        // MaxStarts counts how many placed first-round entries this competitor has
                        // across its teams.
                        var peopleInTeams = hgi.Entry.Parents.Where(p => p.MultiEntry != null).SelectMany(p => p.MultiEntry.Children)
                            .Where(s => s.SingleEntry.HeatGroup != null && s.SingleEntry.Competitor == hgi.Entry.Competitor && s.SingleEntry.Round == s.SingleEntry.Round.Event.FirstRound);
                        if (peopleInTeams.Count() > teamRelation.Round.Event.MaxStarts)
                        {
                            hgi.TeamStartWarning = true;
                            hgi.TeamStartWarningText = string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:max_starts_warning"), teamRelation.Round.Event.MaxStarts, peopleInTeams.Count()) + Environment.NewLine +
                                peopleInTeams.Select(c => c.SingleEntry.Round.Event.Name).ToDelimitedString(Environment.NewLine);
                        }
                    }
                }
            }
        }

        private void CheckMembercount()
        {
            foreach (var hgi in _startlist)
            {
                hgi.CheckMembersCount();
            }
        }

        private void btn_setHeatSingle_Click(object sender, RoutedEventArgs e)
        {

            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                if (fe.DataContext is CollectionViewGroup cVG)
                {
                    if (cVG.Name is HeatGroup hg)
                    {
                        // The World Athletics mode uses a fixed triple block. All other modes
                        // shuffle the heat randomly.
                        if (cmbModes.SelectedItem as IStartlistMode is WorldAthleticsMode)
                        {
                            ModePatternHelper.setHeatgroupFixedTripleBlock(hg);
                        }
                        else
                        {
                            ModePatternHelper.shuffleHeatgroupRandom(hg);
                        }
                        SetHeatGroupsItemsSource();
                    }
                }
            }
        }
        
        private void btnExtraTimes_OnClick(object sender, RoutedEventArgs e)
        {
            HeatGroup hg = null;
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                if (fe.DataContext is CollectionViewGroup cVG)
                {
                    if (cVG.Name is HeatGroup hge)
                    {
                        hg = hge;
                    }
                }
            }

            if (hg == null)
            {
                return;
            }

            new Extras.wdExtraTimesEditor() {CurrentHeatGroup = hg}.ShowDialog();
        }

        private void btn_ExtraNames_Click(object sender, RoutedEventArgs e)
        {
            HeatGroup hg = null;
            FrameworkElement fe = e.OriginalSource as FrameworkElement;
            if (fe != null)
            {
                if (fe.DataContext is CollectionViewGroup cVG)
                {
                    if (cVG.Name is HeatGroup hge)
                    {
                        hg = hge;
                    }
                }
            }

            if (hg == null)
            {
                return;
            }

            // Extra names are created if missing before they are edited.
            hg.EnsureExtraNames();
            var wdNames = new Extras.wdExtraNamesEditor();
            wdNames.ExtraNames = hg.ExtraNames;
            wdNames.ShowDialog();
            hg.ExtraNames = wdNames.ExtraNames;
        }

        private class StartlistExport
        {
            public string Event { get; set; }

            public string Round { get; set; }

            public string HeatNumber { get; set; }

            public string HeatName { get; set; }

            public string Position { get; set; }

            public string Bib { get; set; }

            public string Fullname { get; set; }

            public string Firstname { get; set; }

            public string Infix { get; set; }

            public string Lastname { get; set; }
        }
    }
}
