/*
 * Main window of the timing client. It starts the live timing, wind, data and reaction devices,
 * the photo finish devices and the display outputs that App lists. It turns their events into
 * changes on the heat shown in dc_main, network sends through App.SendDataAsync and broadcasts
 * through LiveSender. LiveHandler raises time, wind and info events, and these are fanned out to
 * every display output for LiveValues.OnTrackHeat. LiveValues is the shared live state (on-track
 * heat, current and last intermediate, finished flag, laps to go) that the handlers read and
 * update. The constructor wires the sender and handler, OnLoaded calls App.LoadClient before
 * InitializeDevices, and a countdown on App.Timer drives the automatic start list export.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shell;
using System.Windows.Threading;
using MoreLinq.Extensions;
using norririo.competition;
using norririo.UI;
using norririo.UI.Helper;
using Task = System.Threading.Tasks.Task;
using norririo.UI.Helper.NorririoTab;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.Livedata;
using norririo.competition.ExternalDevices.LiveReaction;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.competition.LiveCommunicator;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;
using BRARETEC.Drawing;
using static BRARETEC.FileSystemHelper;

namespace norririo.timingclient
{
    public partial class TimingClient : Window, INorririoTabHost
    {
        /// <summary>
        /// Sets up the live pipeline before InitializeComponent, and the collections and tabs after
        /// it. The device lists created here are needed by the Initialize methods and by Closing.
        /// startedLiveWindDevices is left null here and is created by InitializeLiveWind.
        /// </summary>
        public TimingClient()
        {
            // App must be assigned first, since every later step and the Settings handler read it.
            App = (App)Application.Current;
            this.App.Settings.PropertyChanged += Settings_PropertyChanged;

            // The sender starts with the remote address and broadcast mode from the settings.
            // Settings_PropertyChanged pushes later changes to this same instance.
            LiveSender = new LiveTimingSender(
                LiveCommunicatorDefinitions.PORT, this.App.Settings.LiveTimingSenderRemoteAddress,
                this.App.Settings.LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast);
            this.App.DataBaseLoaded += App_DataBaseLoaded;
            this.App.Timer.Elapsed += AppTimer_Elapsed;


            // LiveHandler takes its time and wind input from LiveSender.ReceiveEvents rather than
            // from a device. Its events are handled by the LiveHandler_ methods below.
            LiveHandler = new LiveTimingHandler();
            LiveHandler.ConnectTimeReceiver(LiveSender.ReceiveEvents);
            LiveHandler.ConnectWindReceiver(LiveSender.ReceiveEvents);
            LiveValues = new LiveValuesAggregator();

            // Both lists must exist before InitializePhotoFinishDevices and
            // AddLiveReactionsHeatResults iterate them.
            startedTimingDevices = new List<ITimingDevice>();
            startedLiveReactionDevices = new List<ILiveReactionDevice>();

            // Its ticks are broadcast as secondary running times. HandleFinish starts it and
            // ResetTime stops it.
            SecondaryRunningTimeGenerator = new RunningTimeGenerator();
            SecondaryRunningTimeGenerator.Tick += SecondaryRunningTimeGenerator_Tick;

            InitializeComponent();

            // Until these exist, InitializeFFHeatList and InitializeReactionHeatList return at
            // their null checks.
            FotofinishHeatResults = new CompositeCollection();
            ReactionHeatResults = new CompositeCollection();

            // Bindings in the XAML resolve against App, not against this window.
            DataContext = this.App;

            // FakeTimer feeds generated times into the same handler as a real livetime device. It
            // is driven by the fake start, stop and reset buttons.
            FakeTimer = new RunningTimeGenerator();
            FakeTimer.Tick += FakeTimer_Tick;

            this.OpenTabs=new ObservableList<MainContentItem>();
            // The tabs declared in ic_tabmenu become the first entries of OpenTabs, each with this
            // window as parent. The first of them is then shown in the main content area.
            OpenTabs.Add(this.ic_tabmenu.Items.Cast<MainContentItem>());
            OpenTabs.ForEach(ot => ot.ParentWindow = this);

            this.addToAnchorablePane(this.OpenTabs.FirstOrDefault().NorririoBase);

            // These handlers read LiveValues.OnTrackHeat when each event arrives, so display
            // output follows whichever heat SetLiveHeat made live.
            LiveHandler.Reset += LiveHandler_Reset;
            LiveHandler.RunningTime += LiveHandler_RunningTime;
            LiveHandler.SecondaryRunningTime += LiveHandler_SecondaryRunningTime;
            LiveHandler.IntermediateTime += LiveHandler_IntermediateTime;
            LiveHandler.RoundKM += LiveHandler_RoundKM;
            LiveHandler.FinishTime += LiveHandler_StopTime;
            LiveHandler.CorrectionTime += LiveHandler_CorrectionTime;
            LiveHandler.Wind += LiveHandler_Wind;
            LiveHandler.LapsToGo += LiveHandler_LapsToGo;
            LiveHandler.HideInfo += LiveHandler_HideInfo;

            // InitializeDisplayOutputs refills this same instance in place, so the containers that
            // were handed it see later changes.
            DisplayOutputDevices = new ObservableList<ITimingDisplayOutputDevice>();
            // These are the IDs offered for ShowMedia, and the first one is selected at start.
            this.AvailableAdvertisementIDs = new ObservableList<int> { 1, 2, 3, 4, 5 };
            this.SelectedAdvertisementID = this.AvailableAdvertisementIDs.First();
            this.DisplayTextValue = "";
            // A heat change from anywhere can trigger an automatic export and a display refresh
            // for the live heat.
            GlobalListener.Instance.OnHeatgroupChanged += Instance_OnHeatgroupChanged;
            this.Title="NORRIRIO Timing Client Version "+ Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            // Both return early while App.Settings is null.
            SetExtendedView();
            TransferSettingsToContainer();
        }

        /// <summary>
        /// Loading a competition that has a serie restarts the export countdown and marks the
        /// export as needed, so AppTimer_Elapsed writes start lists after ten ticks. This is also
        /// called after a database file is opened.
        /// </summary>
        private void App_DataBaseLoaded()
        {
            if (App.CurrentCompetition?.Serie != null)
            {
                ResetAutomaticExport();
                AutomaticExportNeeded = true;
            }
        }

        /// <summary>
        /// Counts the automatic export down by one on each App.Timer tick while an export is
        /// needed. Trace: after ResetAutomaticExport (10) with AutomaticExportNeeded true, the
        /// tenth tick brings the count to 0 and exports all start lists. ExportStartLists then
        /// clears the flag and sets the count back to 10. While the countdown is still at its
        /// default 0, because ResetAutomaticExport has not run yet, the flag alone exports nothing.
        /// </summary>
        private void AppTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (AutomaticExportNeeded && AutomaticExportCountdown > 0)
            {
                AutomaticExportCountdown--;
                if (AutomaticExportCountdown == 0)
                {
                    ExportStartLists(null,true);
                }
            }
        }

        /// <summary>
        /// Stops the broker connection only after the user confirms. No is the default button, and
        /// the box is shown on the default desktop.
        /// </summary>
        private async void but_InternetDisconnect(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_caption"), MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.No) return;
            await App.BrokerClient.Stop();
        }

        private async void but_InternetConnect(object sender, RoutedEventArgs e)
        {
            await App.ConnectViaInternet();
        }

        /// <summary>
        /// Routes a changed setting to the part that depends on it. Each event hits at most one
        /// branch, and other properties are ignored.
        /// </summary>
        private void Settings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.App == null)
                return;

            if (e.PropertyName == nameof(this.App.Settings.LiveTimingSenderRemoteAddress))
                this.LiveSender.SetRemoteIP(this.App.Settings.LiveTimingSenderRemoteAddress);

            else if (e.PropertyName == nameof(this.App.Settings.LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast))
                this.LiveSender.SetUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast(
                    this.App.Settings.LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast);

            else if (e.PropertyName == nameof(this.App.Settings.ShowExtendedView))
                this.SetExtendedView();

            else if (e.PropertyName == nameof(this.App.Settings.UseFotofinishComments))
                this.TransferSettingsToContainer();

        }
        /// <summary>
        /// Copies the fotofinish comment setting and the shared display output list into both
        /// execution containers, skipping any container that does not exist yet. It is called after
        /// settings changes and after InitializeDisplayOutputs.
        /// </summary>
        private void TransferSettingsToContainer()
        {
            if (this.App?.Settings == null)
                return;
            if (this.dc_main != null)
            {
                this.dc_main.UseFotofinishComments = this.App.Settings.UseFotofinishComments;
                this.dc_main.TimingDisplayOutputDevices = DisplayOutputDevices;
            }

            if (this.dc_edit != null)
            {
                this.dc_edit.UseFotofinishComments = this.App.Settings.UseFotofinishComments;
                this.dc_edit.TimingDisplayOutputDevices = DisplayOutputDevices;
            }
        }

        /// <summary>
        /// Each tick of the secondary generator is broadcast as a secondary running time.
        /// </summary>
        private void SecondaryRunningTimeGenerator_Tick(LivetimeData ltd)
        {
            LiveSender.SecondaryRunningTime(ltd);
        }

        private void LiveHandler_HideInfo()
        {
            DisplayOutputsClearInfo(LiveValues.OnTrackHeat);
        }

        /// <summary>
        /// Shows the timing layout first and then resets it. forceSwitch is the DisplayTimingFollow
        /// setting here, while the explicit ShowTiming path passes true.
        /// </summary>
        private void LiveHandler_Reset(LivetimeData ltd)
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, ltd, App.Settings.DisplayTimingFollow);
            DisplayOutputsResetTiming(LiveValues.OnTrackHeat, ltd);
        }

        /// <summary>
        /// Wind from LiveHandler only goes to the displays. Storing wind on a heat is done by
        /// TransferWind.
        /// </summary>
        private void LiveHandler_Wind(decimal windValue)
        {
            DisplayOutputsShowWind(LiveValues.OnTrackHeat, windValue);
        }

        private void LiveHandler_StopTime(LivetimeData ltd)
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, ltd, App.Settings.DisplayTimingFollow);
        }

        private void LiveHandler_CorrectionTime(LivetimeData ltd)
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, ltd, App.Settings.DisplayTimingFollow);
        }

        private void LiveHandler_RoundKM(LivetimeData roundVal, LivetimeData kmVal)
        {

        }

        /// <summary>
        /// Laps to go reach the displays only when both the setting and the license allow it, which
        /// DisplayOutputsShowLapsToGo checks.
        /// </summary>
        private void LiveHandler_LapsToGo(int ltg)
        {
            DisplayOutputsShowLapsToGo(LiveValues.OnTrackHeat, ltg);
        }

        /// <summary>
        /// An intermediate shows its time and then its name as timing info on the displays.
        /// </summary>
        private void LiveHandler_IntermediateTime(LivetimeData ltd, string name)
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, ltd, App.Settings.DisplayTimingFollow);
            DisplayOutputsShowInfo(LiveValues.OnTrackHeat, name);
        }

        private void LiveHandler_RunningTime(LivetimeData ltd)
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, ltd, App.Settings.DisplayTimingFollow);
        }

        /// <summary>
        /// Secondary times reach the displays only when DisplaySecondaryTime is on.
        /// </summary>
        private void LiveHandler_SecondaryRunningTime(LivetimeData ltd)
        {
            DisplayOutputsShowSecondaryTime(LiveValues.OnTrackHeat, ltd);
        }

        /// <summary>
        /// Handles two shapes of change. A collection change (Heatgroup null) checks every heat in
        /// it for an automatic export, and refreshes the display when the live heat is among them.
        /// A single change is only looked at when it is the live heat. The live heat is read once
        /// on entry, so the queued display check uses that heat even if OnTrackHeat changes
        /// meanwhile.
        /// </summary>
        private async Task Instance_OnHeatgroupChanged(object sender, HeatgroupChangedEventArgs e)
        {
            HeatGroup liveHeat = this.LiveValues.OnTrackHeat;
            bool doDispatcher = false;

            if (e.Heatgroup == null)
            {
                CheckAutomaticExport(e.HeatgroupCollection?.OfType<HeatGroup>().ToList());
                if ((e.HeatgroupCollection != null) && (e.HeatgroupCollection.Contains(liveHeat)))
                    doDispatcher = true;
            }
            else
            {
                if (e.Heatgroup == liveHeat)
                {
                    HeatGroup liveChange = e.Heatgroup as HeatGroup;
                    if (liveChange != null)
                    {
                        CheckAutomaticExport(new List<HeatGroup> { liveChange});
                        doDispatcher = true;
                    }
                }
            }


            if (doDispatcher)
            {
                // The display check is queued on the window dispatcher with fromExternalData
                // false. In timing-follow mode the layout may switch, but the auto-switch branch
                // is never taken.
                this.Dispatcher.BeginInvoke(new Action(() => { this.CheckDisplaySwitch(liveHeat, false); }), DispatcherPriority.Normal);
            }
        }

        /// <summary>
        /// Sets AutomaticExportNeeded when any heat belongs to a run event whose round squad state
        /// lies from StartlistSet up to, but not including, Finished. Once the flag is set nothing
        /// more is checked. A null list gives a null result and an empty list gives false, so
        /// neither sets it. The countdown itself is not touched here.
        /// </summary>
        private void CheckAutomaticExport(List<HeatGroup> heatGroups)
        {
            if (AutomaticExportNeeded) return;
            var relevantHg = heatGroups?.Any(hg =>
                (hg.Round?.Event != null) && (hg.Round.Event.IsRun)
                                          && ((int)hg.RoundSquadState >= (int)RoundState.StartlistSet) &&
                                          ((int)hg.RoundSquadState < (int)RoundState.Finished));
            if ((relevantHg != null) && (relevantHg.Value))
            {
                AutomaticExportNeeded=true;
            }

        }


        /// <summary>
        /// Items for the fotofinish selector: the live heat result first, then one container over
        /// the selected device's results. InitializeFFHeatList rebuilds it.
        /// </summary>
        public CompositeCollection FotofinishHeatResults
        {
            get => (CompositeCollection)GetValue(FotofinishHeatResultsProperty);
            set => SetValue(FotofinishHeatResultsProperty, value);
        }

        public static readonly DependencyProperty FotofinishHeatResultsProperty =
            DependencyProperty.Register("FotofinishHeatResults", typeof(CompositeCollection), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// The result chosen in the fotofinish selector, copied to both containers when the
        /// selection changes.
        /// </summary>
        public FotofinishHeatResult CurrentHeatResult
        {
            get => (FotofinishHeatResult)GetValue(CurrentHeatResultProperty);
            set => SetValue(CurrentHeatResultProperty, value);
        }

        public static readonly DependencyProperty CurrentHeatResultProperty =
            DependencyProperty.Register("CurrentHeatResult", typeof(FotofinishHeatResult), typeof(TimingClient), new PropertyMetadata(null));


        /// <summary>
        /// The heat result of the current livedata device, or null when there is none.
        /// </summary>
        public FotofinishHeatResult LiveHeatResult
        {
            get => (FotofinishHeatResult)GetValue(LiveHeatResultProperty);
            set => SetValue(LiveHeatResultProperty, value);
        }

        public static readonly DependencyProperty LiveHeatResultProperty =
            DependencyProperty.Register("LiveHeatResult", typeof(FotofinishHeatResult), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// Items for the reaction selector: live reaction heat results first, then the reaction
        /// file device's results. InitializeReactionHeatList rebuilds it.
        /// </summary>
        public CompositeCollection ReactionHeatResults
        {
            get => (CompositeCollection)GetValue(ReactionHeatResultsProperty);
            set => SetValue(ReactionHeatResultsProperty, value);
        }

        public static readonly DependencyProperty ReactionHeatResultsProperty =
            DependencyProperty.Register("ReactionHeatResults", typeof(CompositeCollection), typeof(TimingClient), new PropertyMetadata(null));

        public ReactionHeatResult CurrentReactionHeatResult
        {
            get => (ReactionHeatResult)GetValue(CurrentReactionHeatResultProperty);
            set => SetValue(CurrentReactionHeatResultProperty, value);
        }

        public static readonly DependencyProperty CurrentReactionHeatResultProperty =
            DependencyProperty.Register("CurrentReactionHeatResult", typeof(ReactionHeatResult), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// The cast of Application.Current, taken in the constructor.
        /// </summary>
        public App App { get; protected set; }


        /// <summary>
        /// InitializeFFHeatList reads this for the device results container.
        /// </summary>
        public ITimingDevice CurrentTimingDevice
        {
            get => (ITimingDevice)GetValue(CurrentTimingDeviceProperty);
            set => SetValue(CurrentTimingDeviceProperty, value);
        }

        public static readonly DependencyProperty CurrentTimingDeviceProperty =
            DependencyProperty.Register("CurrentTimingDevice", typeof(ITimingDevice), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// InitializeReactionHeatList reads this for the file results container.
        /// </summary>
        public IReactionFileDevice CurrentReactionFileDevice
        {
            get => (IReactionFileDevice)GetValue(CurrentReactionFileDeviceProperty);
            set => SetValue(CurrentReactionFileDeviceProperty, value);
        }

        public static readonly DependencyProperty CurrentReactionFileDeviceProperty =
            DependencyProperty.Register("CurrentReactionFileDevice", typeof(IReactionFileDevice), typeof(TimingClient), new PropertyMetadata(null));


        /// <summary>
        /// Asks before closing unless the App is restarting. It then saves, stops the broker and
        /// every started device, stores the window geometry and unloads the App. e.Cancel is set
        /// before the first await because this async void handler returns to WPF at that point, and
        /// a cancel set later would not be seen.
        /// </summary>
        private async void TimingClient_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!App.IsRestartClosing && MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tic_close_text"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tic_close_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                e.Cancel = true;
                return;
            }

            if (App.DataBase != null)
            {
                // ReSharper disable once EmptyGeneralCatchClause
                try
                {
                    // Save errors are swallowed so that shutdown goes on.
                    App.DataBase.SaveChanges(true, false);
                }
                catch (Exception)
                {
                }
            }

            await App.BrokerClient.Stop();

            // Live devices are stopped through both the window's own references and lists and the
            // matching App properties. These calls skip null.
            livetimeDevice?.StopListening();
            App.LivetimeDevice?.StopListening();

            livedataDevice?.StopListening();
            App.LivedataDevice?.StopListening();
            if (startedLiveWindDevices != null)
            {
                foreach (ILivewindDevice device in startedLiveWindDevices)
                {
                    device?.StopListening();
                }
            }

            App.LivewindDevice?.StopListening();
            if (startedLiveReactionDevices != null)
            {
                foreach (ILiveReactionDevice device in startedLiveReactionDevices)
                {
                    device?.StopListening();
                }
            }

            App.LiveReactionDevice?.StopListening();

            if (DisplayOutputDevices != null)
            {
                foreach (ITimingDisplayOutputDevice dev in DisplayOutputDevices)
                {
                    dev.StopListening();
                }
            }

            App.Settings.WindowHeight = Height;
            App.Settings.WindowWidth = Width;
            // A minimized window is stored as Normal, so the next start does not open minimized.
            App.Settings.WindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;

            // Runs last, after all devices are stopped and the settings are written.
            App.UnloadApplication();
        }


        /// <summary>
        /// Asks again if a serie download is already running, then asks for confirmation. Tabs and
        /// both containers' heats are cleared before the request, so no heat from the old data
        /// stays shown.
        /// </summary>
        private async void btn_RequestCompetition_Click(object sender, RoutedEventArgs e)
        {
            if (App.BrokerClient.CurrentlyRequestingSerie && MessageBox.Show("Es wird gerade bereits eine Datenbank-Download Anfrage bearbeitet. Trotzdem nochmal anfragen?", LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;
            if (MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_text_heats"), LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No) return;

            this.OpenTabs.Clear();
            dc_main.CurrentHeatGroup = null;
            dc_edit.CurrentHeatGroup = null;
            await App.RequestSerie();
        }

        /// <summary>
        /// Resends the whole heat of the selected execution tab. No heat gives a message, a heat
        /// without a round returns silently, and the confirmation text names the round.
        /// </summary>
        private async void btn_ResendAllResults_Click(object sender, RoutedEventArgs e)
        {
            ucExecutionDropContainer ctrl = this.OpenTabs.FirstOrDefault(ot => ot.IsSelected && ot.NorririoBase is ucExecutionDropContainer)?.NorririoBase as ucExecutionDropContainer;
            if (ctrl != null)
            {

                if (ctrl.CurrentHeatGroup == null)
                {
                    MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_all_results_no_heat"));
                    return;
                }
                if (ctrl.CurrentHeatGroup.Round == null) return;


                if (MessageBox.Show(string.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send_all_results_round_text"), ctrl.CurrentHeatGroup.Round), LocExtension.GetLocalizedValue < string>("norririo.resources:ui:send_all_results_round_caption"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    await App.SendDataAsync(ctrl.CurrentHeatGroup.GetDataForNetwork(true)).ConfigureAwait(false);
                }
            }

        }

        /// <summary>
        /// App.LoadClient runs before InitializeDevices, whose initializers read the App device
        /// lists. The method ends with LiveHeatResult null even if InitializeLiveData set it; the
        /// next livedata event sets it again.
        /// </summary>
        private void TimingClient_OnLoaded(object sender, RoutedEventArgs e)
        {
            App.LoadClient();

            dc_main.PropertyChanged += container_propertyChanged;
            dc_edit.PropertyChanged += container_propertyChanged;

            InitializeDevices();
            

            LiveHeatResult = null;
        }

        /// <summary>
        /// Reacts only to CurrentHeatGroup. A change in dc_main makes that heat the live heat
        /// through SetLiveHeat. A change in either container refilters the fotofinish list, whose
        /// filter compares against both containers' heats.
        /// </summary>
        private void container_propertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName == nameof(ucExecutionDropContainer.CurrentHeatGroup))
            {
                if (sender == this.dc_main)
                {
                    this.SetLiveHeat();
                }

                this.FilterFotofinishList();
            }
        }

        /// <summary>
        /// Picking a heat in the event list assigns it to dc_main, and container_propertyChanged
        /// turns the container's change notification into SetLiveHeat.
        /// </summary>
        private void Eventlist_HeatChanged(HeatGroup hg)
        {
            dc_main.CurrentHeatGroup = hg;
        }
       

        /// <summary>
        /// Hides the toolbar's overflow part and removes the margin of the main panel border, both
        /// found by their template names. A template without these parts is left as it is.
        /// </summary>
        private void Toolbar_Loaded(object sender, RoutedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;

            FrameworkElement overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }

            FrameworkElement mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                mainPanelBorder.Margin = new Thickness();
            }
        }

        private void fotofinishFilter_Click(object sender, RoutedEventArgs e)
        {
            FilterFotofinishList();
        }

        /// <summary>
        /// Does nothing while the window is hidden. Assigning Filter on the selected device's
        /// default view makes the view apply the predicate below again.
        /// </summary>
        private void FilterFotofinishList()
        {
            if (!IsVisible) return;

            ITimingDevice device = cmb_DeviceSelector.SelectedItem as ITimingDevice;
            if (device != null)
            {
                ListCollectionView view = device.Results.DefaultView;
                if (view != null)
                {
                    view.Filter = FilterFotofinishList;
                }
            }
        }

        /// <summary>
        /// Items that are not fotofinish results are hidden. With the relevant option checked, a
        /// result is hidden only when three things hold: it is the file assigned to its heat, that
        /// heat already has a submission time (Ticks above zero), and neither container shows that
        /// heat. Everything else stays visible. Example: a submitted heat open in dc_edit keeps its
        /// file visible, and once neither container shows it, the file drops out.
        /// </summary>
        private bool FilterFotofinishList(object obj)
        {
            FotofinishHeatResult result = obj as FotofinishHeatResult;
            if (result == null) return false;

            if (rb_filterfotofinish_relevant.IsChecked.HasValue)
            {
                if (rb_filterfotofinish_relevant.IsChecked.Value)
                {
                    if (result.HeatGroup != null && result.Filename == result.HeatGroup.FotofinishFile)
                    {
                        if (result.HeatGroup.FotofinishSubmission.Ticks > 0)
                        {
                            if (dc_main.CurrentHeatGroup == result.HeatGroup || dc_edit.CurrentHeatGroup == result.HeatGroup)
                            {
                                return true;
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the last live wind value as if it came from the device, so it is also broadcast
        /// and sent to the network.
        /// </summary>
        private async void btnTransmitWind_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.Livewind != null)
            {
                if (this.Livewind.Wind.HasValue)
                {
                    await TransferWind(this.Livewind.Wind.Value, fromLiveDevice: true);
                }
            }
        }

        /// <summary>
        /// Transfers the rounded live time as the unofficial winner time of dc_main's heat.
        /// </summary>
        private async void btnTransmitTime_OnClick(object sender, RoutedEventArgs e)
        {
            if (this.Livetime != null)
            {
                await TransferUnofficialTime(this.Livetime.ToRoundedValue(), fromLiveDevice: true);
            }
        }


        private void btnLogWindow_OnClick(object sender, RoutedEventArgs e)
        {
            App.OpenLogWindow();
        }

        /// <summary>
        /// Rebuilds the fotofinish list and gives the selected timing device to both containers.
        /// </summary>
        private void Cmb_DeviceSelector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            InitializeFFHeatList();

            ITimingDevice dev = cmb_DeviceSelector.SelectedItem as ITimingDevice;
            dc_main.TimingDevice = dev;
            dc_edit.TimingDevice = dev;
        }

        private void Cmb_FotofinishSelector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (dc_main != null) dc_main.CurrentHeatResult = CurrentHeatResult;
            if (dc_edit != null) dc_edit.CurrentHeatResult = CurrentHeatResult;
        }

        private void Cmb_ReactionDeviceSelector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            InitializeReactionHeatList();

            IReactionFileDevice dev = cmb_ReactionDeviceSelector.SelectedItem as IReactionFileDevice;
            dc_main.ReactionFileDevice = dev;
            dc_edit.ReactionFileDevice = dev;
        }

        private void Cmb_ReactionSelector_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (dc_main != null) dc_main.CurrentReactionHeatResult = CurrentReactionHeatResult;
            if (dc_edit != null) dc_edit.CurrentReactionHeatResult = CurrentReactionHeatResult;
        }

        /// <summary>
        /// The last live time shown in the window. It is always set through the dispatcher.
        /// </summary>
        public LivetimeData Livetime
        {
            get => (LivetimeData)GetValue(LivetimeProperty);
            set => SetValue(LivetimeProperty, value);
        }

        public static readonly DependencyProperty LivetimeProperty =
            DependencyProperty.Register("Livetime", typeof(LivetimeData), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// The last wind value shown, set through the dispatcher at Background priority.
        /// </summary>
        public LivewindData Livewind
        {
            get => (LivewindData)GetValue(LivewindProperty);
            set => SetValue(LivewindProperty, value);
        }

        public static readonly DependencyProperty LivewindProperty =
            DependencyProperty.Register("Livewind", typeof(LivewindData), typeof(TimingClient), new PropertyMetadata(null));

        //Methods which lead to import / offline data

        private void btn_OpenFile_Click(object sender, RoutedEventArgs e)
        {
            // Opens a database file chosen by the user; cancelling does nothing. Global
            // notifications are off while the file opens, the probe is stopped, and the export
            // countdown is then armed as for any loaded database.
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") + "|*.sdf";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
            GlobalListener.Instance.Notificate = false;
            this.App.OpenDataBase(dlg.FileName);
            App.Probe.Stop();
            GlobalListener.Instance.Notificate = true;

            App_DataBaseLoaded();

        }

        private void btn_SaveFile_Click(object sender, RoutedEventArgs e)
        {
            if (this.App.DatabaseIsOpen)
            {
                App.DataBase.SaveChanges(true, false);
            }
        }

        /// <summary>
        /// After the modal setup dialog closes, all devices are re-initialized and the settings
        /// saved, so changes take effect without a restart.
        /// </summary>
        private void btn_DeviceSetup_Click(object sender, RoutedEventArgs e)
        {
            new wdHardwareDeviceSetup
            {
                Owner = App.MainWindow,
                HardwareDeviceSetup =
                {
                    PluginLoader = App.TimingPlugins
                },
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();
            InitializeDevices();
            App.Settings.Save();
        }

        /// <summary>
        /// Re-initializes every device group. It then restores the previously selected timing and
        /// reaction devices when they are still listed, or else selects the first entry; an empty
        /// selector keeps no selection. The App device list properties are set to null once the
        /// initializers have read them.
        /// </summary>
        private void InitializeDevices()
        {
            InitializeLiveTiming();
            InitializeLiveWind();
            InitializeLiveData();
            InitializeLiveReaction();
            InitializePhotoFinishDevices();
            InitializeDisplayOutputs();

            object ff = cmb_DeviceSelector.SelectedValue;
            App.TimingDevices = null;
            if (ff != null && cmb_DeviceSelector.Items.Contains(ff))
            {
                cmb_DeviceSelector.SelectedValue = ff;
            }
            else if (cmb_DeviceSelector.Items.Count > 0)
            {
                cmb_DeviceSelector.SelectedIndex = 0;
            }

            object rr = cmb_ReactionDeviceSelector.SelectedValue;
            App.ReactionDevices = null;
            if (rr != null && cmb_ReactionDeviceSelector.Items.Contains(rr))
            {
                cmb_ReactionDeviceSelector.SelectedValue = rr;
            }
            else if (cmb_ReactionDeviceSelector.Items.Count > 0)
            {
                cmb_ReactionDeviceSelector.SelectedIndex = 0;
            }

            App.LivetimeDevice = null;
            App.LivewindDevice = null;
            App.LivedataDevice = null;
            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
            App.DisplayOutputDevices = null;
        }
        /// <summary>
        /// Unsubscribes before clearing, so a repeated call does not attach the handler twice.
        /// Every timing device is initialized, and the timing-files license flag is passed as the
        /// start argument.
        /// </summary>
        private void InitializePhotoFinishDevices()
        {
            foreach (ITimingDevice device in startedTimingDevices)
            {
                device.HeatResultReceived -= TimingDevice_HeatResultReceived;
            }

            startedTimingDevices.Clear();

            bool start = this.App.IsModuleLicensed(NorririoModule.TIMING_FILES);
            foreach (ITimingDevice device in this.App.TimingDevices.OfType<ITimingDevice>())
            {
                device.HeatResultReceived += TimingDevice_HeatResultReceived;
                device.InitializeDevice(start);
                startedTimingDevices.Add(device);
            }
        }

        /// <summary>
        /// Stops and detaches the devices of the last run, then starts each current App live wind
        /// device. Calling StopListening before StartListening restarts a device that is still
        /// listening.
        /// </summary>
        private void InitializeLiveWind()
        {
            if (startedLiveWindDevices != null)
            {
                foreach (ILivewindDevice device in startedLiveWindDevices)
                {
                    device.StopListening();
                    device.OnLivewindReceived -= LivetimedeviceOnOnLivewindReceived;
                }

                startedLiveWindDevices.Clear();
            }
            else
            {
                startedLiveWindDevices = new List<ILivewindDevice>();
            }

            foreach (ILivewindDevice device in this.App.LiveWindDevices)
            {
                device.StopListening();
                device.StartListening();
                device.OnLivewindReceived += LivetimedeviceOnOnLivewindReceived;
                startedLiveWindDevices.Add(device);
            }

            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
        }

        /// <summary>
        /// Sorts wind data by kind. A running value only goes to the displays as continuous wind,
        /// and a reset clears wind through ResetWind. Any other value is transferred to the heat
        /// when it carries a reading. Only this last path updates the Livewind property.
        /// </summary>
        private async void LivetimedeviceOnOnLivewindReceived(LivewindData data)
        {
            if (data.IsRunning)
            {
                this.OnContinuousWind(data);
                return;
            }

            if (data.IsReset)
            {
                this.ResetWind(data);
                return;
            }

            if (data?.Wind != null && !data.IsReset)
            {
                await this.TransferWind(data.Wind.Value, fromLiveDevice: true);
            }

            this.Dispatcher.BeginInvoke(new Action(() => { this.Livewind = data; }), DispatcherPriority.Background);
        }

        private void LivetimeDevice_OnLiveLapsToGoReceived(LiveLapsToGoData data)
        {
            if (data == null)
                return;

            OnLapsToGo(data.LapsToGo);
        }

        private async void LivetimeDevice_OnLiveStartReceived(LiveStartData data)
        {
            if(data == null)
                return;

            await TransferStartTime(data);
        }

        /// <summary>
        /// Writes a start time from a livetime or livedata device into dc_main's heat and sends the
        /// heat. A tick value equal to the one already stored is ignored, so repeated start events
        /// send nothing. The heat must also be InProgress.
        /// </summary>
        private async Task TransferStartTime(LiveStartData data)
        {
            if (dc_main.CurrentHeatGroup == null)
                return;

            if (dc_main.CurrentHeatGroup.RealStarttime.HasValue)   
                if(dc_main.CurrentHeatGroup.RealStarttime.Value.Ticks == data.TimeTicks)
                    return;
            
            if (dc_main.CurrentHeatGroup.State != HeatgroupState.InProgress)
                return;

            dc_main.CurrentHeatGroup.RealStarttime = TimeSpan.FromTicks(data.TimeTicks);

            await App.SendDataAsync(dc_main.CurrentHeatGroup).ConfigureAwait(false);
        }
        /// <summary>
        /// Detaches the four handlers from the previous device before taking App.LivetimeDevice. A
        /// device that stays the same therefore ends up with each handler attached once.
        /// </summary>
        private void InitializeLiveTiming()
        {
            if (livetimeDevice != null)
            {
                livetimeDevice.StopListening();
                livetimeDevice.OnLivetimeReceived -= livetimedevice_OnLivetimeReceived;
                livetimeDevice.OnLivewindReceived -= LivetimedeviceOnOnLivewindReceived;
                livetimeDevice.OnLiveLapsToGoReceived -= LivetimeDevice_OnLiveLapsToGoReceived;
                livetimeDevice.OnLiveStartReceived -= LivetimeDevice_OnLiveStartReceived;

            }

            livetimeDevice = App.LivetimeDevice;
            if (livetimeDevice != null)
            {
                livetimeDevice.StopListening();
                livetimeDevice.StartListening();
                livetimeDevice.OnLivetimeReceived += livetimedevice_OnLivetimeReceived;
                livetimeDevice.OnLivewindReceived += LivetimedeviceOnOnLivewindReceived;
                livetimeDevice.OnLiveLapsToGoReceived += LivetimeDevice_OnLiveLapsToGoReceived;
                livetimeDevice.OnLiveStartReceived += LivetimeDevice_OnLiveStartReceived;
            }
        }

        /// <summary>
        /// Works like InitializeLiveTiming, for a device that also reports fotofinish data,
        /// on-track heats and start times. Sync is set to the window dispatcher before listening
        /// starts. The fotofinish list is then rebuilt so that it holds the device's heat result.
        /// </summary>
        private void InitializeLiveData()
        {
            if (livedataDevice != null)
            {
                livedataDevice.StopListening();
                livedataDevice.OnLivetimeReceived -= livetimedevice_OnLivetimeReceived;
                livedataDevice.OnLivewindReceived -= LivetimedeviceOnOnLivewindReceived;
                livedataDevice.OnLivedataReceived -= livedataDevice_OnLivedataReceived;
                livedataDevice.OnTrackHeatReceived -= LivedataDevice_OnTrackHeatReceived;
                livedataDevice.OnLiveStartReceived -= LivedataDevice_OnLiveStartReceived;
                LiveHeatResult = null;
            }

            livedataDevice = App.LivedataDevice;
            if (livedataDevice != null)
            {
                livedataDevice.StopListening();
                livedataDevice.Sync = this.Dispatcher;
                livedataDevice.StartListening();
                livedataDevice.OnLivetimeReceived += livetimedevice_OnLivetimeReceived;
                livedataDevice.OnLivewindReceived += LivetimedeviceOnOnLivewindReceived;
                livedataDevice.OnLivedataReceived += livedataDevice_OnLivedataReceived;
                livedataDevice.OnTrackHeatReceived += LivedataDevice_OnTrackHeatReceived;
                livedataDevice.OnLiveStartReceived += LivedataDevice_OnLiveStartReceived;
                
                LiveHeatResult = livedataDevice.HeatResult;
            }

            InitializeFFHeatList();

            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
        }

        private async void LivedataDevice_OnLiveStartReceived(LiveStartData data)
        {
            if(data == null)
                return;

            await TransferStartTime(data);
        }

        /// <summary>
        /// Stops and detaches previously started reaction devices. It then starts each App live
        /// reaction device with the dispatcher as Sync and rebuilds the reaction list.
        /// </summary>
        private void InitializeLiveReaction()
        {
            if (startedLiveReactionDevices != null)
            {
                foreach (ILiveReactionDevice device in startedLiveReactionDevices)
                {
                    device.StopListening();
                    device.OnLiveReactionReceived -= LiveReactionDevice_OnLiveReactionReceived;
                }
            }
            else
            {
                startedLiveReactionDevices = new List<ILiveReactionDevice>();
            }
            startedLiveReactionDevices.Clear();

            foreach (ILiveReactionDevice device in App.LiveReactionDevices)
            {
                device.StopListening();
                device.Sync = this.Dispatcher;
                device.StartListening();
                device.OnLiveReactionReceived += LiveReactionDevice_OnLiveReactionReceived;
                startedLiveReactionDevices.Add(device);
            }

            InitializeReactionHeatList();

            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
        }

        /// <summary>
        /// Returns while ReactionHeatResults does not exist yet. The file device's results are
        /// added as one container, and live results are then put in front of it.
        /// </summary>
        private void InitializeReactionHeatList()
        {
            if (ReactionHeatResults == null)
                return;

            ReactionHeatResults.Clear();
            if (CurrentReactionFileDevice != null)
            {
                CollectionContainer reactionFileColContainer = new CollectionContainer();
                reactionFileColContainer.Collection = CurrentReactionFileDevice.Results;
                ReactionHeatResults.Add(reactionFileColContainer);
            }

            AddLiveReactionsHeatResults();
        }

        /// <summary>
        /// Each live device's heat result is inserted at the top unless it is already in the list.
        /// Example: with devices A and B started on an empty list, A goes in first and B is then
        /// inserted before it, giving B, A.
        /// </summary>
        private void AddLiveReactionsHeatResults()
        {
            foreach (ILiveReactionDevice device in startedLiveReactionDevices)
            {
                ReactionHeatResult newResult = device.HeatResult;

                if (!ReactionHeatResults.Contains(newResult))
                {
                    ReactionHeatResults.Insert(0, newResult);
                }
            }
        }

        /// <summary>
        /// Runs on the dispatcher. When live reaction submission is on in dc_main, a heat result is
        /// submitted for the whole heat and every entry is resent; otherwise a single result is
        /// submitted for one entry. The heat itself joins the resend only when the event uses false
        /// starts.
        /// </summary>
        private void LiveReactionDevice_OnLiveReactionReceived(ReactionSingleResult singleResult, ReactionHeatResult heatResult)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                AddLiveReactionsHeatResults();

                if (dc_main.DoLiveReactionSubmission)
                {
                    if (heatResult != null)
                    {
                        heatResult.SubmitToHeatgroup(dc_main.ReactionSubmissionType, dc_main.CurrentHeatGroup);
                        if (dc_main.CurrentHeatGroup != null)
                        {
                            List<EntityBase> resendThem = new List<EntityBase>();
                            resendThem.AddRange(dc_main.CurrentHeatGroup.Entries);
                            if (dc_main.CurrentHeatGroup.Round.Event.UseFalseStart)
                            {
                                resendThem.Add(dc_main.CurrentHeatGroup);
                            }
                            GlobalListener.Instance.NotifyNetwork("this", resendThem);
                        }
                    }
                    else if (singleResult != null)
                    {
                        SingleEntry submittedEntry = singleResult.SubmitToHeatGroup(dc_main.ReactionSubmissionType, dc_main.CurrentHeatGroup);
                        if (submittedEntry != null)
                        {
                            if (dc_main.CurrentHeatGroup.Round.Event.UseFalseStart)
                            {
                                var resendThem = new List<EntityBase>{submittedEntry, submittedEntry.HeatGroup};
                                GlobalListener.Instance.NotifyNetwork("this", resendThem);
                            }
                            else
                            {
                                GlobalListener.Instance.NotifyNetwork("this", submittedEntry);
                            }

                        }
                    }
                }

            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Returns while FotofinishHeatResults does not exist yet. Otherwise it clears the list,
        /// adds the selected device's results as one container and puts the live heat result in
        /// front.
        /// </summary>
        private void InitializeFFHeatList()
        {
            if (FotofinishHeatResults == null)
                return;

            FotofinishHeatResults.Clear();

            if (CurrentTimingDevice != null)
            {
                CollectionContainer ffColContainer = new CollectionContainer();
                ffColContainer.Collection = CurrentTimingDevice.Results;
                FotofinishHeatResults.Add(ffColContainer);
            }
            if (LiveHeatResult != null && !FotofinishHeatResults.Contains(LiveHeatResult))
            {
                FotofinishHeatResults.Insert(0, LiveHeatResult);
            }

        }

        /// <summary>
        /// Runs on the dispatcher for each livedata event. It refreshes LiveHeatResult and appends
        /// it when missing; here it goes at the end, while InitializeFFHeatList puts it first. In
        /// automatic mode, a heat result puts its heat on track, marks it InProgress and enables
        /// live submission. With live submission on and dc_main's heat InProgress, the whole live
        /// heat result is submitted for a single or heat result and deletions are applied. Then the
        /// display is checked as external data, the heat is sent, and in automatic mode it is
        /// closed when complete.
        /// </summary>
        private async void livedataDevice_OnLivedataReceived(FotofinishSingleResult singleResult, FotofinishHeatResult heatResult, FotofinishDeleteSingleResult deleteSingleResult)
        {
            this.Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                LiveHeatResult = livedataDevice.HeatResult;
                if (!FotofinishHeatResults.Contains(LiveHeatResult))
                {
                    FotofinishHeatResults.Add(LiveHeatResult);
                }

                if (App.Settings.AutomaticModeEnabled)
                {
                    if (heatResult != null && heatResult.HeatGroup != null)
                    {
                        SetHeatAsOnTrack(heatResult.HeatGroup);
                        await SetHeatInProgress(heatResult.HeatGroup);
                        dc_main.DoLiveSubmission = true;
                    }
                }

                if (dc_main.DoLiveSubmission && dc_main.CurrentHeatGroup != null &&
                    dc_main.CurrentHeatGroup.State == HeatgroupState.InProgress)
                {
                    if (singleResult != null || heatResult != null)
                    {
                        await LiveHeatResult.SubmitToHeatgroupAsync(dc_main.FotofinishSubmissionType, App.Settings.UseLiveFotofinishComments,
                            dc_main.CurrentHeatGroup);
                    }
                    if (deleteSingleResult != null)
                    {
                        await deleteSingleResult.SubmitToHeatgroup(dc_main.FotofinishSubmissionType, App.Settings.UseLiveFotofinishComments,
                            dc_main.CurrentHeatGroup);
                    }

                    // fromExternalData true lets the auto-switch setting move a timing display to
                    // results.
                    this.CheckDisplaySwitch(dc_main.CurrentHeatGroup, true);

                    await App.SendDataAsync(dc_main.CurrentHeatGroup.GetDataForNetwork(true)).ConfigureAwait(false);
                    await App.SendDataAsync(dc_main.CurrentHeatGroup.GetDataForNetwork(true));

                    if (App.Settings.AutomaticModeEnabled)
                        await CloseHeatIfPossible(dc_main.CurrentHeatGroup);
                }
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Acts only in automatic mode: the reported heat is put on track in dc_main and marked
        /// InProgress.
        /// </summary>
        private void LivedataDevice_OnTrackHeatReceived(HeatGroup hg)
        {
            if ((App.Settings == null) || (!App.Settings.AutomaticModeEnabled) || (hg == null)) return;
            this.Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                SetHeatAsOnTrack(hg);
                await SetHeatInProgress(hg);
            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Central handling of live times. A reset clears wind and time, and a running time is only
        /// broadcast. A stopped time goes to LiveValues.CurrentIntermediate when the heat has
        /// intermediates, and otherwise counts as a finish. Every value that is not a reset is
        /// finally shown through Livetime.
        /// </summary>
        private async void livetimedevice_OnLivetimeReceived(LivetimeData data)
        {
            if (data.IsReset)
            {
                ResetLive(data, null);
            }
            else
            {
                if (data.IsRunning)
                {
                    LiveSender.RunningTime(data);
                }
                else
                {
                    if (dc_main.CurrentHeatGroup == null)
                    {
                        LiveSender.FinishTime(data);
                        // Without a heat, every stop is sent as a finish. IsFinished is still set,
                        // so if a heat is picked before a reset, HandleFinish treats its next stop
                        // as a correction.
                        LiveValues.IsFinished = true;
                    }
                    else
                    {
                        if (dc_main.CurrentHeatGroup.IntermediateTimeValues.Count > 0)
                        {
                            // Ordered by the intermediate's Order, the same order
                            // SetLiveIntermediates uses, so the index check and the searches for
                            // earlier points below match it.
                            List<IntermediateTimeValue> intermedates = dc_main.CurrentHeatGroup.IntermediateTimeValues
                                .OrderBy(v => v.IntermediateTime.Order).ToList();
                            var currentInter = LiveValues.CurrentIntermediate;

                            bool isIncrementPosible = true;
                            // No current intermediate, or a Finish one, goes through HandleFinish.
                            // It returns false when the heat was already finished; the stored
                            // value and the splits then stay unchanged and a correction is sent
                            // instead.
                            if (currentInter == null || currentInter.IntermediateTime.Type == IntermediateType.Finish)
                            {
                                isIncrementPosible = await HandleFinish(data,true);
                            }

                            if (currentInter !=null)
                            {
                                if (currentInter.IntermediateTime.Type != IntermediateType.Finish)
                                    LiveSender.IntermediateTime(data, currentInter?.IntermediateTime.Name);

                                if (isIncrementPosible)
                                    currentInter.TimeValue =  data.ToRoundedValue();

                                // Splits are computed for any intermediate after the first in the
                                // list, except a straight start time. one is the time since the
                                // latest earlier Round or BothTimes point, and two is the time
                                // since the latest earlier TwoLapTime or BothTimes point; a
                                // missing or untimed earlier point leaves the split at 0. Example:
                                // a Round at Order 1 stored 60.00, and the current Round at Order
                                // 2 stops at 121.50. That gives one 61.50 and two 0, so RoundKM
                                // gets one value and a null.
                                if ((intermedates.IndexOf(currentInter) > 0 && currentInter.IntermediateTime.Type != IntermediateType.StraightStartTime) && isIncrementPosible)
                                {

                                    double one = 0;
                                    double two = 0;
                                    if (currentInter.IntermediateTime.Type == IntermediateType.Round || currentInter.IntermediateTime.Type == IntermediateType.BothTimes ||
                                        currentInter.IntermediateTime.Type == IntermediateType.Finish)
                                    {
                                        var lastToCalculateOne = intermedates.LastOrDefault(i => (
                                            i.IntermediateTime.Type == IntermediateType.Round ||
                                            i.IntermediateTime.Type == IntermediateType.BothTimes) && (i.IntermediateTime.Order < currentInter.IntermediateTime.Order));
                                        if (lastToCalculateOne != null && lastToCalculateOne.TimeValue > 0)
                                            one = (currentInter.TimeValue - lastToCalculateOne.TimeValue);
                                    }
                                    if (currentInter.IntermediateTime.Type == IntermediateType.TwoLapTime || currentInter.IntermediateTime.Type == IntermediateType.BothTimes ||
                                        currentInter.IntermediateTime.Type == IntermediateType.Finish)
                                    {
                                        var lastToCalculateTwo = intermedates.LastOrDefault(i => (
                                            i.IntermediateTime.Type == IntermediateType.TwoLapTime ||
                                            i.IntermediateTime.Type == IntermediateType.BothTimes) && (i.IntermediateTime.Order < currentInter.IntermediateTime.Order));
                                        if (lastToCalculateTwo != null && lastToCalculateTwo.TimeValue > 0)
                                            two = (currentInter.TimeValue - lastToCalculateTwo.TimeValue);
                                    }

                                    // Only positive splits are broadcast, each as a stopped time;
                                    // nothing is sent when both are 0.
                                    if ((one > 0)||(two>0))
                                    {
                                        LivetimeData oneLtd = null;
                                        if (one > 0)
                                        {
                                            oneLtd = LivetimeData.FromValue(one);
                                            oneLtd.IsRunning = false;
                                        }
                                        LivetimeData twoLtd = null;
                                        if (two > 0)
                                        {
                                            twoLtd = LivetimeData.FromValue(two);
                                            twoLtd.IsRunning = false;
                                        }
                                        LiveSender.RoundKM(oneLtd, twoLtd);
                                    }
                                }

                                // Marks this intermediate as the last one and moves
                                // CurrentIntermediate on, so the following stop is recorded at the
                                // next point.
                                this.SetLiveIntermediates(currentInter);
                                
                                // The stored intermediate value is sent to the network.
                                GlobalListener.Instance.NotifyNetwork("this", currentInter);
                            }
                        }
                        else
                        {
                            // A heat without intermediates records its finish through HandleFinish
                            // alone.
                            await HandleFinish(data, false);
                        }
                    }
                }


                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Livetime = data;
                }), DispatcherPriority.Normal);
            }
        }


        /// <summary>
        /// The first stop after a reset is the finish. It is broadcast, the secondary running time
        /// starts for courses over 400 (800 starts it, 400 does not), the rounded time becomes the
        /// unofficial winner time, and IsFinished is set. Every later stop until ResetTime is sent
        /// as a correction time and returns false.
        /// </summary>
        private async Task<bool> HandleFinish(LivetimeData ltd, bool isFromIntermediates)
        {
            if (LiveValues.IsFinished)
            {
                LiveSender.CorrectionTime(ltd);
                return false;
            }
            
            LiveSender.FinishTime(ltd);

            if ((LiveValues.OnTrackHeat?.Round?.Event != null) && (LiveValues.OnTrackHeat.Round.Event.CourseLength > 400.0d))
            {
                SecondaryRunningTimeGenerator.Start(ltd);
            }
            await TransferUnofficialTime(ltd.ToRoundedValue(),true);
            LiveValues.IsFinished = true; 
            return true;
        }


        /// <summary>
        /// A null argument, as from the reset button, becomes a synthesized reset value. Stopping
        /// the secondary time and clearing IsFinished lets the next stop count as a finish again.
        /// </summary>
        private void ResetTime(LivetimeData ltd)
        {
            if (ltd == null)
                ltd = new LivetimeData {IsReset = true};

            SecondaryRunningTimeGenerator.Stop();
            LiveValues.IsFinished = false;

            LiveSender.Reset(ltd);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Livetime = ltd;
            }), DispatcherPriority.Normal);
        }

        /// <summary>
        /// Handles a null argument the same way as ResetTime, for wind.
        /// </summary>
        private void ResetWind(LivewindData lwd)
        {
            if (lwd == null)
                lwd = new LivewindData {IsReset = true};

            LiveSender.ResetWind();

            this.Dispatcher.BeginInvoke(new Action(() => { this.Livewind = lwd; }), DispatcherPriority.Background);
        }

        private void ResetLive(LivetimeData ltd, LivewindData lwd)
        {
            ResetWind(lwd);
            ResetTime(ltd);
        }

        /// <summary>
        /// Makes dc_main's heat the live heat. OnTrackHeat is set first because the following steps
        /// read it: the intermediates are recomputed from stored values, laps to go are reset, the
        /// heat ID is broadcast (null when there is no heat) and the display is checked.
        /// </summary>
        private void SetLiveHeat()
        {
            LiveValues.OnTrackHeat = dc_main.CurrentHeatGroup;

            SetLiveIntermediates(null);
            SetInitialLapsToGo();
            LiveSender.HeatID(((EntityBase)LiveValues.OnTrackHeat)?.ObjId);
            CheckDisplaySwitch(LiveValues.OnTrackHeat, false);
        }

        /// <summary>
        /// Chooses LastIntermediate and the CurrentIntermediate that the next stop will fill. A
        /// given value in the list becomes the last one; otherwise the last one is the last value
        /// with a time, or else the first. Example with times 30.1, 0, 0: last is the first and
        /// current is the second. With no times yet, last and current are both the first. When the
        /// last one is the end of the list, current stays on it, so a further stop targets it
        /// again.
        /// </summary>
        private void SetLiveIntermediates(IntermediateTimeValue currentIntermediate)
        {
            if (LiveValues.OnTrackHeat == null || LiveValues.OnTrackHeat.IntermediateTimeValues.Count == 0)
            {
                LiveValues.LastIntermediate = null;
                LiveValues.CurrentIntermediate = null;
                return;
            }

            var list = LiveValues.OnTrackHeat.IntermediateTimeValues.OrderBy(v => v.IntermediateTime.Order).ToList();

            if (currentIntermediate != null && list.Contains(currentIntermediate))
            {
                LiveValues.LastIntermediate = currentIntermediate;
            }
            else
            {
                var lastIntermediate = list.LastOrDefault(v => v.TimeValue > 0);
                if (lastIntermediate != null)
                {
                    LiveValues.LastIntermediate = lastIntermediate;
                }
                else
                {
                    LiveValues.LastIntermediate = list.FirstOrDefault();
                }
            }

            if (LiveValues.LastIntermediate == null)
            {
                LiveValues.CurrentIntermediate = list.FirstOrDefault();
                return;
            }

            if (LiveValues.LastIntermediate.TimeValue <= 0)
            {
                LiveValues.CurrentIntermediate = LiveValues.LastIntermediate;
                return;
            }

            int nextIndex = list.IndexOf(LiveValues.LastIntermediate) + 1;
            if (nextIndex < list.Count)
            {
                LiveValues.CurrentIntermediate = list[nextIndex];
                return;
            }

            LiveValues.CurrentIntermediate = list.Last();
        }

        /// <summary>
        /// Derives laps to go from the course length and a reference lap of 200 indoors or 400
        /// otherwise, rounded up; shorter courses get 0. Examples: 5000 outdoors gives 12.5, so 13;
        /// 800 gives 2; 300 gives 0; 600 indoors gives 3. A heat without round, event or
        /// competition also gives 0. The value is then sent to the displays when licensed.
        /// </summary>
        private void SetInitialLapsToGo()
        {
            if (LiveValues.OnTrackHeat?.Round?.Event?.Competition == null)
            {
                LiveValues.LapsToGo = 0;
            }
            else
            {
                double courseLength = LiveValues.OnTrackHeat.Round.Event.CourseLength;
                int refLapLength = LiveValues.OnTrackHeat.Round.Event.Competition.Environment == CompetitionEnvironment.Indoor
                    ? 200
                    : 400;
                double lapsToGo = 0;

                if (refLapLength <= courseLength)
                {
                    lapsToGo = Math.Ceiling(courseLength / refLapLength);
                }

                LiveValues.LapsToGo = (int)lapsToGo;
            }

            DisplayOutputsInitLapsToGo(LiveValues.OnTrackHeat, LiveValues.LapsToGo);
        }

        /// <summary>
        /// Only a positive time for an InProgress heat is stored; the heat is sent to the network
        /// when the time is a live value (from the device or the transmit button).
        /// </summary>
        private async Task<bool> TransferUnofficialTime(double value, bool fromLiveDevice = false)
        {
            if (dc_main.CurrentHeatGroup == null)
                return false;

            if (value <= 0)
                return false;

            if (dc_main.CurrentHeatGroup.State != HeatgroupState.InProgress)
                return false;

            // Both callers in this window, HandleFinish and the transmit time button, pass true,
            // so the heat is also sent.
            dc_main.CurrentHeatGroup.UnofficialWinnerTime = value;

            if (fromLiveDevice)
                await App.SendDataAsync(dc_main.CurrentHeatGroup.GetDataForNetwork(false)).ConfigureAwait(false);

            return true;

        }

        /// <summary>
        /// Stores a wind value on dc_main's heat. A live value is broadcast even when there is no
        /// heat with an event. When there is such a heat, the value is broadcast and stored only if
        /// the event uses wind and the heat is InProgress. Example: a heat of an event without wind
        /// gets neither a broadcast nor a stored value.
        /// </summary>
        private async Task<bool> TransferWind(decimal value, bool fromLiveDevice = false)
        {

            if (fromLiveDevice)
            {
                if (dc_main.CurrentHeatGroup?.Round?.Event == null)
                {
                    LiveSender.WindResult(value);
                }
            }

            if(dc_main.CurrentHeatGroup?.Round?.Event== null)
                return false;

            if(!dc_main.CurrentHeatGroup.Round.Event.Wind)
                return false;

            if(dc_main.CurrentHeatGroup.State != HeatgroupState.InProgress)
                return false;

            if (fromLiveDevice)
            {
                LiveSender.WindResult(value);
            }
            dc_main.CurrentHeatGroup.Wind = value;
            if (fromLiveDevice)
                await App.SendDataAsync(dc_main.CurrentHeatGroup.GetDataForNetwork(false)).ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Stops any broker connection, asks for the server address and then downloads; cancelling
        /// the dialog ends here.
        /// </summary>
        private async void butDirectConnect_Click(object sender, RoutedEventArgs e)
        {
            await App.BrokerClient.Stop();

            if (!await DirectNetworkConnect.ShowServerIpDialog(this))
                return;
            await DownloadFromServer();
        }

        /// <summary>
        /// Waits up to ten seconds, once per second, for the broker to connect after the server IP
        /// is entered (or the server the probe found is chosen), then downloads its serie into a
        /// new database file.
        /// </summary>
        public async Task DownloadFromServer()
        {
            // Trace: if the broker connects within the third second, the loop ends after the third
            // delay. After ten checks without a connection, a message is shown instead.
            for (int i = 10; i > 0; i--)
            {
                await Task.Delay(1000);
                if (App.BrokerClient.IsConnected)
                    break;
            }
            if (!App.BrokerClient.IsConnected)
            {
                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_connect"));
                return;
            }

            //New Database asking

            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") + "|*.sdf";
            dlg.Title = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:sfd_serverDatabase_title");
            dlg.CheckFileExists = false;
            dlg.OverwritePrompt = false;

            var result = dlg.ShowDialog();

            // Repeats the save dialog until a name is given that does not exist yet. Cancelling at
            // any point stops the broker and ends the download.
            while (string.IsNullOrEmpty(dlg.FileName) || File.Exists(dlg.FileName))
            {

                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    await App.BrokerClient.Stop();
                    return;
                }

                MessageBox.Show(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:db_overwrite_cancel"));
                result = dlg.ShowDialog();
            }

            // Notifications are off while the new file is opened and prepared. Its local series
            // and competitions are cleared and saved before the serie is requested.
            GlobalListener.Instance.Notificate = false;
            this.App.OpenDataBase(dlg.FileName);
            if (App.DataBase != null)
            {
                App.DataBase.Context.dbsSeries.Local.Clear();
                App.DataBase.Context.dbsCompetitions.Local.Clear();
                App.DataBase.SaveAllowed = true;
                App.DataBase.SaveChanges(true, false);
                try
                {
                    // Records the client name, App version and current time under the
                    // NetworkDownload key. A failure only goes to the global log.
                    string s = "TIC;" + App.Settings.Clientname + ";" + App.VersionString + ";" + DateTime.Now.ToString();
                    GenericStoreLine res = new GenericStoreLine { Key = "NetworkDownload", Value = s };
                    App.DataBase.Context.dbsGenericStoreLines.Add(res);
                    App.DataBase.SaveChanges(true, false);
                }
                catch (Exception)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write Downloader Info to DB",
                        GlobalLogLevel.Error);
                }
            }
            GlobalListener.Instance.Notificate = true;
            await App.RequestSerie();
        }

        /// <summary>
        /// Null when the main content area shows anything other than an execution container.
        /// </summary>
        private ucExecutionDropContainer GetCurrentContainer()
        {
            return cc_Maincontent.Content as ucExecutionDropContainer;
        }

        /// <summary>
        /// The command handlers act on the shown container. They mark the command handled even when
        /// there is no container, except cmdLive.
        /// </summary>
        private void cmdWriteTiming_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var ctrl = GetCurrentContainer();
            if (ctrl != null)
                ctrl.WriteTiming();
            e.Handled = true;
        }

        private void cmdImportTiming_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var ctrl = GetCurrentContainer();
            if (ctrl != null)
                ctrl.ImportTiming();
            e.Handled = true;
        }

        private void cmdLive_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var ctrl = GetCurrentContainer();
            if (ctrl == null) return;
            // Toggles live submission of the shown container; without a container the command is
            // left unhandled.
            ctrl.DoLiveSubmission = !ctrl.DoLiveSubmission;
            e.Handled = true;
        }

        private void cmdRefreshTiming_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var ctrl = GetCurrentContainer();
            if (ctrl != null)
                ctrl.RefreshTiming();
            e.Handled = true;
        }

        private void cmdShowStartList_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowStartList();
            e.Handled = true;
        }

        private void cmdShowTiming_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowTiming();
            e.Handled = true;
        }

        private void cmdShowResultList_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ShowResultList();
            e.Handled = true;
        }

        private void cmdTriggerLapsToGo_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            TriggerLapsToGo();
            e.Handled = true;
        }

        private void cmdTriggerFinishStraight_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

            
            e.Handled = true;
        }

        private void cmdTriggerCloseToFinish_OnExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {

           
            e.Handled = true;
        }

        public ITimingDisplayOutputDevice MainDisplayOutputDevice
        {
            get => (ITimingDisplayOutputDevice)GetValue(MainDisplayOutputDeviceProperty);
            set => SetValue(MainDisplayOutputDeviceProperty, value);
        }

        public static readonly DependencyProperty MainDisplayOutputDeviceProperty =
            DependencyProperty.Register("MainDisplayOutputDevice", typeof(ITimingDisplayOutputDevice), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// A plain property over _DisplayOutputDevices, not a dependency property, so reassigning
        /// it raises no change notification. InitializeDisplayOutputs normally refills the existing
        /// instance.
        /// </summary>
        public ObservableList<ITimingDisplayOutputDevice> DisplayOutputDevices
        {
            get => _DisplayOutputDevices;
            set => _DisplayOutputDevices = value;
        }

        /// <summary>
        /// Advertisement IDs offered for selection. SelectedAdvertisementID is passed to ShowMedia.
        /// </summary>
        public ObservableList<int> AvailableAdvertisementIDs
        {
            get => (ObservableList<int>)GetValue(AvailableAdvertisementIDsProperty);
            set => SetValue(AvailableAdvertisementIDsProperty, value);
        }

        public static readonly DependencyProperty AvailableAdvertisementIDsProperty =
            DependencyProperty.Register("AvailableAdvertisementIDs", typeof(ObservableList<int>), typeof(TimingClient), new PropertyMetadata(null));

        public int SelectedAdvertisementID
        {
            get => (int)GetValue(SelectedAdvertisementIDProperty);
            set => SetValue(SelectedAdvertisementIDProperty, value);
        }

        public static readonly DependencyProperty SelectedAdvertisementIDProperty =
            DependencyProperty.Register("SelectedAdvertisementID", typeof(int), typeof(TimingClient), new PropertyMetadata(0));

        /// <summary>
        /// Stops and clears the current outputs, then fills the same list from App and starts each
        /// device. The list is then handed to the containers again.
        /// </summary>
        private void InitializeDisplayOutputs()
        {
            if (DisplayOutputDevices != null)
            {
                foreach (ITimingDisplayOutputDevice device in DisplayOutputDevices)
                {
                    device.StopListening();
                }

                DisplayOutputDevices.Clear();

            }

            var newDevices = App.DisplayOutputDevices.ToList();
            if (newDevices.Count > 0)
            {
                if (DisplayOutputDevices == null)
                    DisplayOutputDevices = new ObservableList<ITimingDisplayOutputDevice>();

                DisplayOutputDevices.Add(newDevices);
                foreach (ITimingDisplayOutputDevice device in DisplayOutputDevices)
                {
                    device.StopListening();
                    device.StartListening();
                }
            }

            // MainDisplayOutputDevice becomes the first new device, or null when there is none.
            // SetCurrentValue changes the value without removing a binding on the property.
            this.SetCurrentValue(MainDisplayOutputDeviceProperty, newDevices.FirstOrDefault());

            TransferSettingsToContainer();
        }

        /// <summary>
        /// Decides what the displays show for a heat. With DisplayTimingFollow on, a running clock
        /// shows timing. Otherwise it shows results if any result was submitted, else the start
        /// list while LiveHandler is before the start, else nothing changes. With follow off, only
        /// external data with DisplayTimingAutoSwitchTimeToResults can switch, and only from timing
        /// to results when the clock has stopped and a result exists.
        /// </summary>
        private void CheckDisplaySwitch(HeatGroup hg, bool fromExternalData)
        {
            if (hg == null) return;

            // The first output in the list counts as the main display for the auto-switch check.
            var mainDevice = DisplayOutputDevices.FirstOrDefault();

            if (App.Settings.DisplayTimingFollow)
            {
                if (LiveHandler.IsRunning)
                {
                    DisplayOutputsShowTiming(hg, LiveHandler.CurrentTime);
                }
                else
                {
                    if (hg.AnyAttemptedResultSubmitted)
                    {
                        ShowResultList();
                    }
                    else if (LiveHandler.IsPreStart)
                    {
                        ShowStartList();
                    }
                }
            }
            else if(App.Settings.DisplayTimingAutoSwitchTimeToResults & fromExternalData)
            {
                // A timing info is shown inside the Timing layout (ShowTimingInfo), so Timing covers it.
                if (mainDevice != null && mainDevice.CurrentContent == TimingDisplayContent.Timing)
                {
                    if (!LiveHandler.IsRunning)
                    {
                        if (hg.AnyAttemptedResultSubmitted)
                        {
                            ShowResultList();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the live heat's ranking, passing true as the first GetRanking argument once all
        /// results are submitted.
        /// </summary>
        public void ShowResultList()
        {
            if (LiveValues.OnTrackHeat == null)
                return;

            IEnumerable<SingleEntry> entries = LiveValues.OnTrackHeat.GetRanking(false, false);

            if (LiveValues.OnTrackHeat.AllResultsSubmitted)
            {
                entries = LiveValues.OnTrackHeat.GetRanking(true, false);
            }

            DisplayOutputsShowResultList(LiveValues.OnTrackHeat, entries.ToList());
        }

        /// <summary>
        /// Lists the real competing entries by heat position, then by sub-position.
        /// </summary>
        public void ShowStartList()
        {
            if (LiveValues.OnTrackHeat == null)
                return;

            List<SingleEntry> entries = LiveValues.OnTrackHeat.RealCompetingSingleEntries.OrderBy(se => se.HeatPosition).ThenBy(se => se.HeatSubPosition).ToList();
            DisplayOutputsShowStartList(LiveValues.OnTrackHeat, entries);
        }

        public void ShowTiming()
        {
            DisplayOutputsShowTiming(LiveValues.OnTrackHeat, LiveHandler.CurrentTime);
        }

        /// <summary>
        /// forceSwitch defaults to true for the explicit ShowTiming and CheckDisplaySwitch calls,
        /// while the LiveHandler handlers pass DisplayTimingFollow.
        /// </summary>
        public void DisplayOutputsShowTiming(HeatGroup hg, LivetimeData ltd, bool forceSwitch = true)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowTiming(hg, ltd, forceSwitch);
            }
        }

        public void DisplayOutputsShowSecondaryTime(HeatGroup hg, LivetimeData ltd)
        {
            if (!App.Settings.DisplaySecondaryTime) return;
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowSecondaryTime(hg, ltd);
            }
        }

        public void DisplayOutputsResetTiming(HeatGroup hg, LivetimeData ltd)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ResetTiming(hg, ltd);
            }
        }

        public void DisplayOutputsShowInfo(HeatGroup hg, string info)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowTimingInfo(hg, info);
            }
        }

        /// <summary>
        /// Needs both the DisplayLapsToGo setting and the laps-to-go license.
        /// DisplayOutputsInitLapsToGo below only needs the license.
        /// </summary>
        public void DisplayOutputsShowLapsToGo(HeatGroup hg, int ltg)
        {
            if (!App.Settings.DisplayLapsToGo) return;
            if (!App.IsModuleLicensed(NorririoModule.TIMING_LIVE_LAPS_TO_GO)) return;
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowLapsToGo(hg, ltg);
            }
        }
        public void DisplayOutputsInitLapsToGo(HeatGroup hg, int ltg)
        {
            if (!App.IsModuleLicensed(NorririoModule.TIMING_LIVE_LAPS_TO_GO)) return;
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.InitLapsToGo(hg, ltg);
            }
        }


        public void DisplayOutputsClearInfo(HeatGroup hg)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ClearTimingInfo(hg);
            }
        }

        public void DisplayOutputsShowWind(HeatGroup hg, decimal windValue)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowWind(hg, windValue);
            }
        }

        public void DisplayOutputsShowContinuousWind(decimal windValue)
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowContinuousWind(windValue);
            }
        }

        /// <summary>
        /// A null heat or list sends nothing. The time of day is synced before the layout changes,
        /// as for free text and media but not for result lists.
        /// </summary>
        public void DisplayOutputsShowStartList(HeatGroup hg, List<SingleEntry> list)
        {
            if (hg == null || list == null)
                return;

            SyncDisplayTimeOfDayOnLayoutChange();

            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowStartList(hg, list);
            }
        }

        public void DisplayOutputsShowResultList(HeatGroup hg, List<SingleEntry> list)
        {
            if (hg == null || list == null)
                return;

            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowResultList(hg, list);
            }
        }

        /// <summary>
        /// Blank text clears every display instead of being shown.
        /// </summary>
        public void DisplayOutputsShowFreetext(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                DisplayOutputsClear();
                return;
            }

            SyncDisplayTimeOfDayOnLayoutChange();

            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowFreetext(text);
            }
        }

        /// <summary>
        /// An ID below 1 clears the displays.
        /// </summary>
        public void DisplayOutputsShowMedia(int ID)
        {
            if (ID < 1)
            {
                DisplayOutputsClear();
                return;
            }

            SyncDisplayTimeOfDayOnLayoutChange();

            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.ShowMedia(ID);
            }
        }

        public void DisplayOutputsClear()
        {
            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.Clear();
            }
        }

        /// <summary>
        /// Needs the setting and App.CanSetDisplayTimeOfDay. One current time value is taken for
        /// all outputs, so every display receives the same time.
        /// </summary>
        protected void SyncDisplayTimeOfDayOnLayoutChange()
        {
            if (
                (App?.Settings == null)
                || (!App.Settings.SyncDisplayTimeOfDayOnLayoutChange)
                || (!App.CanSetDisplayTimeOfDay)
            )
                return;

            BRARETEC.SportTime.SportTime timeNow = BRARETEC.SportTime.SportTime.Now;

            foreach (ITimingDisplayOutputDevice display in DisplayOutputDevices)
            {
                display.SetTimeOfDay(timeNow);
            }
        }

        private void btnDisplayClear_Onclick(object sender, RoutedEventArgs e)
        {
            DisplayOutputsClear();
        }

        public string DisplayTextValue { get; set; }

        /// <summary>
        /// The dialog starts with the last text sent. Only a confirmed dialog stores and shows the
        /// new text, and blank text clears the displays.
        /// </summary>
        private void btnDisplayText_OnClick(object sender, RoutedEventArgs e)
        {
            norririo.UI.Helper.wdMultilineInputbox dlg = new norririo.UI.Helper.wdMultilineInputbox();
            dlg.Owner = this;
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:display_freetext_prompt");
            dlg.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send");
            dlg.InpuTextAlignment = TextAlignment.Center;
            dlg.InputText = DisplayTextValue;
            dlg.ShowDialog();
            if (dlg.DialogResult.HasValue)
            {
                if (dlg.DialogResult.Value)
                {
                    DisplayTextValue = dlg.InputText;
                    DisplayOutputsShowFreetext(DisplayTextValue);
                }
            }
        }

        private void btnDisplayAdvertisement_OnClick(object sender, RoutedEventArgs e)
        {
            DisplayOutputsShowMedia(SelectedAdvertisementID);
        }

        /// <summary>
        /// An intermediate value edited in its row is sent to the network; null values are ignored.
        /// </summary>
        private void ucIntermediateTimeRow_OnIntermediateTimeValueChanged(ucIntermediateTimeRow sender, IntermediateTimeValue itv)
        {
            if(itv == null)
                return;

            GlobalListener.Instance.NotifyNetwork("this", itv);
        }

        /// <summary>
        /// Test helpers: FakeTimer ticks are passed to livetimedevice_OnLivetimeReceived like
        /// device data, starting from the last fake time.
        /// </summary>
        private void btnFakeStart_OnClick(object sender, RoutedEventArgs e)
        {
            FakeTimer.Start(FakeTime);
        }

        /// <summary>
        /// The last fake time, null after a fake reset.
        /// </summary>
        private LivetimeData FakeTime;

        private void FakeTimer_Tick(LivetimeData ltd)
        {
            FakeTime = ltd;
            livetimedevice_OnLivetimeReceived(ltd);
        }

        private void btnFakeStop_OnClick(object sender, RoutedEventArgs e)
        {
            FakeTimer.Stop();
            // The stop time is the last tick at full precision plus 90 ms, marked as stopped so it
            // takes the finish path.
            LivetimeData stopTime = LivetimeData.FromTimeSpan(FakeTime.ToFullPrecisionTimeSpan());
            stopTime.Milliseconds += 90;
            stopTime.IsRunning = false;
            FakeTime = stopTime;
            livetimedevice_OnLivetimeReceived(stopTime);
        }

        private void btnFakeReset_OnClick(object sender, RoutedEventArgs e)
        {
            FakeTimer.Stop();
            FakeTime = null;
            LivetimeData resetData = new LivetimeData { IsReset = true };
            livetimedevice_OnLivetimeReceived(resetData);
        }

        private void btnFakeWind_OnClick(object sender, RoutedEventArgs e)
        {
            // A fixed stopped wind value of 1.3 with the current timestamp, handled like a final
            // device reading.
            LivetimedeviceOnOnLivewindReceived(new LivewindData(){CaptureTimestamp = DateTime.Now,Wind = new decimal(1.3)});
        }

        private void btnReset_OnClick(object sender, RoutedEventArgs e)
        {
            // Null arguments make ResetWind and ResetTime synthesize their reset values.
            ResetLive(null, null);
        }

        private void btnShowStartlist_OnClick(object sender, RoutedEventArgs e)
        {
            ShowStartList();
        }

        private void btnShowResultlist_OnClick(object sender, RoutedEventArgs e)
        {
            ShowResultList();
        }

        private void btnShowTiming_OnClick(object sender, RoutedEventArgs e)
        {
            ShowTiming();
        }

        /// <summary>
        /// Settings are saved after the modal dialog closes. Changes to the watched settings reach
        /// this window through Settings_PropertyChanged.
        /// </summary>
        private void btn_TicSettings_Click(object sender, RoutedEventArgs e)
        {
            new wdTimingClientSettings(App)
            {
                Owner = App.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog();
            App.Settings.Save();
        }

        /// <summary>
        /// Sends a help request with the optional message only when the dialog is confirmed.
        /// </summary>
        private async void btnRequestHelp_OnClick(object sender, RoutedEventArgs e)
        {
            wdInputbox dlg = new wdInputbox();
            dlg.Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:helprequest_optionalmessage");
            dlg.ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:request_help");
            dlg.Owner = this.App.MainWindow;
            dlg.ShowDialog();
            if (dlg.DialogResult!=null&&dlg.DialogResult.Value)
            {
                await App.BrokerClient.RequestHelp(dlg.InputText);
            }
        }

        public ObservableList<MainContentItem> OpenTabs
        {
            get => (ObservableList<MainContentItem>)GetValue(OpenTabsProperty);
            set => SetValue(OpenTabsProperty, value);
        }

        public static readonly DependencyProperty OpenTabsProperty =
            DependencyProperty.Register("OpenTabs", typeof(ObservableList<MainContentItem>), typeof(TimingClient), new PropertyMetadata(null));

        /// <summary>
        /// Shows the clicked tab's control in the main content area.
        /// </summary>
        private void btn_SwitchTab_Click(object sender, RoutedEventArgs e)
        {
            var item=sender as NorririoTabItem;
            if (item != null)
            {
                var tabItem=item.DataContext as MainContentItem;
                if (tabItem != null)
                    this.addToAnchorablePane(tabItem.NorririoBase);
            }
        }

        /// <summary>
        /// Shows the control, adds a tab for it when none exists, and makes that tab the only
        /// selected one.
        /// </summary>
        private void addToAnchorablePane(System.Windows.Controls.UserControl objectToAdd)
        {
            cc_Maincontent.Content = objectToAdd;
            var newitem = OpenTabs.FirstOrDefault(ot => ot.NorririoBase == objectToAdd);
            if (newitem == null)
            {
                newitem = new MainContentItem { NorririoBase = objectToAdd, ParentWindow = this };
                OpenTabs.AddIfNotExists(newitem);
            }
            this.OpenTabs.ForEach(ot=> ot.IsSelected=false);
            newitem.IsSelected = true;
        }

        /// <summary>
        /// Before the heat is detached from an execution container, its full data is sent unless
        /// the broker is in degraded mode. OpenTabs itself is not changed here.
        /// </summary>
        public async void CloseTab(norririo.UI.Helper.NorririoTab.MainContentItem t)
        {
            var idx = OpenTabs.IndexOf(t);
            var docContent = t.NorririoBase as ucExecutionDropContainer;
            if (docContent != null)
            {
                // rewrite for output to clients that were changes are availible
                if (docContent.CurrentHeatGroup != null
                    &&
                    App.BrokerClient.DegradedMode == false)
                {
                    await App.SendDataAsync(docContent.CurrentHeatGroup.GetDataForNetwork(true));
                }
                docContent.CurrentHeatGroup = null;
            }
        }

        /// <summary>
        /// Returns the execution container showing the given heat, or null.
        /// </summary>
        private ucExecutionDropContainer findContainer(HeatGroup hg)
        {
            return OpenTabs.FirstOrDefault(c => c.NorririoBase is ucExecutionDropContainer && ((ucExecutionDropContainer)c.NorririoBase).CurrentHeatGroup == hg)?.NorririoBase as ucExecutionDropContainer;
        }



        /// <summary>
        /// Imported results only affect the display when they belong to dc_main's heat.
        /// </summary>
        private void execDropContainer_OnResultDataImported(HeatGroup hg)
        {
            if (hg != null)
            {
              
                if (dc_main.CurrentHeatGroup == hg)
                    this.CheckDisplaySwitch(hg, true);
               
            }
        }

        private void execDropContainer_OnWriteTimingRequested(HeatGroup hg)
        {
            ExportStartLists(hg, false);
        }

        /// <summary>
        /// Writes start lists to every timing device and sends data updates to every livedata
        /// device, either for one heat or, with hg null, for the current competition. The automatic
        /// export is reset first, so a manual export also restarts the countdown. Without any
        /// devices nothing happens, and a missing serie is reported only for a manual export. Each
        /// device call has its own try, so one failure does not stop the rest.
        /// </summary>
        public void ExportStartLists(HeatGroup hg,bool isAutomatic)
        {
            ResetAutomaticExport();
            var devices = this.App?.TimingDevices.OfType<ITimingDevice>().ToList();
            List<ILivedataDevice> ldDev = this.App?.LivedataDevices;

            if ((devices == null || !devices.Any()) && (ldDev == null || !ldDev.Any())) return;

            Competition competition = this.App.CurrentCompetition;
            if (hg != null)
            {
                competition = hg.Round.Event.Competition;
            }

            if (competition?.Serie == null)
            {
                if(!isAutomatic)
                    ShowExceptionAsNotification(new CompetitionNotSetException(null));
                return;
            }

            if (devices != null)
            {
                foreach (ITimingDevice device in devices)
                {
                    try
                    {
                        device.WriteFiles(hg, competition, isAutomatic);
                    }
                    catch (Exception ex)
                    {
                        ShowExceptionAsNotification(ex);
                    }
                }
            }
            if (ldDev != null)
            {
                foreach (ILivedataDevice dev in ldDev)
                {
                    try
                    {
                        dev.SendDataUpdate(hg, competition,isAutomatic);
                    }
                    catch (Exception ex)
                    {
                        ShowExceptionAsNotification(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Maps known exception types to localized messages, tested in this order, and the first
        /// match wins; folder and file errors add their path or info. Other
        /// ExternalDeviceExceptions get "?" as their message, and any other exception shows its own
        /// Message. A derived type must be tested before its base to keep its own message.
        /// </summary>
        public void ShowExceptionAsNotification(Exception ex)
        {
            CompetitionNotSetException nc = ex as CompetitionNotSetException;
            if (nc != null)
            {
                ShowExternalDeviceExceptionNotification(nc, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_competition_loaded"));
                return;
            }

            HeatNotSetException hc = ex as HeatNotSetException;
            if (hc != null)
            {
                ShowExternalDeviceExceptionNotification(hc, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:no_heat_loaded"));
                return;
            }

            DataFileNotFoundException df = ex as DataFileNotFoundException;
            if (df != null)
            {
                ShowExternalDeviceExceptionNotification(df, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:DataFileNotFoundException") + ": " + df.Info);
                return;
            }

            ExchangeFolderNotSetException ecd = ex as ExchangeFolderNotSetException;
            if (ecd != null)
            {
                ShowExternalDeviceExceptionNotification(ecd, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ExchangeFolderNotSetException"));
                return;
            }

            ExchangeFolderNotFoundException ecn = ex as ExchangeFolderNotFoundException;
            if (ecn != null)
            {
                ShowExternalDeviceExceptionNotification(ecn, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ExchangeFolderNotFoundException") + ": " + ecn.Path);
                return;
            }

            InputFolderNotSetException icd = ex as InputFolderNotSetException;
            if (icd != null)
            {
                ShowExternalDeviceExceptionNotification(icd, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:InputFolderNotSetException"));
                return;
            }

            InputFolderNotFoundException icn = ex as InputFolderNotFoundException;
            if (icn != null)
            {
                ShowExternalDeviceExceptionNotification(icn, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:InputFolderNotFoundException") + ": " + icn.Path);
                return;
            }

            OutputFolderNotSetException ocd = ex as OutputFolderNotSetException;
            if (ocd != null)
            {
                ShowExternalDeviceExceptionNotification(ocd, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:OutputFolderNotSetException"));
                return;
            }

            OutputFolderNotFoundException ocn = ex as OutputFolderNotFoundException;
            if (ocn != null)
            {
                ShowExternalDeviceExceptionNotification(ocn, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:OutputFolderNotFoundException") + ": " + ocn.Path);
                return;
            }

            FolderNotFoundException fn = ex as FolderNotFoundException;
            if (fn != null)
            {
                ShowExternalDeviceExceptionNotification(fn, LocExtension.GetLocalizedValue<string>("norririo.resources:ui:FolderNotFoundException") + ": " + fn.Path);
                return;
            }

            ExternalDeviceException edex = ex as ExternalDeviceException;
            if (edex != null)
            {
                ShowExternalDeviceExceptionNotification(edex, "?");
                return;
            }

            this.App.Notify(NotificationLevel.Error, ex.Message);
        }

        /// <summary>
        /// Prefixes the message with the device's given name when the exception names its hardware.
        /// </summary>
        public void ShowExternalDeviceExceptionNotification(ExternalDeviceException edex, string message)
        {
            if (edex?.ExternalHardware == null)
            {
                this.App.Notify(NotificationLevel.Error, message);
                return;
            }

            this.App.Notify(NotificationLevel.Error, edex.ExternalHardware.GivenName + ": " + message);
        }

        private void execDropContainer_OnHandleException(Exception ex)
        {
            ShowExceptionAsNotification(ex);
        }

        /// <summary>
        /// Moves the reaction and fotofinish tabs into the extended view's tab control, or back
        /// into the main one, inserting each at the front. Each tab is removed from the other
        /// control first, since an element can have only one parent. Both tabs are selected in
        /// turn, so tiFotofinishData ends up selected.
        /// </summary>
        public void SetExtendedView()
        {
            if (this.App?.Settings == null)
                return;

            List<TabItem> items = new List<TabItem>{tiReactionTimes,tiFotofinishData};

            if (this.App.Settings.ShowExtendedView)
            {
                foreach (TabItem item in items)
                {
                    this.tcMainControls.Items.Remove(item);
                    if(!this.tcControlsExtendedView.Items.Contains(item))
                        this.tcControlsExtendedView.Items.Insert(0, item);
                    item.IsSelected = true;
                }
            }
            else
            {
                foreach (TabItem item in items)
                {
                    this.tcControlsExtendedView.Items.Remove(item);
                    if(!this.tcMainControls.Items.Contains(item))
                        this.tcMainControls.Items.Insert(0, item);
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Saves the selected photo finish image as PNG for the heat of the shown container; the
        /// image must have a size and a bitmap. The container is read on the UI thread and the rest
        /// runs on a pool task. The heat's image version is raised before saving and lowered again
        /// if the save fails. The heat is then sent and the database saved in both cases.
        /// </summary>
        private async void BtnPhotoFinishImageToHeat_OnClick(object sender, RoutedEventArgs e)
        {
            var selectedItem = dgPhotoFinishImageSelector.SelectedItem;
            if (!(selectedItem is PhotoFinishImage pfi))
                return;

            if(pfi.SizeInMB==null || pfi.BitmapImage==null)
                return;

            var currentContainer = GetCurrentContainer();
            var task = System.Threading.Tasks.Task.Run(async () =>
            {
                
                if (currentContainer?.CurrentHeatGroup == null)
                    return;

                if (!BRARETEC.FileSystemHelper.DirectoryExists(currentContainer.CurrentHeatGroup.Round?.Event?.Competition
                    ?.PhotoFinishImagesFolderPath))
                {
                    this.App.Notify(NotificationLevel.Error,
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:PhotoFinishImage_FolderError"));
                    return;
                }

                currentContainer.CurrentHeatGroup.PhotoFinishImageVersion++;

                try
                {
                    pfi.BitmapImage.ToBitmap()
                        .Save(currentContainer.CurrentHeatGroup.PhotoFinishImageFilePath, System.Drawing.Imaging.ImageFormat.Png);
                    currentContainer.CurrentHeatGroup.HasPhotoFinishImage = true;
                }
                catch (Exception exception)
                {
                    currentContainer.CurrentHeatGroup.PhotoFinishImageVersion--;
                    this.App.Notify(NotificationLevel.Error,
                        LocExtension.GetLocalizedValue<string>("norririo.resources:ui:PhotoFinishImage_ImageFileError"));
                    GlobalListener.Instance.NotifyGlobalLog(this,
                        "Error in save PF image to Heat" + Environment.NewLine + exception, GlobalLogLevel.Error);
                }

                await App.SendDataAsync(currentContainer.CurrentHeatGroup.GetDataForNetwork(false)).ConfigureAwait(false);
                this.App.DataBase.SaveChanges(true, false);
            });

            
        }

        /// <summary>
        /// Archives the selected image through the current timing device; with no device or no
        /// image, nothing happens.
        /// </summary>
        private void BtnArchivePhotoFinishImage_OnClick(object sender, RoutedEventArgs e)
        {
            if(this.CurrentTimingDevice == null)
                return;

            if (!(dgPhotoFinishImageSelector.SelectedItem is PhotoFinishImage pfi))
                return;

            this.CurrentTimingDevice.ArchivePhotoFinishImage(pfi);
        }

        private void btnActiveLapToGo_OnClick(object sender, RoutedEventArgs e)
        {
            this.TriggerLapsToGo();
        }

        /// <summary>
        /// Counts laps to go down by one, and at 0 nothing happens. Example: 13 becomes 12 and is
        /// broadcast.
        /// </summary>
        private void TriggerLapsToGo()
        {
            if (LiveValues.LapsToGo > 0)
            {
                int lapsToGo = LiveValues.LapsToGo - 1;
                OnLapsToGo(lapsToGo);
            }
        }

        /// <summary>
        /// An unchanged value is ignored; a new one is stored and broadcast.
        /// </summary>
        protected void OnLapsToGo(int lapsToGo)
        {
            if(LiveValues.LapsToGo == lapsToGo)
                return;

            LiveValues.LapsToGo = lapsToGo;
            LiveSender.LapsToGo(lapsToGo);
        }

        /// <summary>
        /// Only running wind that is not a reset and has a value goes to the displays as continuous
        /// wind.
        /// </summary>
        protected void OnContinuousWind(LivewindData lwd)
        {
            if(!lwd.IsRunning || lwd.IsReset)
                return;

            if(lwd.Wind==null)
                return;

            DisplayOutputsShowContinuousWind(lwd.Wind.Value);
        }

        /// <summary>
        /// Clears the export request and restarts the countdown at ten App.Timer ticks.
        /// </summary>
        protected void ResetAutomaticExport()
        {
            AutomaticExportNeeded = false;
            AutomaticExportCountdown = 10;
        }

        /// <summary>
        /// Assigns only when the heat differs, so the same heat does not go through dc_main's
        /// change handling again.
        /// </summary>
        public void SetHeatAsOnTrack(HeatGroup hg)
        {
            if(dc_main.CurrentHeatGroup != hg)
                dc_main.CurrentHeatGroup = hg;
        }

        /// <summary>
        /// Marks a heat InProgress and sends it, when its round squad state is between StartlistSet
        /// and Finished inclusive and it is not already InProgress. A round squad state below
        /// InProgress is then raised once any heat in RelatedHeatGroupsWithSelf is InProgress, and
        /// the round data is sent.
        /// </summary>
        public async Task SetHeatInProgress(HeatGroup hg)
        {
            if (hg == null)
                return;
            if ((hg.Round != null) && ((int)hg.RoundSquadState >= (int)RoundState.StartlistSet) && ((int)hg.RoundSquadState <= (int)RoundState.Finished))
            {
                if (hg.State != HeatgroupState.InProgress)
                {
                    hg.State = HeatgroupState.InProgress;

                    await App.SendDataAsync(hg.GetDataForNetwork(false)).ConfigureAwait(false);

                    if ((int)hg.RoundSquadState < (int)RoundState.InProgress)
                    {
                        var other =
                            hg.RelatedHeatGroupsWithSelf.Any(g => g.State == HeatgroupState.InProgress);

                        if (other)
                        {
                            hg.RoundSquadState = RoundState.InProgress;
                            await App.SendDataAsync(hg.Round.GetRoundDataForNetwork(null, hg.Timeslot, hg.Squad)).ConfigureAwait(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes a heat when four things hold: its round squad state is between StartlistSet and
        /// Finished, it is not Finished yet, wind is present if the event needs it, and all results
        /// are submitted. The round squad state becomes Finished once no related heat is
        /// unfinished. Returns true only when this call closed the heat.
        /// </summary>
        public async Task<bool> CloseHeatIfPossible(HeatGroup hg)
        {
            if (hg != null && (hg.Round != null) && ((int)hg.RoundSquadState >= (int)RoundState.StartlistSet) && ((int)hg.RoundSquadState <= (int)RoundState.Finished))
            {
                if (hg.State != HeatgroupState.Finished)
                {
                    if ((!hg.Round.Event.Wind) || (hg.Wind != null))
                    {
                        if (hg.AllResultsSubmitted)
                        {

                            hg.State = HeatgroupState.Finished;

                            await App.SendDataAsync(hg.GetDataForNetwork(false)).ConfigureAwait(false);

                            if ((int)hg.RoundSquadState < (int)RoundState.Finished)
                            {
                                var unfinished =
                                    hg.RelatedHeatGroupsWithSelf.Any(g => g.State != HeatgroupState.Finished);

                                if (!unfinished)
                                {
                                    hg.RoundSquadState = RoundState.Finished;
                                    await App.SendDataAsync(hg.Round.GetRoundDataForNetwork(null, hg.Timeslot, hg.Squad)).ConfigureAwait(false);
                                }
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs on the dispatcher, only in automatic mode and only for the device chosen in the
        /// selector. The result is selected, its heat marked InProgress and put on track, and the
        /// result submitted to that heat. The heat is then sent and closed when complete.
        /// </summary>
        private void TimingDevice_HeatResultReceived(FotofinishHeatResult heatResult, ITimingDevice timingDevice)
        {

            this.Dispatcher.BeginInvoke(new Func<Task>(async () =>
            {
                if (!App.Settings.AutomaticModeEnabled)
                    return;

                if (this.cmb_DeviceSelector.SelectedValue != timingDevice)
                    return;

                this.cmb_FotofinishSelector.SelectedValue = heatResult;

                if (heatResult?.HeatGroup == null)
                    return;

                await SetHeatInProgress(heatResult.HeatGroup);
                SetHeatAsOnTrack(heatResult.HeatGroup);
                await heatResult.SubmitToHeatgroupAsync(dc_main.FotofinishSubmissionType, App.Settings.UseFotofinishComments,
                    heatResult.HeatGroup);

                if(heatResult?.HeatGroup != null)
                    await App.SendDataAsync(heatResult.HeatGroup.GetDataForNetwork(true)).ConfigureAwait(false);

                await CloseHeatIfPossible(heatResult.HeatGroup);

            }), DispatcherPriority.Background);
        }

        /// <summary>
        /// Reloads the image list only when the selected device is a FotofinishDevice.
        /// </summary>
        private void btnPhotofinishImagesReloadList_OnClick(object sender, RoutedEventArgs e)
        {
            var device = cmb_DeviceSelector.SelectedItem as FotofinishDevice;
            device?.LoadPhotoFinishImagesList();
        }
    }
}
