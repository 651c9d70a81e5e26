/*
 * Main window of the technical client: it connects live wind and distance devices, a video output
 * and display outputs to the result being judged, and lets the operator stage athletes, enter
 * values and submit them. Selecting a heat group in an execution container sets NextResult and
 * CurrentResult through ExecutionGrid_OnSelectionChanged. Device events, buttons and keyboard
 * shortcuts then fill tb_ResultValue and tb_ResultWind, and submitResultValueAsync pushes their
 * explicit bindings into the result, saves, sends to the network and updates the outputs. After a
 * submit, clearTimer blocks further submits until it fires after five seconds or a new current
 * result is selected; when it fires, the entry fields are cleared. A concentration-time countdown,
 * driven by a one-second DispatcherTimer, is sent to every display output.
 * TechnicalClient_OnLoaded initialises the devices after App.LoadClient, and
 * TechnicalClient_Closing stops them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using MoreLinq;
using NLog;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.competition.ExternalDevices.LiveDistance;
using norririo.competition.ExternalDevices.Livewind;
using norririo.competition.ExternalDevices.VideoOutput;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;
using norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.TechnicalClient.ExternalCommunication.Messages.MessagesFromTechnicalClient;
using norririo.UI;
using norririo.UI.Helper;
using norririo.UI.Helper.NorririoTab;
using NorririoTabItem = norririo.resources.NorririoTabItem;

namespace norririo.technicalclient
{
    /// <summary>
    ///     Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class TechnicalClient : Window, INotifyPropertyChanged, INorririoTabHost
    {
        private static readonly Logger _log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Timer started after each submit with a 5000 ms interval. Its handler stops it, so it
        /// fires once per start. While it is enabled, submitResultValueAsync refuses to submit. It
        /// raises Elapsed off the UI thread, so clearTimer_Elapsed marshals its work to the
        /// Dispatcher.
        /// </summary>
        private readonly System.Timers.Timer clearTimer;
        #region Dependency properties

        /// <summary>
        /// Result being judged. TechnicalClient_OnLoaded binds both result text boxes to it. It is
        /// taken from the heat group on selection and again after each submit, and
        /// clearTimer_Elapsed sets it to null.
        /// </summary>
        public static readonly DependencyProperty CurrentResultProperty = DependencyProperty.Register(
            "CurrentResult", typeof(Result), typeof(TechnicalClient), new PropertyMetadata(default(Result)));

        /// <summary>
        /// Result that StageNextAthlete will make current. ExecutionGrid_OnSelectionChanged enables
        /// btn_SetCurrentAthlete only while this is non-null.
        /// </summary>
        public static readonly DependencyProperty NextResultProperty = DependencyProperty.Register(
            "NextResult", typeof(Result), typeof(TechnicalClient), new PropertyMetadata(default(Result)));

        /// <summary>
        /// Latest wind reading, whether received from the device or imitated; btn_SetWind_Click
        /// copies it into the wind box.
        /// </summary>
        public static readonly DependencyProperty LivewindProperty = DependencyProperty.Register(
            "Livewind", typeof(LivewindData), typeof(TechnicalClient), new PropertyMetadata(default(LivewindData)));

        /// <summary>
        /// Latest distance reading, from the device, a manual measurement or a test button;
        /// btnSetValue_Click copies it into the value box.
        /// </summary>
        public static readonly DependencyProperty LivedistanceProperty = DependencyProperty.Register(
            "Livedistance", typeof(LivedistanceData), typeof(TechnicalClient),
            new PropertyMetadata(default(LivedistanceData)));

        /// <summary>
        /// This window's reference to App.VideoOutputDevice, set by InitializeVideoOutput;
        /// submitResultValueAsync sends after-attempt data to it.
        /// </summary>
        public static readonly DependencyProperty VideoOutputDeviceProperty = DependencyProperty.Register(
            "VideoOutputDevice", typeof(IVideoOutputDevice), typeof(TechnicalClient),
            new PropertyMetadata(default(IVideoOutputDevice)));

        /// <summary>
        /// Tabs of the main content area. Each MainContentItem wraps one user control, and
        /// addToAnchorablePane leaves only the shown item with IsSelected true.
        /// </summary>
        public static readonly DependencyProperty OpenTabsProperty = DependencyProperty.Register(
            "OpenTabs", typeof(ObservableList<MainContentItem>), typeof(TechnicalClient), new PropertyMetadata(default(ObservableList<MainContentItem>)));

        /// <summary>
        /// The live wind device when it also implements IControllableLivewindDevice, otherwise
        /// null. Every wind-measurement start in this window checks it and its ControlEnabled flag
        /// first.
        /// </summary>
        public static readonly DependencyProperty ControllableLivewindDeviceProperty = DependencyProperty.Register(
            "ControllableLivewindDevice", typeof(IControllableLivewindDevice), typeof(TechnicalClient),
            new PropertyMetadata(default(IControllableLivewindDevice)));

        /// <summary>
        /// First of App's display outputs at the last InitializeDisplayOutputs call, or null when
        /// there are none.
        /// </summary>
        public static readonly DependencyProperty MainDisplayOutputDeviceProperty = DependencyProperty.Register(
            "MainDisplayOutputDevice", typeof(ITecDisplayOutputDevice), typeof(TechnicalClient), new PropertyMetadata(default(ITecDisplayOutputDevice)));

        /// <summary>
        /// Display outputs that every DisplayOutputs* method loops over. createNewContainer hands
        /// this same list instance to each container.
        /// </summary>
        public static readonly DependencyProperty DisplayOutputDevicesProperty = DependencyProperty.Register(
            "DisplayOutputDevices", typeof(ObservableList<ITecDisplayOutputDevice>), typeof(TechnicalClient), new PropertyMetadata(default(ObservableList<ITecDisplayOutputDevice>)));

        /// <summary>
        /// Filled with 1 to 5 in the constructor; the selected ID is passed to
        /// DisplayOutputsShowMedia.
        /// </summary>
        public static readonly DependencyProperty AvailableAdvertisementIDsProperty = DependencyProperty.Register(
            "AvailableAdvertisementIDs", typeof(ObservableList<int>), typeof(TechnicalClient), new PropertyMetadata(default(ObservableList<int>)));

        public static readonly DependencyProperty SelectedAdvertisementIDProperty = DependencyProperty.Register(
            "SelectedAdvertisementID", typeof(int), typeof(TechnicalClient), new PropertyMetadata(default(int)));

        /// <summary>
        /// Remaining concentration time. ResetConcentrationTime loads it from the combo box, and
        /// each timer tick subtracts one second.
        /// </summary>
        public static readonly DependencyProperty ConcentrationTimeValueProperty = DependencyProperty.Register(
            "ConcentrationTimeValue", typeof(TimeSpan), typeof(TechnicalClient), new PropertyMetadata(default(TimeSpan)));

        public static readonly DependencyProperty AvailableConcentrationTimesProperty = DependencyProperty.Register(
            "AvailableConcentrationTimes", typeof(ObservableList<TimeSpan>), typeof(TechnicalClient), new PropertyMetadata(default(ObservableList<TimeSpan>)));

        #endregion

        #region Properties

        public norririo.competition.ExternalDevices.Livewind.IControllableLivewindDevice ControllableLivewindDevice
        {
            get { return (norririo.competition.ExternalDevices.Livewind.IControllableLivewindDevice) GetValue(ControllableLivewindDeviceProperty); }
            set { SetValue(ControllableLivewindDeviceProperty, value); }
        }

        #endregion

        #region private Members

        /// <summary>
        /// Distance readings are appended here when submitted, and also when rejected as too high;
        /// this class only ever adds to the list.
        /// </summary>
        private ObservableList<LivedistanceData> _distanceLog;
        /// <summary>
        /// Wind readings that are not resets are appended here by
        /// LivetimedeviceOnOnLivewindReceived.
        /// </summary>
        private ObservableList<LivewindData> _windLog;

        /// <summary>
        /// Device whose OnLivedistanceReceived event this window is subscribed to. It is kept apart
        /// from App.LivedistanceDevice so that InitializeLiveDistance can stop and detach the old
        /// device before taking a new one.
        /// </summary>
        private ILivedistanceDevice livedistanceDevice;

        /// <summary>
        /// Device whose OnLivewindReceived event this window is subscribed to; InitializeLiveWind
        /// swaps it in the same way.
        /// </summary>
        private ILivewindDevice livewindDevice;

        #endregion


        #region Ctor

        public TechnicalClient()
        {
            // Collections, the calculator and the timers are created before InitializeComponent.
            // Named controls such as uc_distanceGui exist only after InitializeComponent, so they
            // are configured after that call.
            OpenTabs = new ObservableList<MainContentItem>();
            DistanceCalculator = new DistanceCalculator();

            WindLog = new ObservableList<LivewindData>();
            DistanceLog = new ObservableList<LivedistanceData>();

            DisplayOutputDevices = new ObservableList<ITecDisplayOutputDevice>();
            AvailableAdvertisementIDs = new ObservableList<int>() {1, 2, 3, 4, 5};
            // Selects the first advertisement ID, 1.
            SelectedAdvertisementID = AvailableAdvertisementIDs.First();

            // Ticks every second on the UI thread. It is only started by ResetConcentrationTime,
            // and ConcentrationTimeTimer_Tick counts ConcentrationTimeValue down by one second per
            // tick.
            ConcentrationTimeTimer = new DispatcherTimer();
            ConcentrationTimeTimer.Interval = TimeSpan.FromSeconds(1);
            ConcentrationTimeTimer.Tick += ConcentrationTimeTimer_Tick;
            // Concentration-time choices, from 30 s to 6 min. ResetConcentrationTime selects index
            // 0 (30 s) when nothing is selected.
            AvailableConcentrationTimes = new ObservableList<TimeSpan>()
            {
                new TimeSpan(0, 0, 30),
                new TimeSpan(0, 1, 0),
                new TimeSpan(0, 1, 30),
                new TimeSpan(0, 2, 0),
                new TimeSpan(0, 3, 0),
                new TimeSpan(0, 4, 0),
                new TimeSpan(0, 5, 0),
                new TimeSpan(0, 6, 0)
            };

            DisplayTextValue = "";

            InitializeComponent();
            // The same DistanceCalculator instance is later handed to the live distance device in
            // InitializeLiveDistance.
            uc_distanceGui.SetDistanceCalculator(DistanceCalculator);
            uc_distanceGui.OnManualDistanceMeasurement += uc_distanceGui_OnManualDistanceMeasurement;

            App = (App) Application.Current;
            // XAML bindings without an explicit source resolve against App. The window's own
            // dependency properties are bound with Source = this in TechnicalClient_OnLoaded.
            DataContext = App;

            // The distance GUI reads and writes its calibration file in App's settings folder.
            uc_distanceGui.CalibrationFile = Path.Combine(App.SettingsPath, "calibration.json");

            // With a null assembly version, the title ends after "Version ", because concatenating
            // null adds nothing.
            Title = "NORRIRIO Technical Client Version " + Assembly.GetExecutingAssembly().GetName().Version?.ToString();

            // Created stopped; submitResultValueAsync starts it.
            clearTimer = new System.Timers.Timer(5000);
            clearTimer.Elapsed += clearTimer_Elapsed;
        }

        public ObservableList<MainContentItem> OpenTabs
        {
            get { return (ObservableList<MainContentItem>) GetValue(OpenTabsProperty); }
            set { SetValue(OpenTabsProperty, value); }
        }

        #endregion

        public IVideoOutputDevice VideoOutputDevice
        {
            get { return (IVideoOutputDevice) GetValue(VideoOutputDeviceProperty); }
            set { SetValue(VideoOutputDeviceProperty, value); }
        }

        /// <summary>
        /// Plain CLR property that raises PropertyChanged itself, unlike the dependency properties
        /// above.
        /// </summary>
        public ObservableList<LivedistanceData> DistanceLog
        {
            get => _distanceLog;
            set
            {
                _distanceLog = value;
                OnPropertyChanged("DistanceLog");
            }
        }

        public ObservableList<LivewindData> WindLog
        {
            get => _windLog;
            set
            {
                _windLog = value;
                OnPropertyChanged("WindLog");
            }
        }

        public DistanceCalculator DistanceCalculator { get; set; }

        public LivedistanceData Livedistance
        {
            get { return (LivedistanceData) GetValue(LivedistanceProperty); }
            set { SetValue(LivedistanceProperty, value); }
        }

        protected App App { get; set; }


        public Result CurrentResult
        {
            get { return (Result) GetValue(CurrentResultProperty); }
            set { SetValue(CurrentResultProperty, value); }
        }

        public Result NextResult
        {
            get { return (Result) GetValue(NextResultProperty); }
            set { SetValue(NextResultProperty, value); }
        }

        public LivewindData Livewind
        {
            get { return (LivewindData) GetValue(LivewindProperty); }
            set { SetValue(LivewindProperty, value); }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Opens a chosen .sdf database. A cancelled dialog changes nothing. GlobalListener
        /// notifications are switched off while the database is opened and App.Probe is stopped,
        /// then switched back on.
        /// </summary>
        private void btn_OpenFile_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // Filter is the localized label followed by "|*.sdf", so only .sdf files are listed.
            openFileDialog.Filter = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel")
                                    + "|*.sdf";
            if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            GlobalListener.Instance.Notificate = false;
            App.OpenDataBase(openFileDialog.FileName);
            App.Probe.Stop();
            GlobalListener.Instance.Notificate = true;
        }

        private void btn_SaveFile_Click(object sender, RoutedEventArgs e)
        {
            // Without an open database the button does nothing.
            if (App.DatabaseIsOpen)
            {
                App.DataBase.SaveChanges();
            }
        }


        /// <summary>
        /// After the modal setup dialog closes, App's device properties are set to null. The four
        /// Initialize methods then stop this window's old devices and take App's current ones. The
        /// App properties are set to null again before the settings are saved, in the same sequence
        /// as TechnicalClient_OnLoaded.
        /// </summary>
        private void btn_DeviceSetup_Click(object sender, RoutedEventArgs e)
        {
            var hardwareDeviceSetup = new wdHardwareDeviceSetup();
            hardwareDeviceSetup.HardwareDeviceSetup.PluginLoader = App.DevicePlugins;
            hardwareDeviceSetup.Owner = App.MainWindow;
            hardwareDeviceSetup.ShowDialog();
            App.LivewindDevice = null;
            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
            App.DisplayOutputDevices = null;
            InitializeLiveWind();
            InitializeLiveDistance();
            InitializeVideoOutput();
            InitializeDisplayOutputs();

            App.LivewindDevice = null;
            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
            App.DisplayOutputDevices = null;

            App.Settings.Save();
        }

        private void btnLogWindow_OnClick(object sender, RoutedEventArgs e)
        {
            App.OpenLogWindow();
        }

        /// <summary>
        /// Resends the heat group of the selected tab, only if that tab is an execution container.
        /// With no such tab nothing is sent.
        /// </summary>
        private async void btn_ResendAllResults_Click(object sender, RoutedEventArgs e)
        {
            var ucc = OpenTabs.FirstOrDefault(ot => ot.IsSelected && ot.NorririoBase is ucExecutionDropContainer)
                ?.NorririoBase as ucExecutionDropContainer;
            if (ucc != null)
                await App.SendDataAsync(ucc?.CurrentHeatGroup?.GetDataForNetwork());
        }

        /// <summary>
        /// A container already showing hg is brought to the front. Otherwise a container without a
        /// heat group is reused, or a new one is created, and hg is assigned to it.
        /// </summary>
        private void Eventlist_HeatChanged(HeatGroup hg)
        {
            if (selectContainer(hg)) return;
            var uce = findContainer(null);
            if (uce == null)
            {
                uce = createNewContainer();
            }

            if (uce != null) uce.CurrentHeatGroup = hg;
        }

        /// <summary>
        /// Asks up to two confirmations: the first only while a serie request is already running,
        /// the second always. No on either aborts. All tabs and the main content are dropped before
        /// the new serie is requested.
        /// </summary>
        private async void btn_RequestCompetition_Click(object sender, RoutedEventArgs e)
        {
            if (App.BrokerClient.CurrentlyRequestingSerie &&
                MessageBox.Show(
                    "Es wird gerade bereits eine Datenbank-Download Anfrage bearbeitet. Trotzdem nochmal anfragen?",
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_caption"), MessageBoxButton.YesNo) ==
                MessageBoxResult.No)
                return;
            if (MessageBox.Show(
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_text_groups"),
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RequestCompetition_caption"), MessageBoxButton.YesNo) ==
                MessageBoxResult.No)
                return;
            OpenTabs.Clear();
            cc_Maincontent.Content = null;
            await App.RequestSerie();
        }

        private void Toolbar_Loaded(object sender, RoutedEventArgs e)
        {
            // Finds named parts in the toolbar's template, hides the overflow grid and zeroes the
            // main panel border's margin; parts not found are skipped.
            var toolBar = sender as ToolBar;
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null) overflowGrid.Visibility = Visibility.Collapsed;

            var mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null) mainPanelBorder.Margin = new Thickness();
        }


        private async void TechnicalClient_Closing(object sender, CancelEventArgs e)
        {
            // Closing needs confirmation unless App is closing for a restart. The handler is async
            // void, so e.Cancel only takes effect if set before the first await; the prompt
            // therefore comes before any awaited step.
            if (!App.IsRestartClosing && MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tec_close_text"),
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tec_close_caption"), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                e.Cancel = true;
                return;
            }

            // Save errors are swallowed so that the remaining shutdown steps still run.
            if (App.DataBase != null)
            {
                try
                {
                    App.DataBase.SaveChanges();
                }
                catch (Exception)
                {
                }
            }

            await App.BrokerClient.Stop();

            // This window's device references and App's current ones are both stopped.
            livewindDevice?.StopListening();
            App.LivewindDevice?.StopListening();
            livedistanceDevice?.StopListening();
            App.LivedistanceDevice?.StopListening();

            VideoOutputDevice?.StopListening();
            App.VideoOutputDevice?.StopListening();

            if (DisplayOutputDevices != null)
            {
                // Display outputs are stopped only if the list exists.
                foreach (var displayOutputDevice in DisplayOutputDevices) displayOutputDevice.StopListening();
            }

            App.Settings.WindowHeight = Height;
            App.Settings.WindowWidth = Width;
            // A minimized window is stored as Normal, so WindowState is saved only as Normal or
            // Maximized.
            App.Settings.WindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;

            App.UnloadApplication();
        }


        private void TechnicalClient_OnLoaded(object sender, RoutedEventArgs e)
        {
            // App.LoadClient runs before the devices are initialised from App's device properties.
            App.LoadClient();
            InitializeLiveWind();
            InitializeLiveDistance();
            InitializeVideoOutput();
            InitializeDisplayOutputs();

            App.LivewindDevice = null;
            App.SerialDevices = null;
            App.CommunicationDevices = null;
            App.CommunicationDevicesWithoutDisplayOutputs = null;
            App.DisplayOutputDevices = null;

            // The value box text is a MultiBinding over CurrentResult (two-way) and its Value,
            // Highjumptries and Wind (one-way), so the text refreshes when any of them changes.
            // The converter gets the text box itself as parameter. With UpdateSourceTrigger
            // Explicit, typed text reaches the result only when UpdateSource is called, as in
            // submitResultValueAsync, submitLivedistanceDataAsync, SubmitValidityAsync and
            // btnSetValue_Click.
            var resultBinding = new MultiBinding() {Converter = new Converter.MultiResultTECConverter()};
            resultBinding.ConverterParameter = tb_ResultValue;

            var currentResultBinding = new Binding()
            {
                Path = new PropertyPath("CurrentResult"),
                Source = this,
                Mode = BindingMode.TwoWay
            };
            resultBinding.Bindings.Add(currentResultBinding);
            var valueBinding = new Binding()
            {
                Path = new PropertyPath("CurrentResult.Value"),
                Source = this,
                Mode = BindingMode.OneWay
            };
            resultBinding.Bindings.Add(valueBinding);
            var highjumpTriesBinding = new Binding()
            {
                Path = new PropertyPath("CurrentResult.Highjumptries"),
                Source = this,
                Mode = BindingMode.OneWay
            };
            resultBinding.Bindings.Add(highjumpTriesBinding);
            var resultWindBinding = new Binding()
            {
                Path = new PropertyPath("CurrentResult.Wind"),
                Source = this,
                Mode = BindingMode.OneWay
            };
            resultBinding.Bindings.Add(resultWindBinding);
            resultBinding.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            tb_ResultValue.SetBinding(TextBox.TextProperty, resultBinding);

            // Both result boxes get CurrentResult as their DataContext, so their other bindings
            // follow the current result.
            var contentBinding = new Binding("CurrentResult") {Source = this};
            tb_ResultValue.SetBinding(DataContextProperty, contentBinding);
            tb_ResultWind.SetBinding(DataContextProperty, contentBinding);


            // The wind box has its own converter and explicit updates. tb_Wind_KeyDown on Return
            // and submitResultValueAsync push it.
            var windBinding = new Binding("CurrentResult")
            {
                Converter = new Converter.ResultValueWindConverter(),
                ConverterParameter = tb_ResultWind,
                Source = this,
                UpdateSourceTrigger = UpdateSourceTrigger.Explicit
            };
            tb_ResultWind.SetBinding(TextBox.TextProperty, windBinding);

            // Starts with one empty execution container. Eventlist_HeatChanged reuses a container
            // without a heat group before creating another.
            createNewContainer();
        }

        /// <summary>
        /// The broker is stopped before the server dialog.
        /// </summary>
        private async void butDirectConnect_Click(object sender, RoutedEventArgs e)
        {
            await App.BrokerClient.Stop();
            if (!await DirectNetworkConnect.ShowServerIpDialog(this))
                return;
            await DownloadFromServer();
        }

        /// <summary>
        /// The connection (direct connect, or the server the probe found) is polled once a second
        /// for up to 10 seconds, then the server's serie is downloaded into a new database file.
        /// </summary>
        public async Task DownloadFromServer()
        {
            // Waits up to ten one-second delays and stops as soon as the broker is connected. For
            // example, a connection made after 2.5 s proceeds after the third delay. At least one
            // second always passes.
            for (var i = 10; i > 0; i--)
            {
                await Task.Delay(1000);
                if (App.BrokerClient.IsConnected)
                    break;
            }
            if (!App.BrokerClient.IsConnected)
            {
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:unable_connect"));
                return;
            }

            // The dialog neither checks for existence nor prompts to overwrite; the loop below
            // does the checking.
            var fd = new System.Windows.Forms.SaveFileDialog();
            fd.Filter =
                WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:fd_Database_filterLabel") +
                "|*.sdf";
            fd.Title = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:sfd_serverDatabase_title");
            fd.CheckFileExists = false;
            fd.OverwritePrompt = false;
            var res = fd.ShowDialog();
            // Repeats until an unused file name is chosen. An existing file gives a message and
            // the dialog again. Cancelling, including a first cancel with an empty name, stops the
            // broker and returns without opening anything.
            while (string.IsNullOrEmpty(fd.FileName) || File.Exists(fd.FileName))
            {
                if (res != System.Windows.Forms.DialogResult.OK)
                {
                    await App.BrokerClient.Stop();
                    return;
                }
                MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:db_overwrite_cancel"));
                res = fd.ShowDialog();
            }
            // Notifications are off while the new file is opened and prepared, and back on before
            // the serie is requested.
            GlobalListener.Instance.Notificate = false;
            App.OpenDataBase(fd.FileName);
            if (App.DataBase != null)
            {
                // Locally cached series and competitions are cleared and saved, and saving is
                // allowed, so the new file holds no earlier serie when RequestSerie fills it.
                App.DataBase.Context.dbsSeries.Local.Clear();
                App.DataBase.Context.dbsCompetitions.Local.Clear();
                App.DataBase.SaveAllowed = true;
                App.DataBase.SaveChanges();
                try
                {
                    // Stored as "TEC;clientname;version;time" under the key NetworkDownload. A
                    // failure only logs an error; the download continues.
                    var downloadinfo = $"TEC;{App.Settings.Clientname};{App.VersionString};{DateTime.Now}";
                    var gsl = new GenericStoreLine() {Key = "NetworkDownload", Value = downloadinfo};
                    App.DataBase.Context.dbsGenericStoreLines.Add(gsl);
                    App.DataBase.SaveChanges();
                }
                catch (Exception)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Write Downloader Info to DB", GlobalLogLevel.Error);
                }
            }
            GlobalListener.Instance.Notificate = true;
            await App.RequestSerie();
        }

        private async void BtnSendResult_OnClick(object sender, RoutedEventArgs e)
        {
            await submitResultValueAsync();
        }

        /// <summary>
        /// Only sets test values for display; nothing is submitted.
        /// </summary>
        private void BtnCreateTestLive_OnClick(object sender, RoutedEventArgs e)
        {
            var testWind = new LivewindData();
            testWind.Wind = -2.2m;
            Livewind = testWind;

            var testDistance = new LivedistanceData();
            testDistance.Distance = 70.7m;
            Livedistance = testDistance;
        }

        /// <summary>
        /// Goes through the same handler as a real wind device, so the wind box is auto-filled
        /// under the same conditions.
        /// </summary>
        private void BtnImitateLiveWind_OnClick(object sender, RoutedEventArgs e)
        {
            var testWind = new LivewindData();
            testWind.Wind = -1.3m;
            LivetimedeviceOnOnLivewindReceived(testWind);
        }

        /// <summary>
        /// Submits directly, without the calibration states and the too-high check that device
        /// readings pass through.
        /// </summary>
        private async void BtnImitateLiveDistance_OnClick(object sender, RoutedEventArgs e)
        {
            var testDistance = new LivedistanceData();
            testDistance.Distance = 99.99m;
            Livedistance = testDistance;
            await submitLivedistanceDataAsync(testDistance);
        }

        private void BtnClearLive_OnClick(object sender, RoutedEventArgs e)
        {
            // SetCurrentValue changes the values without removing any binding set on these
            // properties.
            SetCurrentValue(LivewindProperty, null);
            SetCurrentValue(LivedistanceProperty, null);
        }

        private void btn_TecSettings_Click(object sender, RoutedEventArgs e)
        {
            // Settings are saved after the modal dialog closes, whatever the dialog result.
            var settingsWindow = new wdTechnicalClientSettings(App);
            settingsWindow.Owner = App.MainWindow;
            settingsWindow.ShowDialog();
            App.Settings.Save();
        }

        private async void btnRequestHelp_OnClick(object sender, RoutedEventArgs e)
        {
            var inpBox = new wdInputbox();
            inpBox.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:helprequest_optionalmessage");
            inpBox.ButtonText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:request_help");
            inpBox.Owner = App.MainWindow;
            inpBox.ShowDialog();
            // Help is requested only on OK; the message may be empty.
            if (inpBox.DialogResult == true)
                await App.BrokerClient.RequestHelp(inpBox.InputText);
        }

        #region events for handling node selection

        private void InitializeVideoOutput()
        {
            // The previous video device is stopped before App's current one is taken. The new
            // device receives this window's Dispatcher.
            VideoOutputDevice?.StopListening();
            VideoOutputDevice = App.VideoOutputDevice;
            if (VideoOutputDevice != null)
            {
                VideoOutputDevice.Dispatcher = Dispatcher;


                //Read Design Files from Directory and Fill Dropbox

                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "VideoDesigns", VideoOutputDevice.Name);
                // The design list is filled only when the device's folder under
                // Documents\NORRIRIO\VideoDesigns exists; otherwise the combo box keeps its
                // previous items.
                if (Directory.Exists(path))
                {
                    cmb_VideoDesign.ItemsSource = Directory.EnumerateFiles(path, "*.xml");
                }

               
                // Listening starts before the default design file WEI.xml from the same folder is
                // set.
                VideoOutputDevice.StartListening();
                VideoOutputDevice.CurrentDesignFile = Path.Combine(path, "WEI.xml");
            }
        }

        /// <summary>The chosen design file becomes the video wall's design.</summary>
        private void cmb_VideoDesign_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only string items are applied, and nothing happens without a video device.
            if (VideoOutputDevice != null && cmb_VideoDesign.SelectedItem is string designFile)
                VideoOutputDevice.CurrentDesignFile = designFile;
        }
        

        private void InitializeLiveWind()
        {
            // The old device is stopped and its handler detached before switching, so readings are
            // never handled twice across re-initialisations.
            if (livewindDevice != null)
            {
                livewindDevice.StopListening();
                livewindDevice.OnLivewindReceived -= LivetimedeviceOnOnLivewindReceived;
            }

            livewindDevice = App.LivewindDevice;

            if (livewindDevice != null)
            {
                livewindDevice = App.LivewindDevice;
                // Stop before Start restarts the device even if it was already listening.
                livewindDevice.StopListening();
                livewindDevice.StartListening();
                livewindDevice.OnLivewindReceived += LivetimedeviceOnOnLivewindReceived;
            }

            // Becomes null when there is no wind device or it is not controllable; this disables
            // every wind-measurement start in this window.
            SetCurrentValue(ControllableLivewindDeviceProperty, livewindDevice as IControllableLivewindDevice);
        }

        private void InitializeLiveDistance()
        {
            // The distance GUI starts hidden and is shown again only when a distance device
            // exists.
            uc_distanceGui.Visibility = Visibility.Collapsed;
            tb_BigDistance.Visibility = Visibility.Collapsed;
            if (livedistanceDevice != null)
            {
                livedistanceDevice.StopListening();
                livedistanceDevice.OnLivedistanceReceived -= livedistanceDevice_OnLivedistanceReceived;
            }

            livedistanceDevice = App.LivedistanceDevice;
            if (livedistanceDevice != null)
            {
                // The distance GUI and the device share one DistanceCalculator, the one set in the
                // constructor.
                if (DistanceCalculator != null)
                    livedistanceDevice.DistanceCalculator = DistanceCalculator;

                livedistanceDevice.StopListening();
                livedistanceDevice.StartListening();
                livedistanceDevice.OnLivedistanceReceived += livedistanceDevice_OnLivedistanceReceived;

                // Calculating devices require calibration and show the height column only if they
                // send the device height. Other devices skip calibration and also show the big
                // distance text.
                if (livedistanceDevice is ICalcdistanceDevice)
                {
                    var dev = livedistanceDevice as ICalcdistanceDevice;
                    uc_distanceGui.ShowHeightColumn = dev.SendsDeviceHeight;
                    uc_distanceGui.RequiresCalibration = true;
                    uc_distanceGui.Visibility = Visibility.Visible;
                    tb_BigDistance.Visibility = Visibility.Collapsed;
                }
                else
                {
                    uc_distanceGui.RequiresCalibration = false;
                    uc_distanceGui.Visibility = Visibility.Visible;
                    tb_BigDistance.Visibility = Visibility.Visible;
                }

                // The expander exEDM is open exactly when a distance device exists.
                if (!exEDM.IsExpanded)
                    exEDM.IsExpanded = true;
            }
            else
            {
                if (exEDM.IsExpanded)
                    exEDM.IsExpanded = false;
            }
        }

        /// <summary>
        /// A manual measurement is shown and submitted without the too-high check.
        /// </summary>
        private async void uc_distanceGui_OnManualDistanceMeasurement(LivedistanceData data)
        {
            Livedistance = data;
            await submitLivedistanceDataAsync(data);
        }

        private async void livedistanceDevice_OnLivedistanceReceived(LivedistanceData data)
        {
            // All work runs on the window's Dispatcher at Background priority, since it touches
            // controls.
            await Dispatcher.InvokeAsync<Task>(async () =>
            {
                // For calculating devices the calibration state decides the reading's use. When
                // not calibrated, the distance shows -1 and the reading is dropped. In the
                // first-point and second-point states the reading fills the left or right
                // calibration point. In the test-measure state it fills the measure point and
                // finalizes calibration. Only other states reach the submit path below.
                if (livedistanceDevice is ICalcdistanceDevice)
                {
                    if (uc_distanceGui.CurrentCalibrationState == CalibrationState.NotCalibrated)
                    {
                        uc_distanceGui.Distance = -1;
                        uc_distanceGui.DistanceHighPrecision = -1;
                        return;
                    }

                    if (uc_distanceGui.CurrentCalibrationState == CalibrationState.FirstPointGiven)
                    {
                        uc_distanceGui.LeftCalibrationpoint.VerticalAngle = data.VerticalAngle;
                        uc_distanceGui.LeftCalibrationpoint.HeightCorrectionType = data.HeightCorrectionType;
                        uc_distanceGui.LeftCalibrationpoint.Angle = data.Angle;
                        uc_distanceGui.LeftCalibrationpoint.MeasureLength = data.Length;
                        uc_distanceGui.LeftCalibrationpoint.Height = data.DeviceHeight;
                        return;
                    }

                    if (uc_distanceGui.CurrentCalibrationState == CalibrationState.SecondPointGiven)
                    {
                        uc_distanceGui.RightCalibrationPoint.VerticalAngle = data.VerticalAngle;
                        uc_distanceGui.RightCalibrationPoint.HeightCorrectionType = data.HeightCorrectionType;
                        uc_distanceGui.RightCalibrationPoint.Angle = data.Angle;
                        uc_distanceGui.RightCalibrationPoint.MeasureLength = data.Length;
                        uc_distanceGui.RightCalibrationPoint.Height = data.DeviceHeight;
                        return;
                    }

                    if (uc_distanceGui.CurrentCalibrationState == CalibrationState.TestMeasureDone)
                    {
                        uc_distanceGui.Measurepoint.VerticalAngle = data.VerticalAngle;
                        uc_distanceGui.Measurepoint.HeightCorrectionType = data.HeightCorrectionType;
                        uc_distanceGui.Measurepoint.Angle = data.Angle;
                        uc_distanceGui.Measurepoint.MeasureLength = data.Length;
                        uc_distanceGui.Measurepoint.Height = data.DeviceHeight;
                        if (data.Distance.HasValue)
                            uc_distanceGui.Distance = data.Distance.Value;
                        if (data.DistanceHighPrecision.HasValue)
                            uc_distanceGui.DistanceHighPrecision = data.DistanceHighPrecision.Value;
                        uc_distanceGui.FinalizeCalibration(false);
                        return;
                    }
                }

                // Reached by non-calculating devices and by calculating devices in any state not
                // handled above.
                Livedistance = data;
                uc_distanceGui.Measurepoint.VerticalAngle = data.VerticalAngle;
                uc_distanceGui.Measurepoint.HeightCorrectionType = data.HeightCorrectionType;
                uc_distanceGui.Measurepoint.Angle = data.Angle;
                uc_distanceGui.Measurepoint.MeasureLength = data.Length;
                uc_distanceGui.Measurepoint.Height = data.DeviceHeight;

                if (data.Distance.HasValue)
                    uc_distanceGui.Distance = data.Distance.Value;
                if (data.DistanceHighPrecision.HasValue)
                    uc_distanceGui.DistanceHighPrecision = data.DistanceHighPrecision.Value;

                // Limit is 120 in modes IsThrow accepts, otherwise 20. For example, a reading of
                // 21 in a non-throw mode is logged, reported and shown in a warning box, but never
                // drawn or submitted. A reading without a distance compares false and continues.
                var warnDist = DistanceGuidModeHelper.IsThrow(uc_distanceGui.GuiMode) ? 120 : 20;
                if (data.Distance > warnDist)
                {
                    // Rejected readings are still kept in the distance log.
                    DistanceLog.Add(data);

                    GlobalListener.Instance.NotifyGlobalLog(this, "Received distance is too high. Please check the device and calibration. Distance: " + data.Distance,
                        GlobalLogLevel.Error);
                    MessageBox.Show(
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:distance_toohigh_text") + data.Distance,
                        WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:distance_toohigh_caption"), MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return;
                }

                uc_distanceGui.DrawJumpHit();

                await submitLivedistanceDataAsync(data);
            }, DispatcherPriority.Background);
        }

        private async Task submitLivedistanceDataAsync(LivedistanceData data)
        {
            // Every reading is logged, even when it is not used for the result.
            DistanceLog.Add(data);

            // Fills the value box only when it is blank and a result is current, and only with a
            // fail or a reading that has a distance; otherwise the reading is only logged.
            if (string.IsNullOrWhiteSpace(tb_ResultValue.Text) && CurrentResult != null)
            {
                if (data.IsFail || data.Distance.HasValue)
                {
                    // Links the reading to the result it was applied to.
                    data.TargetResult = CurrentResult;

                    // Multi events append the reading's text; other events replace the box's text.
                    if (CurrentResult.Entry.Round.Event.Type == EventType.Multi)
                        tb_ResultValue.Text += data;
                    else
                        tb_ResultValue.Text = data.ToString();
                    tb_ResultValue.Background = Brushes.Green;
                    // Submits right away when the wind box is filled or the event has no wind
                    // flag. Otherwise the value is pushed into the result and focus moves to the
                    // wind box, and the operator completes the wind before submitting.
                    if (!string.IsNullOrEmpty(tb_ResultWind.Text) || !CurrentResult.Entry.Round.Event.Wind)
                    {
                        await submitResultValueAsync();
                    }
                    else
                    {
                        var expr = BindingOperations.GetMultiBindingExpression(tb_ResultValue,
                            TextBox.TextProperty);
                        if (expr != null) expr.UpdateSource();

                        tb_ResultWind.Focus();
                    }
                }
            }
        }


        /// <summary>
        /// For Multi events, appends "o" for valid or "x" for invalid and always submits; for
        /// example, "xo" plus an invalid try gives "xox". Other events react only to invalid,
        /// replacing the text with "x". Submitting follows the same wind rule as
        /// submitLivedistanceDataAsync. Without a current result nothing happens.
        /// </summary>
        public async Task SubmitValidityAsync(bool isValid)
        {
            if (CurrentResult != null)
            {
                var submit = false;
                if (CurrentResult.Entry.Round.Event.Type == EventType.Multi)
                {
                    if (isValid)
                        tb_ResultValue.Text += "o";
                    else
                        tb_ResultValue.Text += "x";
                    submit = true;
                }
                else
                {
                    if (isValid == false)
                    {
                        tb_ResultValue.Text = "x";
                        submit = true;
                    }
                }

                if (submit)
                {
                    if (!string.IsNullOrEmpty(tb_ResultWind.Text) || !CurrentResult.Entry.Round.Event.Wind)
                    {
                        await submitResultValueAsync();
                    }
                    else
                    {
                        var expr = BindingOperations.GetMultiBindingExpression(tb_ResultValue,
                            TextBox.TextProperty);
                        if (expr != null) expr.UpdateSource();

                        tb_ResultWind.Focus();
                    }
                }
            }
        }

        private void LivetimedeviceOnOnLivewindReceived(LivewindData data)
        {
            // Runs on the Dispatcher at Background priority. Reset readings are shown, but they
            // are neither logged nor put into the wind box.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Livewind = data;

                if (Livewind != null && !Livewind.IsReset)
                {
                    WindLog.Add(data);

                    if (CurrentResult != null)
                    {
                        // The wind box is auto-filled only when a result is current, the reading
                        // has a wind value and the box is blank. It is then marked green and focus
                        // moves to the value box.
                        if (Livewind?.Wind != null &&
                            string.IsNullOrWhiteSpace(tb_ResultWind.Text))
                        {
                            tb_ResultWind.Text = Livewind.ToString();
                            tb_ResultWind.Background = Brushes.Green;
                            tb_ResultValue.Focus();
                        }
                    }
                }
            }), DispatcherPriority.Background);
        }

        #endregion


        private ucExecutionDropContainer createNewContainer()
        {
            // Containers here have live submission and running controls off. They share this
            // window's DisplayOutputDevices list instance, so InitializeDisplayOutputs changes
            // reach them. CloseTab removes both handlers attached here.
            var uce = new ucExecutionDropContainer();
            uce.CanLiveSubmission = false;
            uce.HasRunningControls = false;
            uce.TecDisplayOutputDevices = DisplayOutputDevices;
            // Shown before the selection handler is attached; a new container has no heat group,
            // so addToAnchorablePane does not call the selection logic for it.
            addToAnchorablePane(uce);
            uce.ExecutionGrid.OnSelectionChanged += ExecutionGrid_OnSelectionChanged;
            uce.HeatgroupDropped += Ucedc_HeatgroupDropped;

            return uce;
        }

        private void Ucedc_HeatgroupDropped(HeatGroup obj)
        {
            // With StageAfterDrop set, dropping a heat group stages the next athlete as the button
            // would.
            if (App.Settings.StageAfterDrop)
            {
                btn_SetCurrentAthlete_Click(this, null);
            }
        }

        /// <summary>
        /// Returns false when no tab shows hg. A null hg matches a container without a heat group.
        /// </summary>
        private bool selectContainer(HeatGroup hg)
        {
            var cont = findContainer(hg);
            if (cont == null)
                return false;

            addToAnchorablePane(cont);
            return true;
        }


        /// <summary>
        /// addToAnchorablePane calls this with currentchanged false, which only updates NextResult
        /// and the stage button. With true the entry area resets: clearTimer stops so a new submit
        /// is allowed, both boxes turn red and become enabled and editable, and CurrentResult is
        /// taken from the heat group.
        /// </summary>
        private void ExecutionGrid_OnSelectionChanged(HeatGroup hg, bool currentchanged)
        {
            NextResult = hg.NextResult;
            if (NextResult == null)
            {
                btn_SetCurrentAthlete.IsEnabled = false;
            }
            else
            {
                btn_SetCurrentAthlete.IsEnabled = true;
            }
            
            if (currentchanged)
            {
                clearTimer.Stop();
                tb_ResultValue.Background = Brushes.Red;
                tb_ResultWind.Background = Brushes.Red;

                tb_ResultValue.IsEnabled = true;
                tb_ResultWind.IsEnabled = true;

                tb_ResultValue.IsReadOnly = false;
                tb_ResultWind.IsReadOnly = false;

                CurrentResult = hg.CurrentResult;

                if (CurrentResult != null)
                {
                    // The distance GUI mode follows the event's short code; codes not listed leave
                    // the mode unchanged. SBA, BAL and SCH all map to BALL, whose name differs
                    // from each of them, so for these codes the switch runs on every selection.
                    if (CurrentResult.Entry.Round.Event.InternationalShort != uc_distanceGui.GuiMode.ToString())
                    {
                        switch (CurrentResult.Entry.Round.Event.InternationalShort)
                        {
                            case "JT":
                                uc_distanceGui.GuiMode = DistanceGuiMode.JT;
                                break;
                            case "SP":
                                uc_distanceGui.GuiMode = DistanceGuiMode.SP;
                                break;
                            case "DT":
                                uc_distanceGui.GuiMode = DistanceGuiMode.DT;
                                break;
                            case "HT":
                                uc_distanceGui.GuiMode = DistanceGuiMode.HT;
                                break;
                            case "LJ":
                                uc_distanceGui.GuiMode = DistanceGuiMode.LJ;
                                break;
                            case "TJ":
                                uc_distanceGui.GuiMode = DistanceGuiMode.TJ;
                                break;
                            case "CT":
                                uc_distanceGui.GuiMode = DistanceGuiMode.CT;
                                break;
                            case "SBA":
                            case "BAL":
                            case "SCH":
                                uc_distanceGui.GuiMode = DistanceGuiMode.BALL;
                                break;
                        }
                    }


                    if (CurrentResult.Entry.Round.Event.IsTripleJump &&
                        CurrentResult.Entry.TripleJumpBoardDistance != TripleJumpBoardDistance.Unknown)
                    {
                        // The enum's integer value is passed to SetTripleJumpBoardDistance; the
                        // Unknown value is never passed.
                        var currentBoardDobubled = (int) CurrentResult.Entry.TripleJumpBoardDistance;
                        uc_distanceGui.SetTripleJumpBoardDistance(currentBoardDobubled);
                    }

                    // isNewCurrent stops the countdown and reloads its value, and starts it only
                    // when AutoStartConcentrationTime is set.
                    ResetConcentrationTime(true);

                    DisplayOutputsShowBeforeTry(CurrentResult);
                }
            }
        }

        #region buttons for handling containers/hg selection

        private void btn_newContainer_click(object sender, RoutedEventArgs e)
        {
            createNewContainer();
        }


        public async Task StageNextAthlete()
        {
            // Without a next result linked to a heat group there is nothing to stage.
            if (NextResult == null || NextResult.Entry == null || NextResult.Entry.HeatGroup == null) return;

            _log.Trace("Setting Current Athlete");
            try
            {
                // The heat group moves its current result forward according to the stay-on-athlete
                // settings. The selection handler then reloads CurrentResult and NextResult from
                // it.
                NextResult.Entry.HeatGroup.SetCurrentResult(App.Settings.StayOnAthlete, App.Settings.StayAllTries);
                ExecutionGrid_OnSelectionChanged(NextResult.Entry.HeatGroup, true);
                if (App.Settings.FocusConcentrationTimeOnStage)
                    tbConcentrationTimeActivated.Focus();
                else
                    FocusLiveEntry();
                clearTimer.Stop();


                // NextResult now holds the heat group's new next result and may be null at the end
                // of the heat. The grid of the container showing the current heat group, or else
                // the next one's, is refreshed.
                if (NextResult == null && CurrentResult != null)
                {
                    var findContainer = this.findContainer(CurrentResult.Entry.HeatGroup);
                    if (findContainer != null)
                        await findContainer.ExecutionGrid.doRefreshAsync(false);
                }
                else
                {
                    var findContainer = this.findContainer(NextResult?.Entry.HeatGroup);
                    if (findContainer != null)
                        await findContainer.ExecutionGrid.doRefreshAsync(false);
                }

                if (CurrentResult != null)
                {
                    _log.Trace("Sending to Network Current Athlete from HG " + CurrentResult.Entry.HeatGroup +
                               " " + CurrentResult.Entry.Competitor.Name);
                    await App.SendDataAsync(CurrentResult.Entry.HeatGroup);
                    // Current athlete info for external communication. The try text is left out
                    // for Multi events, and execution info is added for triple jump.
                    var athInfo = new CurrentCompetitor()
                    {
                        ResultId = CurrentResult.ObjId.ToString(), Bib = CurrentResult.Entry?.Competitor?.Bib,
                        Name = CurrentResult.Entry?.Competitor?.Name
                    };
                    if (CurrentResult.Entry.Round.Event.Type != EventType.Multi)
                        athInfo.Try = DisplayHelper.GetTryFormatted(CurrentResult);
                    if (CurrentResult.Entry.Round.Event.IsTripleJump)
                        athInfo.ExecutionInfo = CurrentResult.Entry.ExecutionInfoText;
                    App.ExCom.Send(athInfo);
                }
                else if (NextResult != null)
                {
                    await App.SendDataAsync(NextResult.Entry.HeatGroup);
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Error setting Next Athlete: " + e, GlobalLogLevel.Error);
            }
        }

        private async void btn_SetCurrentAthlete_Click(object sender, RoutedEventArgs e)
        {
            await StageNextAthlete();
        }

        /// <summary>
        /// Wind events focus the wind box first. Other events focus the value box and put the caret
        /// at the end of its text.
        /// </summary>
        private void FocusLiveEntry()
        {
            if (CurrentResult == null) return;

            if (CurrentResult.Entry.Round.Event.Wind)
            {
                tb_ResultWind.Focus();
            }
            else
            {
                tb_ResultValue.Focus();
                tb_ResultValue.SelectionStart = tb_ResultValue.Text.Length;
            }
        }

        private void tb_Wind_KeyDown(object sender, KeyEventArgs e)
        {
            // Numpad divide toggles the concentration time without typing into the box.
            if (e.Key == Key.Divide)
            {
                ToggleConcentrationTime();
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // Return pushes the wind into the result and moves to the value box without
                // submitting.
                var expr = BindingOperations.GetBindingExpression(tb_ResultWind,
                    TextBox.TextProperty);
                if (expr != null) expr.UpdateSource();

                tb_ResultWind.Background = Brushes.Green;
                tb_ResultValue.Focus();
            }
        }

        private async void Tb_ResultWind_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PageUp or Up marks the try valid, PageDown or Down invalid. Handling these in the
            // preview stops the text box from receiving them.
            if (e.Key == Key.Prior || e.Key == Key.Up)
            {
                await SetTryValidity(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Next || e.Key == Key.Down)
            {
                await SetTryValidity(false);
                e.Handled = true;
            }
        }

        private async Task submitResultValueAsync()
        {
            if (CurrentResult == null)
                return;

            // A second submit while clearTimer runs, such as Return pressed twice, is ignored
            // until the timer fires or a new current result is selected.
            if (clearTimer.Enabled)
                return;
            ConcentrationTimeTrialFinished();
            // Both boxes use explicit updates, so only these calls write the typed value and wind
            // into CurrentResult.
            BindingExpressionBase expr = BindingOperations.GetMultiBindingExpression(tb_ResultValue,
                TextBox.TextProperty);
            if (expr != null) expr.UpdateSource();

            expr = BindingOperations.GetBindingExpression(tb_ResultWind,
                TextBox.TextProperty);
            if (expr != null) expr.UpdateSource();


            await CurrentResult.Entry.RecalcResultChange();
            // Recorded as the heat group's previous result before CurrentResult is replaced below.
            CurrentResult.Entry.HeatGroup.PreviousResult = CurrentResult;

            try
            {
                // Save errors are only logged; the network send and output updates still run.
                await App.DataBase.SaveChangesIfOlderAsync(60);
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Save on ResultSubmit" + e, GlobalLogLevel.Error);
            }

            await App.SendDataAsync(CurrentResult.Entry.HeatGroup.GetDataForNetwork());

            // Multi entries the entry belongs to are sent too, so their totals follow the change.
            if (CurrentResult.Entry.Parents.Any())
                foreach (var cnt in CurrentResult.Entry.Parents)
                {
                    if (cnt.MultiEntry != null) await App.SendDataAsync(cnt.MultiEntry.GetDataForNetwork());
                }



            DisplayOutputsShowAfterTry(CurrentResult);
            if (VideoOutputDevice != null)
                VideoOutputDevice.SendData(OutputSubDesignTypes.AfterAtempt, CurrentResult);

            // Boxes lock and clearTimer starts, giving a five-second window before
            // clearTimer_Elapsed clears them.
            tb_ResultValue.Background = Brushes.Green;
            tb_ResultValue.IsReadOnly = true;
            tb_ResultWind.IsReadOnly = true;
            clearTimer.Start();


            // Multi events move the heat group to its next entry before the new current and next
            // results are read from it.
            if (CurrentResult.Entry.Round.Event.Type == EventType.Multi)
                CurrentResult.Entry.HeatGroup.SetNextEntry();
            var heatGroup = CurrentResult.Entry.HeatGroup;
            CurrentResult = heatGroup.CurrentResult;
            NextResult = heatGroup.NextResult;
            btn_SetCurrentAthlete.Focus();
        }

        private async void tb_ResultValue_KeyDown(object sender, KeyEventArgs e)
        {
            // Numpad divide toggles the concentration time; Return submits the value.
            if (e.Key == Key.Divide)
            {
                ToggleConcentrationTime();
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                await submitResultValueAsync();
            }
        }

        private async void Tb_ResultValue_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Prior || e.Key == Key.Up)
            {
                await SetTryValidity(true);
                e.Handled = true;
            }
            else if (e.Key == Key.Next || e.Key == Key.Down)
            {
                await SetTryValidity(false);
                e.Handled = true;
            }
        }

        private async void TechnicalClient_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                var now = DateTime.Now;
                // F1 stages at most once every two seconds; for example, presses at 0 s, 1.5 s and
                // 2.5 s stage twice. lastHotKeyStage is updated only after staging completes.
                if ((now - lastHotKeyStage).TotalSeconds > 2)
                {
                    await StageNextAthlete();
                    lastHotKeyStage = now;
                }
            }
        }

        /// <summary>
        /// MinValue makes the first F1 press always pass the two-second check.
        /// </summary>
        private DateTime lastHotKeyStage = DateTime.MinValue;

        private async void TechnicalClient_OnKeyDown(object sender, KeyEventArgs e)
        {
            // Alt arrives as Key.System with the real key in SystemKey; left Alt toggles the
            // concentration time and ends handling.
            if (e.SystemKey == Key.LeftAlt)
            {
                ToggleConcentrationTime();
                e.Handled = true;
                return;
            }

            // F2 toggles the concentration time, F3 starts a wind measurement, and F4 or F5 mark
            // the try valid or invalid and submit. F6 does nothing.
            switch (e.Key)
            {
                case Key.F6:
                    break;
                case Key.F2:
                    ToggleConcentrationTime();
                    break;
                case Key.F3:
                    StartWindMeasurement();
                    break;
                case Key.F4:
                    await SetAndSubmitTryValidity(true);
                    break;
                case Key.F5:
                    await SetAndSubmitTryValidity(false);
                    break;
                default:
                {
                    break;
                }
            }
        }
        public void ToggleConcentrationTime()
        {
            // Flips the toggle; an indeterminate (null) state becomes checked.
            // ResetConcentrationTime then starts or stops the countdown to match.
            if (tbConcentrationTimeActivated.IsChecked.HasValue)
            {
                var controlsActivated = tbConcentrationTimeActivated.IsChecked;
                tbConcentrationTimeActivated.IsChecked = !controlsActivated;
            }
            else
            {
                tbConcentrationTimeActivated.IsChecked = true;
            }

            ResetConcentrationTime();
        }

        public async Task SetAndSubmitTryValidity(bool isValid)
        {
            // Marks the try first, so display outputs show the validity before the value is
            // submitted.
            await SetTryValidity(isValid);
            await SubmitValidityAsync(isValid);
        }

        public async Task SetTryValidity(bool value)
        {
            // Has no effect unless the AthleteProbe module is licensed.
            if (App.IsModuleLicensed(NorririoModule.AthleteProbe))
            {
                // Unchecking makes later timer ticks do nothing, since GetCurrentConcentrationTime
                // then returns null.
                tbConcentrationTimeActivated.IsChecked = false;

                var curRes = CurrentResult;
                if (curRes != null)
                {
                    curRes.JudgeValidity = value;
                    DisplayOutputsUpdateTryValidity(curRes);

                    // Only this one result is sent to the network.
                    var ri = new List<EntityBase>() {curRes};
                    await App.SendDataAsync(ri);
                }
            }
        }


        #endregion

        private void clearTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first, so the handler runs once per start.
            clearTimer.Stop();
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Runs on the Dispatcher. The boxes stay disabled until a later selection with
                // currentchanged true enables them.
                CurrentResult = null;
                tb_ResultValue.Background = Brushes.Transparent;
                tb_ResultWind.Background = Brushes.Transparent;
                btn_SetCurrentAthlete.IsEnabled = true;
                tb_ResultValue.IsEnabled = false;
                tb_ResultWind.IsEnabled = false;
                btn_SetCurrentAthlete.Focus();
            }), DispatcherPriority.Background);
        }

        private void btn_SetWind_Click(object sender, RoutedEventArgs e)
        {
            // Needs a current result and a wind reading that has a wind value.
            if (CurrentResult == null || Livewind == null) return;

            if (!Livewind.Wind.HasValue) return;

            tb_ResultWind.Text = Livewind.ToString();

            tb_ResultWind.Background = Brushes.Green;

            tb_ResultValue.Focus();
        }

        private void btnSetValue_Click(object sender, RoutedEventArgs e)
        {
            // Copies the live distance and pushes it into the result without submitting. Focus
            // goes to the send button when the wind is filled or not needed, otherwise to the wind
            // box.
            if (CurrentResult == null || Livedistance?.Distance == null) return;

            tb_ResultValue.Text = Livedistance.ToString();
            tb_ResultValue.Background = Brushes.Green;

            var expr = BindingOperations.GetMultiBindingExpression(tb_ResultValue,
                TextBox.TextProperty);
            if (expr != null) expr.UpdateSource();

            if (!string.IsNullOrWhiteSpace(tb_ResultWind.Text) || !CurrentResult.Entry.Round.Event.Wind)
                btnSendResult.Focus();
            else
                tb_ResultWind.Focus();
        }

        #region inotifypropertychanged

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(
            [CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot make it null.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion




        #region DisplayOutputs


        #region fields

        public ITecDisplayOutputDevice MainDisplayOutputDevice
        {
            get { return (ITecDisplayOutputDevice) GetValue(MainDisplayOutputDeviceProperty); }
            set { SetValue(MainDisplayOutputDeviceProperty, value); }
        }

        public ObservableList<ITecDisplayOutputDevice> DisplayOutputDevices
        {
            get { return (ObservableList<ITecDisplayOutputDevice>) GetValue(DisplayOutputDevicesProperty); }
            set { SetValue(DisplayOutputDevicesProperty, value); }
        }

        public ObservableList<int> AvailableAdvertisementIDs
        {
            get { return (ObservableList<int>) GetValue(AvailableAdvertisementIDsProperty); }
            set { SetValue(AvailableAdvertisementIDsProperty, value); }
        }

        public int SelectedAdvertisementID
        {
            get { return (int) GetValue(SelectedAdvertisementIDProperty); }
            set { SetValue(SelectedAdvertisementIDProperty, value); }
        }

        #endregion

        private void InitializeDisplayOutputs()
        {
            // Existing outputs are stopped and the list is cleared in place, not replaced, so
            // containers holding this list see the new devices.
            if (DisplayOutputDevices != null)
            {
                foreach (var disp in DisplayOutputDevices)
                {
                    disp.StopListening();
                }

                DisplayOutputDevices.Clear();
            }

            // App's current display outputs are listed; when there are none, the window's list
            // stays empty.
            var newdisps = App.DisplayOutputDevices.ToList();
            if (newdisps.Count > 0)
            {
                if (DisplayOutputDevices == null)
                    DisplayOutputDevices = new ObservableList<ITecDisplayOutputDevice>();
                DisplayOutputDevices.Add(newdisps);

                // Each output is restarted with Stop before Start.
                foreach (var disp in DisplayOutputDevices)
                {
                    disp.StopListening();
                    disp.StartListening();
                }
            }

            // Null when App has no display outputs.
            SetCurrentValue(MainDisplayOutputDeviceProperty, newdisps.FirstOrDefault());
        }

        public void DisplayOutputsShowBeforeTry(Result result)
        {
            // A null result clears all outputs instead.
            if (result == null)
            {
                DisplayOutputsClear();
                return;
            }

            // Passes the remaining time only while the countdown is switched on, otherwise null.
            var cct = GetCurrentConcentrationTime();
            foreach (var device in DisplayOutputDevices)
            {
                device.ShowBeforeTry(result, cct);
            }
        }

        /// <summary>
        /// Passes null when the countdown is switched off, as ResetConcentrationTime does after
        /// toggling off.
        /// </summary>
        public void DisplayOutputsUpdateConcentrationTime(TimeSpan? ts)
        {
            foreach (var device in DisplayOutputDevices)
            {
                device.UpdateConcentrationTime(ts);
            }
        }

        public void DisplayOutputsUpdateTryValidity(Result result)
        {
            foreach (var device in DisplayOutputDevices)
            {
                device.UpdateTryValidity(result);
            }
        }

        public void DisplayOutputsShowAfterTry(Result result)
        {
            if (result == null)
            {
                DisplayOutputsClear();
                return;
            }

            foreach (var device in DisplayOutputDevices)
            {
                device.ShowAfterTry(result);
            }
        }

        public void DisplayOutputsShowFreetext(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                DisplayOutputsClear();
                return;
            }

            foreach (var device in DisplayOutputDevices)
            {
                device.ShowFreetext(text);
            }
        }

        public void DisplayOutputsShowMedia(int ID)
        {
            // IDs below 1 clear the outputs; for example, 0 clears and 3 shows media 3.
            if (ID < 1)
            {
                DisplayOutputsClear();
                return;
            }

            foreach (var device in DisplayOutputDevices)
            {
                device.ShowMedia(ID);
            }
        }

        public void DisplayOutputsClear()
        {
            foreach (var device in DisplayOutputDevices)
            {
                device.Clear();
            }
        }

        private void btnDisplayClear_Onclick(object sender, RoutedEventArgs e)
        {
            DisplayOutputsClear();
        }

        #region FreeText

        /// <summary>
        /// Last text sent to the outputs, prefilled when the dialog opens again. Set to an empty
        /// string in the constructor.
        /// </summary>
        public string DisplayTextValue { get; set; }

        private void btnDisplayText_OnClick(object sender, RoutedEventArgs e)
        {
            var inpBox = new wdMultilineInputbox();
            inpBox.Owner = this;
            inpBox.Prompt = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:display_freetext_prompt");
            inpBox.ButtonText = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:send");
            inpBox.InpuTextAlignment = TextAlignment.Center;
            inpBox.InputText = DisplayTextValue;
            inpBox.ShowDialog();
            // Only an OK result sends the text; blank text clears the outputs through
            // DisplayOutputsShowFreetext.
            if (inpBox.DialogResult.HasValue)
                if (inpBox.DialogResult.Value)
                {
                    DisplayTextValue = inpBox.InputText;
                    DisplayOutputsShowFreetext(DisplayTextValue);
                }
        }

        #endregion

        #region Advertisement

        private void btnDisplayAdvertisement_OnClick(object sender, RoutedEventArgs e)
        {
            DisplayOutputsShowMedia(SelectedAdvertisementID);
        }

        #endregion

        #region ConcentrationTime

        private DispatcherTimer ConcentrationTimeTimer { get; }

        public TimeSpan ConcentrationTimeValue
        {
            get { return (TimeSpan) GetValue(ConcentrationTimeValueProperty); }
            set { SetValue(ConcentrationTimeValueProperty, value); }
        }

        public ObservableList<TimeSpan> AvailableConcentrationTimes
        {
            get { return (ObservableList<TimeSpan>) GetValue(AvailableConcentrationTimesProperty); }
            set { SetValue(AvailableConcentrationTimesProperty, value); }
        }

        private void TbConcentrationTimeActivated_OnClick(object sender, RoutedEventArgs e)
        {
            // Runs after the click has changed IsChecked. Focus goes to the wind start button when
            // a controllable wind device is enabled and the event has wind; otherwise it goes to
            // the live entry box.
            ResetConcentrationTime();

            if (ControllableLivewindDevice != null && ControllableLivewindDevice.ControlEnabled &&
                CurrentResult != null && CurrentResult.Entry.Round.Event.Wind)
                btnStartWindMeasurement.Focus();
            else
                FocusLiveEntry();
        }

        private void tbConcentrationTimeActivated_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void CbAvailableConcentrationTimes_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Choosing another duration restarts the countdown from it.
            ResetConcentrationTime();
        }

        public void ResetConcentrationTime(bool isNewCurrent = false)
        {
            // With nothing selected, the first entry (30 s) is selected and the method returns
            // without resetting. Selecting it raises the combo box's SelectionChanged event.
            if (cbAvailableConcentrationTimes.SelectedItem == null)
            {
                cbAvailableConcentrationTimes.SelectedIndex = 0;
                return;
            }

            ConcentrationTimeTimer.Stop();
            // The timer stops and the value reloads; for example, with 1:00 selected and the
            // toggle checked, the outputs get 1:00 and the countdown starts.
            ConcentrationTimeValue = (TimeSpan) cbAvailableConcentrationTimes.SelectedItem;

            // A new current result without auto-start unchecks the toggle and leaves the countdown
            // stopped. DisplayOutputsShowBeforeTry then passes null as the time.
            if (isNewCurrent && !App.Settings.AutoStartConcentrationTime)
            {
                tbConcentrationTimeActivated.IsChecked = false;
                return;
            }

            var timeSpan = GetCurrentConcentrationTime();

            //only update if updatecall is not initialized by new current
            if (!isNewCurrent) DisplayOutputsUpdateConcentrationTime(timeSpan);

            if (timeSpan != null)
                ConcentrationTimeTimer.Start();
        }

        /// <summary>
        /// Returns ConcentrationTimeValue only when the toggle is checked; unchecked and
        /// indeterminate both return null.
        /// </summary>
        private TimeSpan? GetCurrentConcentrationTime()
        {
            //get the running time or don't send a update at all
            if (tbConcentrationTimeActivated.IsChecked.HasValue)
                if (tbConcentrationTimeActivated.IsChecked.Value)
                    return ConcentrationTimeValue;
            return null;
        }

        private void ConcentrationTimeTimer_Tick(object sender, EventArgs e)
        {
            if (GetCurrentConcentrationTime() == null) return;

            // From 0:30 it takes 30 ticks to reach zero. Each new value is sent to the outputs,
            // and at zero the timer stops, so the value never goes negative.
            ConcentrationTimeValue = ConcentrationTimeValue.Subtract(TimeSpan.FromSeconds(1));

            DisplayOutputsUpdateConcentrationTime(ConcentrationTimeValue);

            if (ConcentrationTimeValue == TimeSpan.Zero)
                ConcentrationTimeTimer.Stop();
        }

        private void ConcentrationTimeTrialFinished()
        {
            // Stops the countdown but keeps the remaining value.
            ConcentrationTimeTimer.Stop();
        }


        #endregion

        #endregion


        #region Docking

        private void btn_SwitchTab_Click(object sender, RoutedEventArgs e)
        {
            // Works only when the sender is a tab item whose DataContext is a MainContentItem.
            var item = sender as NorririoTabItem;
            if (item != null)
                if (item.DataContext is MainContentItem mc)
                    addToAnchorablePane(mc.NorririoBase);
        }

        private void addToAnchorablePane(UserControl objectToAdd)
        {
            // Shows the control and creates its tab item only once. Every tab is deselected and
            // then this one is selected.
            cc_Maincontent.Content = objectToAdd;

            var item = OpenTabs.FirstOrDefault(ot => ot.NorririoBase == objectToAdd);
            if (item == null)
            {
                item = new MainContentItem()
                {
                    NorririoBase = objectToAdd,
                    ParentWindow = this
                };
                OpenTabs.AddIfNotExists(item);
            }

            OpenTabs.ForEach(ot => ot.IsSelected = false);
            item.IsSelected = true;

            // An execution container with a heat group updates NextResult through the selection
            // handler with currentchanged false, leaving CurrentResult unchanged.
            if (item.NorririoBase is ucExecutionDropContainer)
            {
                var hg = (item.NorririoBase as ucExecutionDropContainer)?.CurrentHeatGroup;
                if (hg != null) ExecutionGrid_OnSelectionChanged(hg, false);
            }
        }

        public async void CloseTab(MainContentItem t)
        {
            // The index is taken before removal, so the neighbouring tab can be selected
            // afterwards.
            var curIndex = OpenTabs.IndexOf(t);
            if (t.NorririoBase is ucExecutionDropContainer docContent)
            {
                if (docContent.CurrentHeatGroup != null)
                {
                    // The heat group's final data is sent unless the broker is in degraded mode. A
                    // Delete is always sent, and the next or current result is cleared if it
                    // belongs to this heat group.
                    if (!App.BrokerClient.DegradedMode)
                    {
                        await App.SendDataAsync(docContent.CurrentHeatGroup.GetDataForNetwork());
                    }

                    await App.SendDataAsync(docContent.CurrentHeatGroup,
                        NetworkChangeHandleType.Delete); //deselect for others
                    if (NextResult?.Entry?.HeatGroup == docContent.CurrentHeatGroup)
                        NextResult = null;
                    if (CurrentResult?.Entry?.HeatGroup == docContent.CurrentHeatGroup)
                        CurrentResult = null;
                }

                // Detaches the handlers createNewContainer attached.
                docContent.ExecutionGrid.OnSelectionChanged -=
                    ExecutionGrid_OnSelectionChanged;
                docContent.HeatgroupDropped -= Ucedc_HeatgroupDropped;
            }

            OpenTabs.Remove(t);


            if (!OpenTabs.Any())
            {
                cc_Maincontent.Content = null;
            }
            else
            {
                // Selects the tab now at the same index (the old right neighbour), else the one
                // before, else the first. For example, closing B in A, B, C selects C, and closing
                // C then selects B.
                var newI = OpenTabs.ElementAtOrDefault(curIndex);
                if (newI == null) newI = OpenTabs.ElementAtOrDefault(curIndex - 1);
                if (newI == null) newI = OpenTabs.FirstOrDefault();

                if (newI != null)
                {
                    addToAnchorablePane(newI.NorririoBase);
                }
                else
                {
                    cc_Maincontent.Content = null;
                }
            }
        }


        /// <summary>
        /// Returns the first execution container whose heat group equals hg; a null hg finds one
        /// without a heat group.
        /// </summary>
        private ucExecutionDropContainer findContainer(HeatGroup hg)
        {
            return OpenTabs
                .FirstOrDefault(c => c.NorririoBase is ucExecutionDropContainer
                                     && (c.NorririoBase as ucExecutionDropContainer).CurrentHeatGroup == hg)
                ?.NorririoBase as ucExecutionDropContainer;
        }

        #endregion

        #region Wind Measurement

        private void btnStartWindMeasurement_OnClick(object sender, RoutedEventArgs e)
        {
            // The button path passes true, so StartWindMeasurement starts the device directly.
            StartWindMeasurement(true);
        }

        /// <summary>
        /// Starts a Wind Measurement, if the Livewind device supports it
        /// </summary>
        public void StartWindMeasurement(bool callFromButton = false)
        {
            if (ControllableLivewindDevice != null && ControllableLivewindDevice.ControlEnabled)
            {
                // Calls not from the button, such as F3, raise the button's Click event, which
                // comes back with callFromButton true. Both paths therefore run every handler
                // attached to that click.
                if (!callFromButton)
                {
                    btnStartWindMeasurement.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
                    return;
                }

                ControllableLivewindDevice.Start5Seconds();
            }
        }

        #endregion

        private async void but_InternetConnect(object sender, RoutedEventArgs e)
        {
            await App.ConnectViaInternet();
        }

        private async void but_InternetDisconnect(object sender, RoutedEventArgs e)
        {
            // Default answer is No, and the box is shown on the default desktop; only Yes stops
            // the broker.
            if (MessageBox.Show(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_text"),
                    WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_really_stopclient_caption"), MessageBoxButton.YesNo, MessageBoxImage.Warning,
                    MessageBoxResult.No, MessageBoxOptions.DefaultDesktopOnly) == MessageBoxResult.No)
                return;
            await App.BrokerClient.Stop();
        }

        #region Events

        private void btnStartWindTestMeasurement_OnClick(object sender, RoutedEventArgs e)
        {
            // Starts the device directly, without the focus handling of the regular start button.
            if (ControllableLivewindDevice != null && ControllableLivewindDevice.ControlEnabled)
            {
                ControllableLivewindDevice.Start5Seconds();
            }
        }

        #endregion
    }
}
