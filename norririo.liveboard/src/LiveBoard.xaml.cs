/*
 * Runs the live board window: it tracks one live heat group and one selected round, turns them
 * into on-screen lists, and sends display data built by the app's DTO factory to the output feeds.
 * A heat group becomes live through drag and drop, the heat list, or the timing controls, all of
 * which go through SetLiveHeatgroup. That method fills LiveEntriesList as a start list,
 * reaction-time list or ranking, and _selectedLiveData remembers which kind is showing. The
 * round-results tab works as a chain: event choice, then round, class, sub-event cutoff and
 * evaluation choice. Each step's setter rebuilds SelectableEntries, and selectRanks then ticks the
 * top places before results or victory graphics go to Feed1. Global heat-group changes push fresh
 * DTOs to both feeds and refill the live list. Database and timer events are attached only after
 * the app finishes initializing, and detached when the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GongSolutions.Wpf.DragDrop;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.competition.Events;
using norririo.competition.Helper;
using norririo.jsondata;
using Class = norririo.competition.Class;
using Event = norririo.competition.Event;
using norririo.liveboard.LiveBoardData;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.UI;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;
using BRARETEC;
using BRARETEC.Drawing;
using MessageBox = System.Windows.MessageBox;
using Timer = System.Timers.Timer;

namespace norririo.liveboard
{
    public partial class LiveBoard : INotifyPropertyChanged, IDropTarget
    {
        #region observable_properties

        /// <summary>
        /// Set once in the constructor from Application.Current. Almost every handler dereferences
        /// it without a null check, so it has to stay assigned for the window's lifetime.
        /// </summary>
        public App app
        {
            get { return (App) GetValue(_appProperty); }
            set { SetValue(_appProperty, value); }
        }

        /// <summary>
        /// The registered name matches the CLR wrapper "app", which keeps XAML bindings and
        /// GetValue/SetValue pointing at the same property.
        /// </summary>
        public static readonly DependencyProperty _appProperty =
            DependencyProperty.Register("app", typeof(App), typeof(LiveBoard), new PropertyMetadata(null));

        /// <summary>
        /// Recomputed by UpdateAppTitle when app initialization finishes and whenever the settings'
        /// Mode property changes.
        /// </summary>
        public string AppTitle
        {
            get { return (string) GetValue(AppTitleProperty); }
            set { SetValue(AppTitleProperty, value); }
        }

        public static readonly DependencyProperty AppTitleProperty =
            DependencyProperty.Register("AppTitle", typeof(string), typeof(LiveBoard), new PropertyMetadata(null));

        /// <summary>
        /// The heat group shown on the live tab. The Generate*, Fill* and display handlers all
        /// return early while it is null, so clearing it stops live output without more work.
        /// </summary>
        public HeatGroup CurrentHeatGroup
        {
            get { return (HeatGroup) GetValue(CurrentHeatGroupProperty); }
            set { SetValue(CurrentHeatGroupProperty, value); }
        }

        public static readonly DependencyProperty CurrentHeatGroupProperty =
            DependencyProperty.Register("CurrentHeatGroup", typeof(HeatGroup), typeof(LiveBoard), new PropertyMetadata(null));

        #endregion observable_properties

        /// <summary>
        /// Accepts only HeatGroup payloads, with an insert adorner and a copy effect. Any other
        /// payload gets no adorner, no effect and NotHandled, so the drag-drop library does not
        /// treat this window as its target.
        /// </summary>
        public void DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.Data is HeatGroup)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Copy;
            }
            else
            {
                dropInfo.DropTargetAdorner = null;
                dropInfo.Effects = DragDropEffects.None;
                dropInfo.NotHandled = true;
            }
        }

        /// <summary>
        /// A dropped heat group goes through the same SetLiveHeatgroup path as heat-list clicks, so
        /// the live tab is selected and the list type is chosen from the group's state.
        /// </summary>
        public void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.Data is HeatGroup)
            {
                var hg = dropInfo.Data as HeatGroup;
                if (hg == null)
                {
                    return;
                }
                SetLiveHeatgroup(hg);
            }
            else
            {
                dropInfo.NotHandled = true;
            }
        }

        public LiveBoard()
        {
            // Must be assigned before InitializeComponent and before the subscriptions below,
            // because handlers and bindings reach everything through app.
            app = (App) Application.Current;
            InitializeComponent();
            cmbEvent.DataContext = app;
            // The setter calls selectRanks(3), which returns at once here because
            // SelectableEntries is still null. The value is only stored as the default top-places
            // count.
            SelectPlacesCount = 3;
            // Created before any event can fire, because cmbEvent_SelectionChanged calls
            // SubEvents.Clear without a null check.
            SubEvents = new ObservableList<Subevent>();
            // Database and timer events are attached only when initialization finishes, not in the
            // constructor.
            app.InitializationFinished += _app_InitializationFinished;
            app.CurrentCompetitionChanged += App_CurrentCompetitionChanged;
            app.Settings.PropertyChanged += Settings_PropertyChanged;
            GlobalListener.Instance.OnHeatgroupChanged += InstanceOnOnHeatgroupChanged;
        }

        /// <summary>
        /// Handles only the closing case: a null new competition resets the live heat group, while
        /// switching to another competition leaves it unchanged. SetCurrentValue changes the value
        /// without replacing any binding on the property.
        /// </summary>
        private void App_CurrentCompetitionChanged(CurrentCompetitionChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                SetCurrentValue(CurrentHeatGroupProperty, null);
            }
        }

        /// <summary>
        /// Runs once the app is ready. From then on the window reacts to database swaps, broker
        /// updates and timer ticks.
        /// </summary>
        private void _app_InitializationFinished()
        {
            UpdateAppTitle();
            AttachEvents();
        }

        /// <summary>
        /// Only a change of the Mode setting alters the title, since the mode name is part of the
        /// localization key.
        /// </summary>
        private void Settings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Mode")
            {
                UpdateAppTitle();
            }
        }

        private void UpdateAppTitle()
        {
            // Resource key built from the mode name: Mode X reads
            // "norririo.resources:ui:LiveBoardMode_X".
            string loc = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:LiveBoardMode_" + app?.Settings.Mode.ToString());
            // Produces "ProductName - localized mode (VersionString)". With a null app the
            // null-conditional parts turn into empty text rather than throwing.
            AppTitle = app?.ProductName + " - " + loc + " (" + app?.VersionString + ")";
        }

        /// <summary>
        /// Three subscriptions that DetachEvents undoes one for one. The DataContext event is
        /// static, so this window stays referenced by it until DetachEvents runs.
        /// </summary>
        private void AttachEvents()
        {
            norririo.competition.DataContext.DataBaseChanged += DataContext_DataBaseChanged;
            app.BrokerClient.DatabaseUpdate += NorririoClient_DatabaseUpdate;
            app.Timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// The broker event may arrive on a non-UI thread. Dispatcher.Invoke blocks the caller
        /// until the combo boxes are refreshed on the UI thread at background priority.
        /// </summary>
        private void NorririoClient_DatabaseUpdate(Serie serie)
        {
            Dispatcher.Invoke(() =>
            {
                cmb_Competitions.ItemsSource = app.DataBase.Serie.Competitions;
                cmbEvent.Items.Refresh();
            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void DetachEvents()
        {
            norririo.competition.DataContext.DataBaseChanged -= DataContext_DataBaseChanged;
            app.BrokerClient.DatabaseUpdate -= NorririoClient_DatabaseUpdate;
            app.Timer.Elapsed -= Timer_Elapsed;
        }

        /// <summary>
        /// Each database swap subscribes to the new context's InitializationFinished. Combos are
        /// filled only after that context reports ready, and nothing happens while no database is
        /// open.
        /// </summary>
        private void DataContext_DataBaseChanged(norririo.competition.DataContext database)
        {
            if (app.DataBase == null)
            {
                return;
            }

            app.DataBase.Context.InitializationFinished +=
                DataBase_InitializationFinished;
        }

        /// <summary>
        /// Resets the busy cursor set elsewhere and rebinds the window to app. The competition
        /// combo gets a new source only when the series has at least one competition; otherwise it
        /// keeps its previous items.
        /// </summary>
        private void DataBase_InitializationFinished()
        {
            DataContext = app;
            Mouse.OverrideCursor = null;
            if (app.DataBase.Serie != null && app.DataBase.Serie.Competitions != null && app.DataBase.Serie.Competitions.Count > 0)
            {
                cmb_Competitions.ItemsSource = app.DataBase.Serie.Competitions;
            }
        }

        /// <summary>
        /// The dialog is modal. Settings and display language are saved after it closes whatever
        /// the user chose, so changes made inside the dialog persist.
        /// </summary>
        private void btnSettings_OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new wdLiveBoardSettings {Owner = this};
            dlg.ShowDialog();

            app.Settings.Save();
            norririo.resources.Language.DisplayLanguage.Instance.Save();
        }

        /// <summary>
        /// The question is skipped during a restart. Close then raises Closing, where
        /// LiveBoard_Closing runs its own check governed by forceShutdown and unloads the
        /// application.
        /// </summary>
        private void butExit_Click(object sender, RoutedEventArgs e)
        {
            if (!app.IsRestartClosing &&
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_close_liveboard"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:exit"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            // Saves pending database changes before the window starts closing. The two flags are
            // passed unchanged to SaveChanges; the direct-connect flow uses the same pair.
            if (app.DataBase != null)
            {
                app.DataBase.SaveChanges(true, false);
            }

            Close();
        }

        /// <summary>
        /// Looks for the manual PDF first in the parent of the current working directory, then in
        /// the working directory itself, and opens the first hit with the shell's default viewer.
        /// Both paths depend on the process's current directory, not on the executable's folder.
        /// </summary>
        private void butHelpindex_Click(object sender, RoutedEventArgs e)
        {
            string path = System.IO.Path.Combine(System.Environment.CurrentDirectory, "..\\", "Track and Field 3 Handbuch.pdf");
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
                return;
            }

            path = System.IO.Path.Combine(System.Environment.CurrentDirectory, "Track and Field 3 Handbuch.pdf");
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
                return;
            }

            System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:manual_not_found"));
        }

        /// <summary>
        /// Opens the help wiki in the default browser through the shell.
        /// </summary>
        private void butWiki_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://wiki.example/");
        }

        private void butAbout_Click(object sender, RoutedEventArgs e)
        {
            var helpAbout = new wdAboutNorririo();
            helpAbout.ShowDialog();
        }

        /// <summary>
        /// Uses the WinForms dialog filtered to .sdf database files. Cancelling leaves the open
        /// database untouched.
        /// </summary>
        private void btn_OpenFile_Click(object sender, RoutedEventArgs e)
        {
            var fd = new System.Windows.Forms.OpenFileDialog
            {
                Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") + "|*.sdf"
            };

            if (fd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // Global heat-group notifications are switched off while the database opens, so live
            // handlers and feed updates do not fire on half-loaded data. They are switched back on
            // right after.
            GlobalListener.Instance.Notificate = false;
            app.OpenDataBase(fd.FileName);
            GlobalListener.Instance.Notificate = true;
        }

        #region simple_event_propagation

        /// <summary>
        /// Change notification for the plain CLR properties in the round-results section, such as
        /// SelectedRound, SubEvents and UntilEvent, which are not dependency properties.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion simple_event_propagation

        /// <summary>
        /// DataContext is set to app here and again after each database finishes initializing, so
        /// bindings reevaluate against the new database.
        /// </summary>
        private void LiveBoard_OnLoaded(object sender, RoutedEventArgs e)
        {
            DataContext = app;
        }

        /// <summary>
        /// Ignored while the window is not visible. Otherwise the work is moved to the UI thread;
        /// awaiting the DispatcherOperation completes only after that delegate has run.
        /// </summary>
        private async Task InstanceOnOnHeatgroupChanged(object sender,
            HeatgroupChangedEventArgs heatgroupChangedEventArgs)
        {
            if (!IsVisible)
            {
                return;
            }
            await Dispatcher.BeginInvoke((Action) (() =>
            {
                // With no live heat group, nothing is done at all, including feed updates, even
                // when live list updates are allowed.
                if (CurrentHeatGroup == null)
                {
                    return;
                }

                // A null Heatgroup marks a batch change carried in HeatgroupCollection. Each
                // HeatGroup in it is pushed to the feeds, and the live list is refilled only if
                // the batch includes the current group.
                if (heatgroupChangedEventArgs.Heatgroup == null)
                {
                    if (app.Settings.AllowLiveListUpdates)
                    {
                        foreach (var item in heatgroupChangedEventArgs.HeatgroupCollection.OfType<HeatGroup>())
                        {
                            UpdateFeedsByHeatGroup(item);
                        }
                    }
                    if (heatgroupChangedEventArgs.HeatgroupCollection.Contains(CurrentHeatGroup))
                    {
                        RefreshLiveList();
                    }
                    return;
                }

                // The single changed group may be some other type. In that case feeds are skipped,
                // but the reference comparison below still decides whether the live list is
                // refilled.
                var hg_c = heatgroupChangedEventArgs.Heatgroup as HeatGroup;

                if (app.Settings.AllowLiveListUpdates && hg_c != null)
                {
                    UpdateFeedsByHeatGroup(hg_c);
                }

                if (CurrentHeatGroup == heatgroupChangedEventArgs.Heatgroup)
                {
                    RefreshLiveList();
                }
            }));
        }


        /// <summary>
        /// Builds four DTOs from one factory instance and sends each to both feeds; a feed that is
        /// null is skipped. Start list and reaction times share one ordering by HeatPosition, then
        /// HeatSubPosition. For example, entries at (2,0), (1,1) and (1,0) are ordered (1,0),
        /// (1,1), (2,0).
        /// </summary>
        private void UpdateFeedsByHeatGroup(HeatGroup hg)
        {
            var factory = app.CreateLiveBoardDtoFactory();
            var hr = factory.CreateHeatResults(hg);
            var lhr = factory.CreateLiveHeatResults(hg);
            // The ordered list is null for a null group and is passed to the factory as is.
            var ordered = hg == null
                ? null
                : hg.RealCompetingSingleEntries
                    .OrderBy(cr => cr.HeatPosition)
                    .ThenBy(cr => cr.HeatSubPosition)
                    .ToList();
            var rt = factory.CreateReactionTimes(hg, ordered);
            var sl = factory.CreateStartList(hg, ordered);

            app.Feed1?.UpdateHeatResults(hr);
            app.Feed2?.UpdateHeatResults(hr);

            app.Feed1?.UpdateLiveHeatResults(lhr);
            app.Feed2?.UpdateLiveHeatResults(lhr);

            app.Feed1?.UpdateReactionTimes(rt);
            app.Feed2?.UpdateReactionTimes(rt);

            app.Feed1?.UpdateStartlist(sl);
            app.Feed2?.UpdateStartlist(sl);
        }


        /// <summary>
        /// The entries bound to lst_HeatData, in start order or ranking order depending on the
        /// mode. DisplayLiveData passes this same list to the factory, so what goes on air matches
        /// what the operator sees.
        /// </summary>
        public List<SingleEntry> LiveEntriesList
        {
            get { return (List<SingleEntry>) GetValue(LiveEntriesListProperty); }
            set { SetValue(LiveEntriesListProperty, value); }
        }

        public static readonly DependencyProperty LiveEntriesListProperty =
            DependencyProperty.Register("LiveEntriesList", typeof(List<SingleEntry>), typeof(LiveBoard), new PropertyMetadata(null));

        /// <summary>
        /// Asks for confirmation unless a forced shutdown is under way; answering No cancels the
        /// close. Window size and state are saved, but a minimized window is stored as maximized so
        /// the next start does not open minimized.
        /// </summary>
        private void LiveBoard_Closing(object sender, CancelEventArgs e)
        {
            if (!app.forceShutdown &&
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:really_close_liveboard"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:exit"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                e.Cancel = true;
                return;
            }

            app.Settings.WindowHeight = Height;
            app.Settings.WindowWidth = Width;

            if (WindowState == WindowState.Minimized)
            {
                app.Settings.WindowState = WindowState.Maximized;
            }
            else
            {
                app.Settings.WindowState = WindowState;
            }

            // The app is unloaded first. Event handlers are detached only when a database is still
            // open afterwards; otherwise the method returns with them attached.
            app.UnloadApplication();
            if (!app.DatabaseIsOpen)
            {
                return;
            }

            DetachEvents();
        }

        private void ucHeatlist_HeatChange(HeatGroup hg)
        {
            SetLiveHeatgroup(hg);
        }

        /// <summary>
        /// Shows the group on tab index 2 and clears the old list before the new group is set. With
        /// Unknown, a heat group or round squad at InProgress or beyond gets the result list and
        /// anything earlier gets the start list. A forced type also pushes the list to Feed1 at
        /// once, unless Feed1 is on air or previewed. The Unknown case reads hg's state, so hg must
        /// not be null, and forced types require Feed1 to exist.
        /// </summary>
        private void SetLiveHeatgroup(HeatGroup hg, LiveDataType forceType = LiveDataType.Unknown)
        {
            tabControl_main.SelectedIndex = 2;
            SetCurrentValue(LiveEntriesListProperty, null);
            SetCurrentValue(CurrentHeatGroupProperty, hg);

            switch (forceType)
            {
                case LiveDataType.Unknown:
                    if (hg.State >= HeatgroupState.InProgress
                        || hg.RoundSquadState >= RoundState.InProgress)
                    {
                        GenerateLiveResultlist();
                    }
                    else
                    {
                        GenerateLiveStartlist();
                    }
                    break;
                case LiveDataType.StartList:
                    GenerateLiveStartlist();
                    if (!app.Feed1.OnAirOrPreviewed)
                    {
                        DisplayLiveData();
                    }
                    break;
                case LiveDataType.ResultList:
                    GenerateLiveResultlist();
                    if (!app.Feed1.OnAirOrPreviewed)
                    {
                        DisplayLiveData();
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets the header and looks up the result templates by resource key; FindResource throws
        /// if a key is missing. _selectedLiveData is set before filling, so later RefreshLiveList
        /// and DisplayLiveData calls treat the list as a ranking.
        /// </summary>
        private void GenerateLiveResultlist()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            tb_CurrentLiveListName.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:results").ToUpper();

            var dt_HeatResultlist = this.FindResource("dt_HeatResultlist");
            var ct_HeatResultlist = this.FindResource("ct_HeatResultlist");

            _selectedLiveData = LiveDataType.ResultList;
            FillResultListData();
            lst_HeatData.ItemTemplate = dt_HeatResultlist as DataTemplate;
            lst_HeatData.Template = ct_HeatResultlist as ControlTemplate;
        }

        /// <summary>
        /// Ranks the current group with qualification ranks added, and replaces LiveEntriesList
        /// with a new list so the binding sees a change.
        /// </summary>
        private void FillResultListData()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            var ranking = CurrentHeatGroup.GetRanking(addQualificationRank: true);
            LiveEntriesList = ranking.ToList();
        }

        /// <summary>
        /// Same steps as the result list, with start-list templates and a start-order fill.
        /// </summary>
        private void GenerateLiveStartlist()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            tb_CurrentLiveListName.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startlist").ToUpper();

            var dt_Startlist = this.FindResource("dt_Startlist");
            var ct_Startlist = this.FindResource("ct_Startlist");

            _selectedLiveData = LiveDataType.StartList;
            FillStartListData();
            lst_HeatData.ItemTemplate = dt_Startlist as DataTemplate;
            lst_HeatData.Template = ct_Startlist as ControlTemplate;
        }

        /// <summary>
        /// Reaction times use the start-order data from FillStartListData; only the header and
        /// templates differ. RefreshLiveList refills both modes the same way.
        /// </summary>
        private void GenerateLiveReactionTimesList()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            tb_CurrentLiveListName.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:reaction_times").ToUpper();

            object dt_ReactionTimeslist = FindResource("dt_ReactionTimesList");
            object ct_ReactionTimeslist = FindResource("ct_ReactionTimesList");

            _selectedLiveData = LiveDataType.ReactionTimes;
            FillStartListData();
            lst_HeatData.ItemTemplate = dt_ReactionTimeslist as DataTemplate;
            lst_HeatData.Template = ct_ReactionTimeslist as ControlTemplate;
        }

        /// <summary>
        /// Lists only the really competing entries, sorted by HeatPosition and then
        /// HeatSubPosition, matching the order UpdateFeedsByHeatGroup sends to the feeds.
        /// </summary>
        private void FillStartListData()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            var singleEntries = CurrentHeatGroup.RealCompetingSingleEntries
                .OrderBy(cr => cr.HeatPosition)
                .ThenBy(cr => cr.HeatSubPosition);
            LiveEntriesList = singleEntries.ToList();
        }

        /// <summary>
        /// Refills the data for the mode already showing and keeps the header and templates. In
        /// Unknown mode, before any list was generated, it does nothing.
        /// </summary>
        private void RefreshLiveList()
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            switch (_selectedLiveData)
            {
                case LiveDataType.StartList:
                case LiveDataType.ReactionTimes:
                    FillStartListData();
                    break;
                case LiveDataType.ResultList:
                    FillResultListData();
                    break;
            }
        }

        private void btn_LiveStartlist_Click(object sender, RoutedEventArgs e)
        {
            GenerateLiveStartlist();
        }

        private void btnLiveReactionTimesList_OnClick(object sender, RoutedEventArgs e)
        {
            GenerateLiveReactionTimesList();
        }

        private void btn_LiveResultlist_Click(object sender, RoutedEventArgs e)
        {
            GenerateLiveResultlist();
        }

        /// <summary>
        /// Setting the event first runs cmbEvent_SelectionChanged, which picks the last finished
        /// round and resets the sub-events. SelectedRound is set afterwards so the heat group's own
        /// round wins, and then tab index 3 is shown.
        /// </summary>
        private void btn_Goto_RoundDataView(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup != null)
            {
                cmbEvent.SelectedItem = CurrentHeatGroup.Round.Event;
                SelectedRound = CurrentHeatGroup.Round;
                tabControl_main.SelectedIndex = 3;
            }
        }

        #region RoundResults

        /// <summary>
        /// The kind of list on the live tab. Unknown is the state before any list was generated,
        /// and, as a SetLiveHeatgroup argument, a request to choose by heat state.
        /// </summary>
        public enum LiveDataType
        {
            Unknown = 0,
            StartList = 1,
            ReactionTimes = 2,
            ResultList = 3,
        }

        private void cmb_AlternativeEvalChooser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AlternativeEvalChooser_SelectionChanged();
        }

        /// <summary>
        /// Rebuilds SelectableEntries from SelectedRound, SelectedClass, UseClassRank, UntilEvent
        /// and the chosen evaluation, then ticks the top SelectPlacesCount entries. It runs on
        /// evaluation-combo changes, on every UntilEvent assignment and from the refresh button.
        /// </summary>
        private void AlternativeEvalChooser_SelectionChanged()
        {
            var sel = new ObservableList<LiveEntrySelectionHelper>();
            IEnumerable<Entry> rankingEntries = null;
            TeamStandingDelta teamStandingDelta = null;
            // Reset on each rebuild; only the single-event branch below clears it, when the
            // selected round is not the event's last round.
            VictoryPossible = true;

            // A combo with nothing selected is moved to its first item, the placeholder for "no
            // alternative evaluation". That may raise the combo's SelectionChanged and so re-enter
            // this method.
            if (cmb_AlternativeEvalChooser.SelectedIndex < 0)
            {
                cmb_AlternativeEvalChooser.SelectedIndex = 0;
            }

            var altEval = (AlternativeEvaluation) cmb_AlternativeEvalChooser.SelectedItem;
            string resultType = "";
            // Category-keyed TmpMultiTeam1 evaluations do not depend on a round: teams are
            // generated with a null round, scored and ranked, and listed as "Teamrank". The method
            // returns here and skips all round-based branches.
            if (altEval?.Type == EvaluationType.TmpMultiTeam1 && altEval.Key == EvaluationKeyType.Category)
            {
                var tmpAeTeams = altEval.GenerateAeTeams(null);
                if (tmpAeTeams != null)
                {
                    tmpAeTeams = altEval?.CalcAePointsAndRanks(tmpAeTeams);
                    foreach (var tmpAeTeam in tmpAeTeams)
                    {
                        var aeSelHelp = new LiveEntrySelectionHelper
                        {
                            AeTeam = tmpAeTeam, Selected = false, RankSelection = "Teamrank", Competition = app.CurrentCompetition
                        };
                        sel.Add(aeSelHelp);
                    }
                }

                SelectableEntries = sel;
                selectRanks(-1);
                return;
            }

            // Without a selected round or its entries, both ranking sources stay null, so only the
            // TmpMultiTeam2 step can still add anything.
            if (SelectedRound?.Entries == null)
            {
                rankingEntries = null;
                teamStandingDelta = null;
            }
            else if (SelectedRound.Event.IsRelayEvent || SelectedRound.Event.IsTeamEvent)
            {
                // The placeholder evaluation is recognized by its localized name, the same text
                // fillAlternativeEvalList gives it.
                if (altEval.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation"))
                {
                    // The all-classes choice is the placeholder Class created in
                    // cmbEvent_SelectionChanged, recognized by its localized name.
                    if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                    {
                        if (UseClassRank)
                        {
                            resultType = "Classrank";
                            if (UntilEvent == null)
                            {
                                // Points and ranks are recalculated before ranking. Without a
                                // sub-event the cutoff passed is 100; otherwise it is the chosen
                                // sub-event's Order.
                                SelectedRound.CalculateMultiPointsAndRanks(100);
                            }
                            else
                            {
                                SelectedRound.CalculateMultiPointsAndRanks(UntilEvent.Order);
                            }

                            rankingEntries = SelectedRound.GetMultiClassRanking(null);
                        }
                        else
                        {
                            //Bestenliste / Gesamtliste Runde
                            resultType = "Roundrank";
                            // Nations-cup events take their entries straight from the event, with
                            // no recalculation and no cutoff.
                            if (SelectedRound.Event.NationsCupMode)
                            {
                                rankingEntries = SelectedRound.Event.GetNationsCupEntries();
                            }
                            else if (UntilEvent == null)
                            {
                                SelectedRound.CalculateMultiPointsAndRanks(100);
                                rankingEntries = SelectedRound.GetMultiRanking(addAdvancementRank: true);
                            }
                            else if (selectedRound.Event.IsTeamEvent)
                            {
                                teamStandingDelta = selectedRound.Event.CalcDelta(UntilEvent.Child);
                                rankingEntries = teamStandingDelta.Entries?.Select(e => e.TeamStanding.MultiEntry)
                                    .ToList();
                            }
                            else
                            {
                                SelectedRound.CalculateMultiPointsAndRanks(UntilEvent.Order);
                                rankingEntries = SelectedRound.GetMultiRanking(addAdvancementRank: true);
                            }
                        }
                    }
                    else
                    {
                        resultType = "Classrank";
                        if (UntilEvent == null)
                        {
                            SelectedRound.CalculateMultiPointsAndRanks(100);
                        }
                        else
                        {
                            SelectedRound.CalculateMultiPointsAndRanks(UntilEvent.Order);
                        }

                        rankingEntries = SelectedRound.GetMultiClassRanking(SelectedClass);
                    }
                }
                else
                {
                    //Alternative Bestenliste
                    resultType = "Alternativerank";
                    IEnumerable<AlternativeEvaluationMultiEntry> aeRankings = null;

                    // With split classes, each class of the evaluation is ranked on its own and
                    // the results are appended in class Order. With one concrete class, that class
                    // must belong to the evaluation, or the list stays empty.
                    if (altEval.SplitClasses)
                    {
                        var aes = altEval.getMultiEntryList(SelectedRound);
                        if (aes.Count > 0)
                        {
                            if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                            {
                                aeRankings = new List<AlternativeEvaluationMultiEntry>();
                                foreach (var aeClass in altEval.Classes.OrderBy(cl => cl.Order))
                                {
                                    var aeClassEntriesList = aes.Where(a => a.MultiEntry?.Class == aeClass)
                                        .ToList();
                                    if (aeClassEntriesList.Count > 0)
                                    {
                                        aeRankings = aeRankings.Concat(aeClassEntriesList.GetRanking(selectedRound?.Event));
                                    }
                                }
                            }
                            else
                            {
                                if (altEval.Classes.Contains(SelectedClass))
                                {
                                    var aeClassEntriesList = aes.Where(a => a.MultiEntry?.Class == SelectedClass)
                                        .ToList();
                                    if (aeClassEntriesList.Count > 0)
                                    {
                                        aeRankings = (aeClassEntriesList.GetRanking(selectedRound?.Event)).ToList();
                                    }
                                }
                            }
                        }
                    }
                    else if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                    {
                        var aes = altEval.getMultiEntryList(SelectedRound);
                        if (aes.Count > 0)
                        {
                            aeRankings = (aes.GetRanking(selectedRound?.Event)).ToList();
                        }
                    }

                    // Each alternative entry keeps the evaluation's OutputRank and a reference to
                    // the evaluation for later display.
                    if (aeRankings != null)
                    {
                        foreach (var entry in aeRankings)
                        {
                            var selHelp = new LiveEntrySelectionHelper
                            {
                                Entry = entry.MultiEntry, Selected = false, RankSelection = resultType,
                                Rank = entry.OutputRank, Competition = app.CurrentCompetition, AlternativeEvaluation = altEval
                            };
                            sel.Add(selHelp);
                        }
                    }
                }
            }
            else if (altEval.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation"))
            {
                if (UseClassRank)
                {
                    rankingEntries = SelectedRound.GetSingleClassRanking(null);
                    resultType = "Classrank";
                }
                else if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                {
                    rankingEntries = SelectedRound.GetSingleRanking(addQualificationRank: true);
                    resultType = "Roundrank";
                }
                else
                {
                    rankingEntries = SelectedRound.GetSingleClassRanking(SelectedClass);
                    resultType = "Classrank";
                }

                // A victory display is allowed only for the event's last round.
                if (SelectedRound.Event.LastRound != SelectedRound)
                {
                    VictoryPossible = false;
                }
            }
            else
            {
                resultType = "Alternativerank";
                IEnumerable<AlternativeEvaluationSingleEntry> aeRankings = null;
                if (altEval.SplitClasses)
                {
                    var aes = altEval.getSingleEntryList(SelectedRound);
                    if (aes.Count > 0)
                    {
                        if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                        {
                            aeRankings = new List<AlternativeEvaluationSingleEntry>();
                            foreach (var aeClass in altEval.Classes.OrderBy(cl => cl.Order))
                            {
                                var aeClassEntriesList = aes.Where(a => a.SingleEntry?.Class == aeClass)
                                    .ToList();
                                if (aeClassEntriesList.Count > 0)
                                {
                                    aeRankings = aeRankings.Concat(
                                        aeClassEntriesList.GetRanking(selectedRound?.Event,
                                            null, addQualificationRank: true));
                                }
                            }
                        }
                        else
                        {
                            if (altEval.Classes.Contains(SelectedClass))
                            {
                                var aeClassEntriesList = aes.Where(a => a.SingleEntry?.Class == SelectedClass)
                                    .ToList();
                                if (aeClassEntriesList.Count > 0)
                                {
                                    aeRankings = (aeClassEntriesList.GetRanking(selectedRound?.Event,
                                        null, addQualificationRank: true)).ToList();
                                }
                            }
                        }
                    }
                }
                else if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                {
                    var aes = altEval.getSingleEntryList(SelectedRound);
                    if (aes.Count > 0)
                    {
                        aeRankings = (aes.GetRanking(selectedRound?.Event,
                            null, addQualificationRank: true)).ToList();
                    }
                }

                if (aeRankings != null)
                {
                    foreach (var entry in aeRankings)
                    {
                        var selHelp = new LiveEntrySelectionHelper
                        {
                            Entry = entry.SingleEntry, Selected = false, RankSelection = resultType,
                            Rank = entry.OutputRank, Competition = app.CurrentCompetition, AlternativeEvaluation = altEval
                        };
                        sel.Add(selHelp);
                    }
                }
            }

            // Order of precedence for the final list: team standing delta first, then
            // TmpMultiTeam2 teams generated for the round, then the plain ranking entries.
            if (teamStandingDelta?.Entries != null)
            {
                foreach (var teamStandingEntryDelta in teamStandingDelta.Entries)
                {
                    var selHelp = new LiveEntrySelectionHelper
                    {
                        Entry = teamStandingEntryDelta.TeamStanding.MultiEntry, Selected = false, RankSelection = resultType,
                        Competition = app.CurrentCompetition, UntilEvent = UntilEvent
                    };
                    sel.Add(selHelp);
                }
            }
            else if (altEval?.Type == EvaluationType.TmpMultiTeam2)
            {
                var tmpAeTeams = altEval.GenerateAeTeams(selectedRound);
                foreach (var tmpAeTeam in tmpAeTeams)
                {
                    var aeSelHelp = new LiveEntrySelectionHelper
                    {
                        AeTeam = tmpAeTeam, Selected = false, RankSelection = "Teamrank", Competition = app.CurrentCompetition
                    };
                    sel.Add(aeSelHelp);
                }
            }
            else if (rankingEntries != null)
            {
                // With a concrete class, ranking entries of other classes are filtered out again
                // here before becoming helpers. Each helper carries UntilEvent for later display
                // calls.
                if (SelectedClass != null && SelectedClass.Name != LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
                {
                    foreach (var entry in rankingEntries.Where(s => s.Class == SelectedClass))
                    {
                        var selHelp = new LiveEntrySelectionHelper
                        {
                            Entry = entry, Selected = false, RankSelection = resultType, Competition = app.CurrentCompetition,
                            UntilEvent = UntilEvent
                        };
                        sel.Add(selHelp);
                    }
                }
                else
                {
                    foreach (var entry in rankingEntries)
                    {
                        var selHelp = new LiveEntrySelectionHelper
                        {
                            Entry = entry, Selected = false, RankSelection = resultType, Competition = app.CurrentCompetition,
                            UntilEvent = UntilEvent
                        };
                        sel.Add(selHelp);
                    }
                }
            }

            // Publishes the new list, then ticks entries by SelectPlacesCount.
            SelectableEntries = sel;
            selectRanks(-1);
        }

        /// <summary>
        /// Builds the evaluation choices: the placeholder first, then every Category TmpMultiTeam1
        /// evaluation, then either all remaining evaluations for the all-classes choice or only
        /// split-class ones that cover the chosen class. For example, with A (Category,
        /// TmpMultiTeam1), B (split, covering X) and C (not split), class X gives [placeholder, A,
        /// B] and all classes gives [placeholder, A, B, C].
        /// </summary>
        private void fillAlternativeEvalList()
        {
            var evals = new List<AlternativeEvaluation>();

            // With no round, the combo keeps its previous items and selection.
            if (selectedRound == null)
            {
                return;
            }

            var evt = SelectedRound.Event;

            evals.Add(new AlternativeEvaluation() {Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_alternative_evaluation")});
            evals.AddRange(evt.AlternativeEvaluations.Where(ae =>
                ae.Key == EvaluationKeyType.Category && ae.Type == EvaluationType.TmpMultiTeam1));
            if (SelectedClass == null || SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes"))
            {
                foreach (var ae in evt.AlternativeEvaluations)
                {
                    // The Contains checks keep evaluations already added in the Category step from
                    // appearing twice.
                    if (!evals.Contains(ae))
                    {
                        evals.Add(ae);
                    }
                }
            }
            else
            {
                foreach (var ae in evt.AlternativeEvaluations.Where(a => a.SplitClasses && a.Classes.Contains(SelectedClass)))
                {
                    if (!evals.Contains(ae))
                    {
                        evals.Add(ae);
                    }
                }
            }

            // Replaces the combo's items and selects the first. Any rebuild of SelectableEntries
            // comes from the combo's SelectionChanged handler, not from this method.
            cmb_AlternativeEvalChooser.ItemsSource = evals;
            cmb_AlternativeEvalChooser.SelectedIndex = 0;
        }

        /// <summary>
        /// Resets the round-results chain for a newly chosen event. An empty choice, or an event
        /// without rounds, clears round, sub-events and cutoff. Each UntilEvent assignment rebuilds
        /// the entries.
        /// </summary>
        private void cmbEvent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var evt = (Event) cmbEvent.SelectedItem;
            if ((cmbEvent.SelectedItem == null) || (evt == null) || evt.Rounds.Count == 0)
            {
                SelectedRound = null;
                SubEvents.Clear();
                UntilEvent = null;
                return;
            }

            SubEvents.Clear();
            UntilEvent = null;
            // Sub-events are listed in Order. The cutoff becomes the last one whose child's first
            // round has reached ResultsOfficial, or the first one if none has. For example, with
            // sub-events 1 to 4 where 1 and 3 are official, the cutoff is 3.
            SubEvents.Add(evt.Children.OrderBy(se => se.Order));
            var lastCompletedSubEvent = SubEvents.LastOrDefault(se => se.Child.FirstRound.State >= RoundState.ResultsOfficial);

            if (lastCompletedSubEvent != null)
            {
                UntilEvent = lastCompletedSubEvent;
            }
            else
            {
                UntilEvent = SubEvents.FirstOrDefault();
            }

            // Picks the last round in event order that has reached Finished. If none has, the
            // first item of cb_Round is selected instead.
            var lastFinishedRound =
                evt.GetRoundsOrdered().LastOrDefault(r => r.State >= RoundState.Finished);

            if (lastFinishedRound != null)
            {
                SelectedRound = lastFinishedRound;
            }
            else
            {
                cb_Round.SelectedIndex = 0;
            }

            //Klassenauswahl initialisieren
            var classes = new List<Class>();
            classes.Add(new Class() {Name = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")});
            if (evt.EventsClasses.Count > 1)
            {
                foreach (var eventClass in evt.EventsClasses)
                {
                    classes.Add(eventClass.Class);
                }
            }

            cmb_ClassChooser.ItemsSource = classes;
            // Selecting index 0 runs cmb_ClassChooser_SelectionChanged, which sets SelectedClass
            // and so refills the evaluation list. Team events then hide the chooser and its label.
            cmb_ClassChooser.SelectedIndex = 0;
            cmb_ClassChooser.Visibility = Visibility.Visible;
            lb_classlabel.Visibility = Visibility.Visible;
            if (EventTypeHelper.isTeamEvent(evt.Type))
            {
                cmb_ClassChooser.Visibility = Visibility.Hidden;
                lb_classlabel.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// A cleared selection becomes a null SelectedClass, which every branch treats the same as
        /// the all-classes placeholder.
        /// </summary>
        private void cmb_ClassChooser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmb_ClassChooser.SelectedItem != null)
            {
                SelectedClass = (Class) cmb_ClassChooser.SelectedItem;
            }
            else
            {
                SelectedClass = null;
            }
        }

        /// <summary>
        /// -1 means "use SelectPlacesCount". The amount is capped at the number of entries, and an
        /// entry is ticked when its SelectedRank is non-zero and not above the amount. For example,
        /// with amount 3, ranks 1, 2, 2, 4 and 0 tick the first three and untick the other two.
        /// </summary>
        private void selectRanks(int amount = -1)
        {
            if (amount == -1)
            {
                amount = SelectPlacesCount;
            }

            if (SelectableEntries == null || SelectableEntries.Count == 0)
            {
                return;
            }

            if (amount > SelectableEntries.Count)
            {
                amount = SelectableEntries.Count;
            }

            foreach (var entry in SelectableEntries)
            {
                if (entry.SelectedRank == 0)
                {
                    entry.Selected = false;
                }
                else if (entry.SelectedRank > amount)
                {
                    entry.Selected = false;
                }
                else
                {
                    entry.Selected = true;
                }
            }

            // The helpers change in place, so the list is refreshed explicitly to redraw the
            // ticks.
            lst_Entries.Items.Refresh();
        }

        /// <summary>
        /// Setting the count retics the current entries at once.
        /// </summary>
        public int SelectPlacesCount
        {
            get { return selectPlacesCount; }
            set
            {
                selectPlacesCount = value;
                selectRanks(selectPlacesCount);
            }
        }

        #region observable_properties

        /// <summary>
        /// Raises no PropertyChanged. It refills the evaluation choices, which restarts the entry
        /// rebuild through the evaluation combo.
        /// </summary>
        public Class SelectedClass
        {
            get { return selectedClass; }
            set
            {
                selectedClass = value;
                fillAlternativeEvalList();
            }
        }

        /// <summary>
        /// Notifies bindings first, then refills the evaluation choices for the new round.
        /// </summary>
        public Round SelectedRound
        {
            get { return selectedRound; }
            set
            {
                selectedRound = value;
                OnPropertyChanged(nameof(SelectedRound));
                fillAlternativeEvalList();
            }
        }

        public ObservableList<Subevent> SubEvents
        {
            get { return _SubEvents; }
            set
            {
                _SubEvents = value;
                OnPropertyChanged(nameof(SubEvents));
            }
        }

        /// <summary>
        /// The rebuild runs before PropertyChanged, so listeners see SelectableEntries already
        /// matching the new cutoff. Assigning null also triggers a full rebuild.
        /// </summary>
        public Subevent UntilEvent
        {
            get { return _UntilEvent; }
            set
            {
                _UntilEvent = value;
                AlternativeEvalChooser_SelectionChanged();
                OnPropertyChanged(nameof(UntilEvent));
            }
        }

        public bool VictoryPossible
        {
            get { return _VictoryPossible; }
            set
            {
                _VictoryPossible = value;
                OnPropertyChanged(nameof(VictoryPossible));
            }
        }

        /// <summary>
        /// Refills the evaluation choices; the actual ranking rebuild follows from the evaluation
        /// combo, as with SelectedClass.
        /// </summary>
        public bool UseClassRank
        {
            get { return _useClassRank; }
            set
            {
                _useClassRank = value;
                OnPropertyChanged(nameof(UseClassRank));
                fillAlternativeEvalList();
            }
        }

        public ObservableList<LiveEntrySelectionHelper> SelectableEntries
        {
            get { return selectableEntries; }
            set
            {
                selectableEntries = value;
                OnPropertyChanged(nameof(SelectableEntries));
            }
        }

        /// <summary>
        /// Decides what RefreshLiveList refills and which DTO DisplayLiveData and the next-page
        /// button send. While Unknown, both do nothing.
        /// </summary>
        private LiveDataType _selectedLiveData = LiveDataType.Unknown;
        private ObservableList<Subevent> _SubEvents;
        private Subevent _UntilEvent;
        private bool _useClassRank;
        private ObservableList<LiveEntrySelectionHelper> selectableEntries;
        private Class selectedClass;
        private Round selectedRound;
        private int selectPlacesCount;
        private bool _VictoryPossible;

        #endregion observable_properties

        /// <summary>
        /// Set from the return value of Feed1's round-result calls; it reports whether a further
        /// page can be requested with the next-page button.
        /// </summary>
        public bool ResultDataHasNextPage
        {
            get { return (bool) GetValue(ResultDataHasNextPageProperty); }
            set { SetValue(ResultDataHasNextPageProperty, value); }
        }

        public static readonly DependencyProperty ResultDataHasNextPageProperty =
            DependencyProperty.Register("ResultDataHasNextPage", typeof(bool), typeof(LiveBoard), new PropertyMetadata(false));

        /// <summary>
        /// Sends the whole helper list, ticked and unticked, with the extra true argument to
        /// CreateRoundResults; the plain results button below leaves that argument out. The
        /// all-classes choice is passed as a null class.
        /// </summary>
        private void but_ResultDataPointsToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            var entries = selectableEntries.ToList();
            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResults(app.CreateLiveBoardDtoFactory()
                    .CreateRoundResults(SelectedRound, entries, null, UntilEvent, true));
            }
            else
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResults(app.CreateLiveBoardDtoFactory()
                    .CreateRoundResults(SelectedRound, entries, SelectedClass, UntilEvent, true));
            }
        }

        private void but_ResultDataToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            var entries = selectableEntries.ToList();
            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResults(app.CreateLiveBoardDtoFactory()
                    .CreateRoundResults(SelectedRound, entries, null, UntilEvent));
            }
            else
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResults(app.CreateLiveBoardDtoFactory()
                    .CreateRoundResults(SelectedRound, entries, SelectedClass, UntilEvent));
            }
        }

        /// <summary>
        /// Builds no new DTO: Feed1 continues paging the same round and class.
        /// </summary>
        private void but_ResultDataToDisplay1Next_OnClick(object sender, RoutedEventArgs e)
        {
            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResultsNext(SelectedRound, null);
            }
            else
            {
                ResultDataHasNextPage = app.Feed1.ShowRoundResultsNext(SelectedRound, SelectedClass);
            }
        }

        private void But_VictoryToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            // Reticks the list by the VictoryMaxRank setting first, which replaces any ticks made
            // by hand. Only the ticked entries are passed on. For example, with VictoryMaxRank 3
            // and ranks 1, 2, 3, 4, the first three go to the victory display.
            selectRanks(app.Settings.VictoryMaxRank);
            var elsh = selectableEntries.Where(en => en.Selected).ToList();

            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                app.Feed1.ShowVictory(app.CreateLiveBoardDtoFactory().CreateVictory(SelectedRound, elsh));
            }
            else
            {
                app.Feed1.ShowVictory(app.CreateLiveBoardDtoFactory().CreateVictory(SelectedRound, elsh, SelectedClass));
            }
        }

        private void But_VictoryTitleToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the first ticked entry in list order, normally the winner, and does nothing
            // when none is ticked.
            LiveEntrySelectionHelper elsh = selectableEntries.FirstOrDefault(en => en.Selected);

            if (null == elsh)
            {
                return;
            }

            if ((null == SelectedClass) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                app.Feed1.ShowVictoryTitle(SelectedRound, elsh);
            }
            else
            {
                app.Feed1.ShowVictoryTitle(SelectedRound, elsh, SelectedClass);
            }
        }


        /// <summary>
        /// Row buttons in the results list carry their LiveEntrySelectionHelper as DataContext; any
        /// other sender is ignored.
        /// </summary>
        private void btnResultDataNameResult_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var selection = element.DataContext as LiveEntrySelectionHelper;
            if (selection == null)
            {
                return;
            }

            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                app.Feed1.ShowResult(SelectedRound, selection, null, UntilEvent);
            }
            else
            {
                app.Feed1.ShowResult(SelectedRound, selection, SelectedClass, UntilEvent);
            }
        }

        #endregion RoundResults

        private void MenuItemConnectFeeds_OnClick(object sender, RoutedEventArgs e)
        {
            app.ConnectFeeds();
        }

        private void MenuItemDisconnectFeeds_OnClick(object sender, RoutedEventArgs e)
        {
            app.DisconnectFeeds();
        }

        /// <summary>
        /// Feeds are rebuilt only when the mode actually changed in the dialog: disconnected, then
        /// set up again for the new mode. Settings are saved either way.
        /// </summary>
        private void btnFeedSettings_OnClick(object sender, RoutedEventArgs e)
        {
            var mode = app.Settings.Mode;

            var dlg = new wdFeedSettings {Owner = this};
            dlg.ShowDialog();
            if (mode != app.Settings.Mode)
            {
                app.DisconnectFeeds();
                app.SetFeeds();
            }
            app.Settings.Save();
        }

        private void MenuItemTest_OnClick(object sender, RoutedEventArgs e)
        {
        }

        #region l3t_streaming

        /// <summary>
        /// Set from the return value of Feed1's live-list calls; it reports whether a further page
        /// of the live list can be requested.
        /// </summary>
        public bool LiveDataHasNextPage
        {
            get { return (bool) GetValue(LiveDataHasNextPageProperty); }
            set { SetValue(LiveDataHasNextPageProperty, value); }
        }

        public static readonly DependencyProperty LiveDataHasNextPageProperty =
            DependencyProperty.Register("LiveDataHasNextPage", typeof(bool), typeof(LiveBoard), new PropertyMetadata(false));

        /// <summary>
        /// Builds live heat results fresh from the current group, independent of which list the
        /// live tab currently shows.
        /// </summary>
        private void but_LiveResultsToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            app.Feed1.ShowLiveHeatResults(app.CreateLiveBoardDtoFactory().CreateLiveHeatResults(CurrentHeatGroup));
        }

        private void but_TopResultsToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            // The first argument of CreateTopResults is passed as null; only the current heat
            // group supplies the data.
            app.Feed1.ShowTopResults(app.CreateLiveBoardDtoFactory().CreateTopResults(null, CurrentHeatGroup));
        }

        private void But_HeatGroupTitleToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            // Sends the heat group to ShowEventTitle; the button below sends its round through
            // another overload.
            app.Feed1.ShowEventTitle(CurrentHeatGroup);
        }

        private void But_EventTitleToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            app.Feed1.ShowEventTitle(CurrentHeatGroup?.Round);
        }


        private void But_LiveDataToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            DisplayLiveData();
        }

        /// <summary>
        /// Builds the DTO from LiveEntriesList as it stands, so the order on air matches the list
        /// on screen. The Show call's result decides whether the next-page button applies.
        /// </summary>
        private void DisplayLiveData()
        {
            if (_selectedLiveData == LiveDataType.StartList)
            {
                LiveDataHasNextPage = app.Feed1.ShowStartlist(app.CreateLiveBoardDtoFactory()
                    .CreateStartList(CurrentHeatGroup, LiveEntriesList));
            }
            else if (_selectedLiveData == LiveDataType.ReactionTimes)
            {
                LiveDataHasNextPage = app.Feed1.ShowReactionTimes(app.CreateLiveBoardDtoFactory()
                    .CreateReactionTimes(CurrentHeatGroup, LiveEntriesList));
            }
            else if (_selectedLiveData == LiveDataType.ResultList)
            {
                LiveDataHasNextPage = app.Feed1.ShowHeatResults(app.CreateLiveBoardDtoFactory()
                    .CreateHeatResults(CurrentHeatGroup, LiveEntriesList));
            }
        }


        /// <summary>
        /// Paging is keyed by the heat group; no new DTO is built.
        /// </summary>
        private void But_LiveDataToDisplay1Next_OnClick(object sender, RoutedEventArgs e)
        {
            if (_selectedLiveData == LiveDataType.StartList)
            {
                LiveDataHasNextPage = app.Feed1.ShowStartlistNext(CurrentHeatGroup);
            }
            else if (_selectedLiveData == LiveDataType.ReactionTimes)
            {
                LiveDataHasNextPage = app.Feed1.ShowReactionTimesNext(CurrentHeatGroup);
            }
            else if (_selectedLiveData == LiveDataType.ResultList)
            {
                LiveDataHasNextPage = app.Feed1.ShowHeatResultsNext(CurrentHeatGroup);
            }
        }

        /// <summary>
        /// Sets up a direct network download in several stages. The broker client is stopped before
        /// the server dialog, then its connection is polled once per second for up to ten seconds.
        /// Without a connection an error is shown and nothing else happens.
        /// </summary>
        private async void butDirectConnect_Click(object sender, RoutedEventArgs e)
        {
            await app.BrokerClient.Stop();

            //hier können die Einstellungen bestätigt oder verworfen werden.
            if (!await DirectNetworkConnect.ShowServerIpDialog(this))
            {
                return;
            }

            for (var i = 10; i > 0; i--)
            {
                await Task.Delay(1000);
                if (app.BrokerClient.IsConnected)
                {
                    break;
                }
            }

            if (!app.BrokerClient.IsConnected)
            {
                System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_connect"));
                return;
            }

            //die Datenbank wo man die Daten ablegt für später kann nun gespeichert werden.
            var sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") + "|*.sdf";
            sfd.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:sfd_serverDatabase_title");
            sfd.CheckFileExists = false;
            sfd.OverwritePrompt = false;

            //Datenbank wählen
            System.Windows.Forms.DialogResult res = sfd.ShowDialog();

            // Repeats until an OK result with a non-empty name that does not exist yet. Cancelling
            // at any point stops the broker client and ends the flow, and an existing file shows a
            // message and reopens the dialog.
            while (string.IsNullOrEmpty(sfd.FileName) || File.Exists(sfd.FileName))
            {
                if (res != System.Windows.Forms.DialogResult.OK)
                {
                    await app.BrokerClient.Stop();
                    return;
                }

                System.Windows.MessageBox.Show(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:db_overwrite_cancel"));

                res = sfd.ShowDialog();
            }
            // Notifications stay off from opening the database until the download is requested, so
            // clearing the local series and competitions does not reach the live handlers.
            GlobalListener.Instance.Notificate = false;
            app.OpenDataBase(sfd.FileName);

            if (app.DataBase != null)
            {
                //Series komplett löschen.
                app.DataBase.Context.dbsSeries.Local.Clear();
                app.DataBase.Context.dbsCompetitions.Local.Clear();
                app.DataBase.SaveAllowed = true;
                app.DataBase.SaveChanges(true, false);

                try
                {
                    // Records a NetworkDownload store line joined by semicolons: a fixed tag, the
                    // client name, the version and the current local time. A failure is only
                    // logged and does not stop the download request.
                    string info = "LIBO;" + app.Settings.Clientname + ";" + app.VersionString + ";" +
                                  DateTime.Now.ToString();
                    var gsl = new GenericStoreLine() {Key = "NetworkDownload", Value = info};
                    app.DataBase.Context.dbsGenericStoreLines.Add(gsl);
                    app.DataBase.SaveChanges(true, false);
                }
                catch (Exception)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write Downloader Info to DB",
                        GlobalLogLevel.Error);
                }
            }

            GlobalListener.Instance.Notificate = true;
            //Doenload anstoßen
            await app.RequestSerie();
        }

        /// <summary>
        /// Starts the internet connection through the app; the awaited call runs on the UI context.
        /// </summary>
        private async void but_InternetConnect(object sender, RoutedEventArgs e)
        {
            await app.ConnectViaInternet();
        }

        private async void but_InternetDisconnect(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation with No as the default button before stopping the broker
            // client.
            if (System.Windows.MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_text"),
                    LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_caption"), MessageBoxButton.YesNo,
                    MessageBoxImage.Warning, MessageBoxResult.No, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.No)
            {
                return;
            }
            await app.BrokerClient.Stop();
        }

        #endregion l3t_streaming

        /// <summary>
        /// Left Alt arrives as a system key and shows the timing control that matches the graphics
        /// mode. Escape clears Feed1 and Left Ctrl shows it again. F1 to F3 toggle overlays only
        /// outside streaming graphics mode, but are marked handled in both modes.
        /// </summary>
        private void LiveBoard_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.SystemKey == Key.LeftAlt)
            {
                if (app.IsDradetraStreamingGraphicsMode) ucStreamingTiming.ShowTiming();
                else ucTiming.ShowTiming();
                e.Handled = true;
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Escape:
                        app?.Feed1?.Clear();
                        e.Handled = true;
                        break;
                    case Key.F1:
                        if (!app.IsDradetraStreamingGraphicsMode) 
                            ucTiming.ToggleRecords();
                        e.Handled = true;
                        break;
                    case Key.F2:
                        if (!app.IsDradetraStreamingGraphicsMode) 
                            ucTiming.ToggleSponsor();
                        e.Handled = true;
                        break;
                    case Key.F3:
                        if (!app.IsDradetraStreamingGraphicsMode) ucTiming.ToggleTimeToBeat();
                        e.Handled = true;
                        break;
                    case Key.LeftCtrl:
                        app?.Feed1?.Show();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Requests from the live handler let SetLiveHeatgroup choose the list type by heat state.
        /// </summary>
        private void ucTecLiveHandler_OnRequestList(HeatGroup hg)
        {
            SetLiveHeatgroup(hg);
        }

        /// <summary>
        /// Forced requests from the timing control also push the list to Feed1 when it is neither
        /// on air nor previewed.
        /// </summary>
        private void UcTiming_OnRequestStartList(HeatGroup hg)
        {
            SetLiveHeatgroup(hg, LiveDataType.StartList);
        }

        private void UcTiming_OnRequestResultList(HeatGroup hg)
        {
            SetLiveHeatgroup(hg, LiveDataType.ResultList);
        }

        private void ucTimingHandler_OnRequestList(HeatGroup hg)
        {
            SetLiveHeatgroup(hg);
        }

        #region l3t_heatgroup_buttons

        /// <summary>
        /// Live-list row buttons carry the row's SingleEntry as DataContext; anything else is
        /// ignored.
        /// </summary>
        private void btnNameResultLive_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var entry = element.DataContext as SingleEntry;
            if (entry == null)
            {
                return;
            }

            app.Feed1.ShowResult(entry);
        }

        private void btnNamePosLive_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var entry = element.DataContext as SingleEntry;
            if (entry == null)
            {
                return;
            }

            app.Feed1.ShowNameEntry(entry);
        }

        private void btnNameRelay_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var entry = element.DataContext as SingleEntry;
            if (entry == null)
            {
                return;
            }

            // The extra true argument to ShowNameEntry is what sets the relay name button apart
            // from the position button above.
            app.Feed1.ShowNameEntry(entry, true);
        }

        private void btnNameLive_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var entry = element.DataContext as SingleEntry;
            if (entry == null)
            {
                return;
            }

            app.Feed1.ShowName(entry);
        }

        /// <summary>
        /// Removes every competing entry of the current heat group from the start-list
        /// highlighting, then adds the clicked one, so it ends up as that group's highlighted
        /// entry. The feeds for the entry's group get new DTOs and the live list is refilled.
        /// CurrentHeatGroup must not be null here.
        /// </summary>
        private void btnStartListHighlight(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element == null)
            {
                return;
            }

            SingleEntry se = element.DataContext as SingleEntry;

            if (se == null)
            {
                return;
            }

            foreach (SingleEntry entry in CurrentHeatGroup.RealCompetingSingleEntries)
            {
                Highlighting.Instance.StartList.Remove(entry);
            }

            Highlighting.Instance.StartList.Add(se);

            UpdateFeedsByHeatGroup(se.HeatGroup);
            RefreshLiveList();
        }

        /// <summary>
        /// Removes only the clicked entry's highlight, then pushes the changed start list to the
        /// feeds and refills the live list.
        /// </summary>
        private void btnStartListUnHighlight(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element == null)
            {
                return;
            }

            SingleEntry se = element.DataContext as SingleEntry;

            if (se == null)
            {
                return;
            }

            Highlighting.Instance.StartList.Remove(se);

            UpdateFeedsByHeatGroup(se.HeatGroup);
            RefreshLiveList();
        }

        #endregion l3t_heatgroup_buttons

        /// <summary>
        /// Each tick writes the clock with tenths of a second. The counter passes 20 on the 21st
        /// tick, so the memory readout updates every 21 ticks and the counter restarts. Managed
        /// heap bytes are divided by 1,048,576 (1024 times 1024), so 157,286,400 bytes show as
        /// "150MB".
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            tbDateTime.Text = $"{DateTime.Now:HH\\:mm\\:ss\\.f}";
            timerCount++;
            if (timerCount > 20)
            {
                tbMemoryFootprint.Text = (GC.GetTotalMemory(false) / 1048576).ToString() + "MB";
                timerCount = 0;
            }
        }

        /// <summary>
        /// Counts timer ticks between memory readouts; only Timer_Elapsed changes it.
        /// </summary>
        private int timerCount;

        /// <summary>
        /// Same row pattern as the results-list name button, but sends the name to Feed1's victory
        /// display.
        /// </summary>
        private void btnResultDataNameVictory_OnClick(object sender, RoutedEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }
            var selection = element.DataContext as LiveEntrySelectionHelper;
            if (selection == null)
            {
                return;
            }

            if ((SelectedClass == null) || (SelectedClass.Name == LocExtension.GetLocalizedValue<string>("norririo.resources:ui:all_classes")))
            {
                app.Feed1.ShowNameVictory(SelectedRound, selection);
            }
            else
            {
                app.Feed1.ShowNameVictory(SelectedRound, selection, SelectedClass);
            }
        }


        private void btnRecordsToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null)
            {
                return;
            }
            // Heat records pass both the group and its round; the round-records button below
            // passes a null group.
            app.Feed1.ShowRecordsList(CurrentHeatGroup, CurrentHeatGroup.Round);
        }

        private void btnRoundRecordsToDisplay1_OnClick(object sender, RoutedEventArgs e)
        {
            if (SelectedRound == null)
            {
                return;
            }
            app.Feed1.ShowRecordsList(null, SelectedRound);
        }

        /// <summary>
        /// Rebuilds the selectable entries with the current round, class, cutoff and evaluation.
        /// </summary>
        private void btnRefreshList_OnClick(object sender, RoutedEventArgs e)
        {
            AlternativeEvalChooser_SelectionChanged();
        }

        /// <summary>
        /// Jumps from a sub-event to its first parent multi-event. Selecting the parent runs
        /// cmbEvent_SelectionChanged, which resets sub-events and picks a default cutoff. The
        /// parent's first round is then selected and the cutoff moved to this event's sub-event
        /// when one matches, and tab index 3 is shown.
        /// </summary>
        private void btnGoToMultiFromResult(object sender, RoutedEventArgs e)
        {
            var evt = SelectedRound?.Event;
            if (evt?.HasNoParent ?? true)
            {
                return;
            }
            var parent = evt.Parents.First();
            cmbEvent.SelectedItem = parent.Parent;
            SelectedRound = parent.Parent.FirstRound;
            var se = SubEvents.FirstOrDefault(se1 => se1.Child == evt);
            if (null != se)
            {
                UntilEvent = se;
            }
            tabControl_main.SelectedIndex = 3;
        }

        /// <summary>
        /// Same jump as btnGoToMultiFromResult, starting from the live heat group's event instead
        /// of the selected round.
        /// </summary>
        private void btnGoToMultiFromLive(object sender, RoutedEventArgs e)
        {
            var evt = CurrentHeatGroup?.Round?.Event;
            if (evt?.HasNoParent ?? true)
            {
                return;
            }

            var parent = evt.Parents.First();
            cmbEvent.SelectedItem = parent.Parent;
            SelectedRound = parent.Parent.FirstRound;
            var se = SubEvents.FirstOrDefault(se1 => se1.Child == CurrentHeatGroup.Round.Event);
            if (se != null)
            {
                UntilEvent = se;
            }
            tabControl_main.SelectedIndex = 3;
        }

        /// <summary>
        /// Shows the heat's photo-finish image on Feed1. When a destination folder is configured,
        /// the image is first copied there, overwriting any file of the same name, and the copy's
        /// path is sent. A missing source file or folder only raises an error notification.
        /// </summary>
        private void btnShowPhotoFinishImage_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null || !CurrentHeatGroup.HasPhotoFinishImage)
            {
                return;
            }

            string path = CurrentHeatGroup.PhotoFinishImageFilePath;
            if (!FileSystemHelper.FileExists(path))
            {
                app.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:PhotoFinishImage_ImageFileError"));
                return;
            }

            if (!string.IsNullOrWhiteSpace(app.Settings.PhotoFinishImagesDestinationFolderPath))
            {
                if (!FileSystemHelper.DirectoryExists(app.Settings.PhotoFinishImagesDestinationFolderPath))
                {
                    app.Notify(NotificationLevel.Error,
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:PhotoFinishImage_DestinationFolderError"));
                    return;
                }
                string destFilePath =
                    System.IO.Path.Combine(app.Settings.PhotoFinishImagesDestinationFolderPath, CurrentHeatGroup.PhotoFinishImageFileName);
                File.Copy(path, destFilePath, overwrite: true);

                path = destFilePath;
            }
            app.Feed1.ShowPhotoFinishImage(CurrentHeatGroup, path);
        }

        /// <summary>
        /// Opens the photo-finish image in a 640 by 430 modal window centered on the application's
        /// main window; a missing file only raises an error notification.
        /// </summary>
        private void btnOpenPhotoFinishImageViewer_OnClick(object sender, RoutedEventArgs e)
        {
            if (CurrentHeatGroup == null || !CurrentHeatGroup.HasPhotoFinishImage)
            {
                return;
            }

            string path = CurrentHeatGroup.PhotoFinishImageFilePath;
            if (!FileSystemHelper.FileExists(path))
            {
                app.Notify(NotificationLevel.Error, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:PhotoFinishImage_ImageFileError"));
                return;
            }

            BitmapImage bmImg = BitmapExtensions.LoadImage(path);

            var wdBigImgDisp = new wdBigImageDisplay
            {
                BitmapImage = bmImg,
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Width = 640,
                Height = 430
            };
            wdBigImgDisp.ShowDialog();
        }
    }
}
