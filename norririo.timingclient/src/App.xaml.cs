/*
 * Starts and runs the timing client: OnStartup loads the XML settings, the display language and
 * the licence, then starts a 100 ms timer, the broker client and the beacon probe, loads the
 * device plugins and shows the main window. Settings must be loaded first because every later step
 * reads them. The device properties are lazy caches over the plugin loader's LicensedPluginList;
 * setting them to null clears them, and they are filled again on the next read. Opening or closing
 * a database also sets CurrentCompetition, which raises CurrentCompetitionChanged and then
 * PropertyChanged. A server beacon, seen while the client is idle, can lead to connecting to that
 * server and downloading its database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using norririo.asynccomm.BrokerModel;
using norririo.competition;
using norririo.competition.Events;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.LiveReaction;
using norririo.competition.ExternalDevices.Livedata;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
using norririo.competition.ExternalDevices.ReactionFile;
using norririo.competition.ExternalDevices.SerialAdapter;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.DeviceInterfaces;
using norririo.SmallControls;
using norririo.torrazo;
using norririo.UI.Helper;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace norririo.timingclient
{
    /// <summary>
    /// The timing client: settings, licence, the configured timing/live/display devices (plugins
    /// of the types below), the open database and the broker connection to the NORRIRIO server.
    /// </summary>
    public partial class App : Application, IDatabaseHost, competition.IDatabaseHost, INotifitcationHost, INetworkApp,
        ISyncHost, ILicenseHost, ILicenseModuleCheck, INotifyPropertyChanged
    {
        /// <summary>
        /// Changed only through the CurrentCompetition setter, so that every change raises both
        /// events.
        /// </summary>
        private Competition _currentCompetition;
        /// <summary>
        /// A null cache means the list has not been collected yet; the property getter fills it
        /// from Devices on its first read.
        /// </summary>
        private List<ITimingDevice> _timingDevices;
        private List<IReactionFileDevice> _reactionDevices;
        private List<ILivewindDevice> _liveWindDevices;
        private List<ILiveReactionDevice> _liveReactionDevices;
        private List<ILivedataDevice> _livedataDevices;
        private List<ISerialDevice> _serialDevices;
        private List<ICommunicationDevice> _communicationDevices;
        private List<ICommunicationDevice> _communicationDevicesWithoutDisplayOutputs;
        private List<ITimingDisplayOutputDevice> _displayOutputDevices;
        private ILivetimeDevice _livetimeDevice;
        private ILivedataDevice _livedataDevice;
        private ILivewindDevice _livewindDevice;
        private ILiveReactionDevice _liveReactionDevice;

        /// <summary>
        /// Raised by OnPropertyChanged with the caller's member name, so each device setter
        /// notifies its own binding.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public event CurrentCompetitionChangedEventHandler CurrentCompetitionChanged;
        public event Action DataBaseLoaded;

        /// <summary>
        /// Computed once, under the user's Personal folder; SettingsPath and LicensePath are
        /// rebuilt from it on every read.
        /// </summary>
        public string DataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO");
        public string SettingsPath => Path.Combine(DataPath, "Settings");
        public string LicensePath => Path.Combine(DataPath, "License", "norririo.lic");

        public TimingClientSettings Settings { get; set; }
        public DataBase DataBase { get; set; }
        public bool DatabaseIsOpen { get; private set; }
        public bool IsRestartClosing { get; private set; }
        /// <summary>
        /// Ticks every 100 ms; because SynchronizingObject is set, its Elapsed handlers run through
        /// the dispatcher wrapper.
        /// </summary>
        public System.Timers.Timer Timer { get; private set; }
        public BrokerClient BrokerClient { get; private set; }
        public Probe Probe { get; private set; }
        public NorririoLicense License { get; private set; }
        public ISynchronizeInvoke SyncInvoke { get; private set; }
        public Dispatcher SyncDispatcher => Dispatcher;
        public int ClientShortNumber { get; set; }
        /// <summary>
        /// Null when the assembly carries no version.
        /// </summary>
        public string VersionString { get; set; } = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        public string ProductName { get; set; } = "NORRIRIO Timing Client";

        /// <summary>Finds and holds the configured devices (Settings.Devices).</summary>
        public PluginLoader TimingPlugins { get; private set; }

        public Competition CurrentCompetition
        {
            get => _currentCompetition;
            set
            {
                // A reference check, so assigning the same instance again raises nothing, while a
                // different but equal competition still raises both events.
                if (ReferenceEquals(_currentCompetition, value)) return;
                var old = _currentCompetition;
                _currentCompetition = value;
                // The old value is captured before the field changes, so handlers get both values;
                // this event fires before PropertyChanged.
                CurrentCompetitionChanged?.Invoke(new CurrentCompetitionChangedEventArgs { OldValue = old, NewValue = value });
                OnPropertyChanged();
            }
        }

        #region Devices (set to null to have them collected again from the plugin list)
        /// <summary>
        /// Before LoadClient has run, or when the list is null, this gives an empty list, and the
        /// getters cache empty lists until ResetDevices clears them.
        /// </summary>
        private IEnumerable<IExternalHardware> Devices => TimingPlugins?.LicensedPluginList ?? new List<IExternalHardware>();

        /// <summary>
        /// The `??` assignment collects the list once and keeps it; setting null through the setter
        /// raises PropertyChanged, so bindings read again and the getter collects a new list.
        /// </summary>
        public List<ITimingDevice> TimingDevices { get => _timingDevices ?? (_timingDevices = Devices.OfType<ITimingDevice>().ToList()); set { _timingDevices = value; OnPropertyChanged(); } }
        public List<IReactionFileDevice> ReactionDevices { get => _reactionDevices ?? (_reactionDevices = Devices.OfType<IReactionFileDevice>().ToList()); set { _reactionDevices = value; OnPropertyChanged(); } }
        public List<ILivewindDevice> LiveWindDevices { get => _liveWindDevices ?? (_liveWindDevices = Devices.OfType<ILivewindDevice>().ToList()); set { _liveWindDevices = value; OnPropertyChanged(); } }
        public List<ILivedataDevice> LivedataDevices { get => _livedataDevices ?? (_livedataDevices = Devices.OfType<ILivedataDevice>().ToList()); set { _livedataDevices = value; OnPropertyChanged(); } }
        public List<ILiveReactionDevice> LiveReactionDevices { get => _liveReactionDevices ?? (_liveReactionDevices = Devices.OfType<ILiveReactionDevice>().ToList()); set { _liveReactionDevices = value; OnPropertyChanged(); } }
        public List<ISerialDevice> SerialDevices { get => _serialDevices ?? (_serialDevices = Devices.OfType<ISerialDevice>().ToList()); set { _serialDevices = value; OnPropertyChanged(); } }
        public List<ICommunicationDevice> CommunicationDevices { get => _communicationDevices ?? (_communicationDevices = Devices.OfType<ICommunicationDevice>().ToList()); set { _communicationDevices = value; OnPropertyChanged(); } }
        public List<ICommunicationDevice> CommunicationDevicesWithoutDisplayOutputs
        {
            // Built from the cached CommunicationDevices list minus IDisplayOutputDevice; for
            // example, three communication devices with one display output give two. Clearing only
            // CommunicationDevices would leave this list stale, which is why ResetDevices clears
            // both.
            get => _communicationDevicesWithoutDisplayOutputs ?? (_communicationDevicesWithoutDisplayOutputs = CommunicationDevices.Where(d => !(d is IDisplayOutputDevice)).ToList());
            set { _communicationDevicesWithoutDisplayOutputs = value; OnPropertyChanged(); }
        }
        public List<ITimingDisplayOutputDevice> DisplayOutputDevices { get => _displayOutputDevices ?? (_displayOutputDevices = Devices.OfType<ITimingDisplayOutputDevice>().ToList()); set { _displayOutputDevices = value; OnPropertyChanged(); } }
        /// <summary>
        /// Takes the first ILivetimeDevice in plugin order, or null when there is none; a null
        /// result is not cached, so every read searches again.
        /// </summary>
        public ILivetimeDevice LivetimeDevice { get => _livetimeDevice ?? (_livetimeDevice = Devices.OfType<ILivetimeDevice>().FirstOrDefault()); set { _livetimeDevice = value; OnPropertyChanged(); } }
        /// <summary>
        /// Picks the first entry of the cached list, so it follows that list's order.
        /// </summary>
        public ILivedataDevice LivedataDevice { get => _livedataDevice ?? (_livedataDevice = LivedataDevices.FirstOrDefault()); set { _livedataDevice = value; OnPropertyChanged(); } }
        public ILivewindDevice LivewindDevice { get => _livewindDevice ?? (_livewindDevice = LiveWindDevices.FirstOrDefault()); set { _livewindDevice = value; OnPropertyChanged(); } }
        public ILiveReactionDevice LiveReactionDevice { get => _liveReactionDevice ?? (_liveReactionDevice = LiveReactionDevices.FirstOrDefault()); set { _liveReactionDevice = value; OnPropertyChanged(); } }

        /// <summary>Every display output can take the time of day; there must be one.</summary>
        public bool CanSetDisplayTimeOfDay => DisplayOutputDevices.Count > 0;
        #endregion

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Logs exceptions raised on the dispatcher thread and marks them handled, so the
            // application keeps running instead of closing.
            DispatcherUnhandledException += (s, args) =>
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unhandled exception: " + args.Exception, GlobalLogLevel.Error);
                args.Handled = true;
            };
            // Does nothing when the folder already exists; both folders are created before the
            // settings and licence are read from them.
            Directory.CreateDirectory(SettingsPath);
            Directory.CreateDirectory(Path.GetDirectoryName(LicensePath));
            // Must come before everything below: the language, the broker identity, LoadClient and
            // the window size all read Settings.
            Settings = XmlSettings.Load<TimingClientSettings>(Path.Combine(SettingsPath, "TimingClient.xml"));
            // A client with no identity gets a new GUID, which stays the same from then on once
            // UnloadApplication saves the settings.
            if (Settings.ClientGuid == Guid.Empty) Settings.ClientGuid = Guid.NewGuid();
            LoadDisplayLanguage();

            // The licence is read as it is; nothing here passes a check the file does not pass.
            License = NorririoLicense.FromFile(LicensePath);
            // Wraps the dispatcher so that the timer and the database can marshal their work onto
            // the UI thread.
            SyncInvoke = new DispatcherISynchronizeInvoke(Dispatcher);

            Timer = new System.Timers.Timer(100) { SynchronizingObject = SyncInvoke };
            Timer.Start();

            // ClientName is copied here, and again before each connection, so a name changed in
            // the settings is used when connecting.
            BrokerClient = new BrokerClient(new BrokerOwnerIdentitifier
            {
                ClientId = Settings.ClientGuid.ToString(),
                ClientName = Settings.Clientname,
                ClientType = NorririoDatagramSenderType.TimingClient
            }) { AllowAutomaticDegrade = Settings.AllowAutomaticNetworkDegrade };
            BrokerClient.BrokerDisconnected += BrokerClient_BrokerDisconnected;
            BrokerClient.DatabaseUpdate += BrokerClient_DatabaseUpdate;
            // Started before the main window exists; beacons that arrive before the window has
            // loaded are ignored by the IsLoaded check in the handler.
            Probe = new Probe();
            Probe.BeaconReceived += Probe_BeaconReceived;
            Probe.Start();

            // Runs before the window is created, so the device lists are ready when the window
            // binds to them.
            LoadClient();

            MainWindow = new TimingClient();
            MainWindow.Width = Settings.WindowWidth;
            MainWindow.Height = Settings.WindowHeight;
            MainWindow.WindowState = Settings.WindowState;
            MainWindow.Show();
        }

        /// <summary>Loads the device plugins of the types the timing client uses and the configured devices.</summary>
        public void LoadClient()
        {
            TimingPlugins = new PluginLoader
            {
                UsedTypes = new List<Type>
                {
                    typeof(ITimingDevice), typeof(IReactionFileDevice), typeof(ILivetimeDevice), typeof(ILivedataDevice),
                    typeof(ILivewindDevice), typeof(ILiveReactionDevice), typeof(ITimingDisplayOutputDevice)
                }
            };
            // A missing list is replaced by an empty one, and the loader is given the same list
            // object that the settings hold.
            if (Settings.Devices == null) Settings.Devices = new ExternalHardwareList();
            TimingPlugins.PluginList = Settings.Devices;
            TimingPlugins.GetPluginsFromFolder();
            // Clears any device lists that were cached before the plugins were loaded.
            ResetDevices();
            // A device added or removed in the device setup is announced; the device lists are then collected again.
            TimingPlugins.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(PluginLoader.LicensedPluginList)) ResetDevices(); };
        }

        private void ResetDevices()
        {
            // Each setter raises PropertyChanged, so every binding reads its list again and the
            // getter collects it anew.
            TimingDevices = null;
            ReactionDevices = null;
            LiveWindDevices = null;
            LiveReactionDevices = null;
            LivedataDevices = null;
            SerialDevices = null;
            CommunicationDevices = null;
            CommunicationDevicesWithoutDisplayOutputs = null;
            DisplayOutputDevices = null;
            LivetimeDevice = null;
            LivedataDevice = null;
            LivewindDevice = null;
            LiveReactionDevice = null;
        }

        public void OpenDataBase(string file)
        {
            // Any database already open is saved and closed first, which also sets
            // CurrentCompetition to null.
            CloseDatabase();
            DataBase = new DataBase(SyncInvoke, file);
            DataBase.Load();
            DatabaseIsOpen = true;
            // Takes the serie's current competition, else its first one; the result is null when
            // there is no serie or it has no competitions.
            CurrentCompetition = DataBase.Serie?.CurrentCompetition ?? DataBase.Serie?.Competitions.FirstOrDefault();
            OnPropertyChanged(nameof(DataBase));
        }

        public void CloseDatabase()
        {
            if (DataBase == null) return;
            // Changes are saved before Dispose, because the instance cannot be used after that.
            DataBase.SaveChanges(true, true);
            DataBase.Dispose();
            DataBase = null;
            DatabaseIsOpen = false;
            // Raises CurrentCompetitionChanged with NewValue null, so listeners drop the old
            // competition.
            CurrentCompetition = null;
            OnPropertyChanged(nameof(DataBase));
        }

        public void LoadDisplayLanguage()
        {
            // An empty language leaves the current culture as it is; a name that is not a valid
            // culture makes the CultureInfo constructor throw.
            if (string.IsNullOrEmpty(Settings?.DisplayLanguage)) return;
            LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(Settings.DisplayLanguage);
        }

        public void OpenLogWindow()
        {
            new wdLogDisplay { Owner = MainWindow }.Show();
        }

        #region Network
        /// <summary>The serie the server sent has been written into the open database: show its competition.</summary>
        private void BrokerClient_DatabaseUpdate(Serie serie)
        {
            // Uses the same rule as OpenDataBase (current competition, else the first), then
            // raises DataBaseLoaded.
            CurrentCompetition = serie.CurrentCompetition ?? serie.Competitions.FirstOrDefault();
            DataBaseLoaded?.Invoke();
        }

        /// <summary>
        /// A local server's beacon while no database is open and no connection is made:
        /// wdNetworkClientSetup offers to download its database (asked once; the probe stops).
        /// </summary>
        private void Probe_BeaconReceived(IPAddress server, NorririoBeaconData beacon)
        {
            // The checks and the dialog run on the dispatcher thread through BeginInvoke.
            Dispatcher.BeginInvoke(new Action(async () =>
            {
                var window = MainWindow as TimingClient;
                // If any condition holds, the beacon is ignored while the probe keeps running, so
                // a later beacon is checked again.
                if (!Probe.IsRunning || DatabaseIsOpen || BrokerClient.IsConnected || BrokerClient.ShouldBeConnected || window == null || !window.IsLoaded) return;
                // Stopped before the dialog, so beacons that arrive while it is open fail the
                // IsRunning check; the probe is not restarted here, even when the user cancels.
                Probe.Stop();
                var dlg = new wdNetworkClientSetup { Owner = window, IpAddress = server, Port = BrokerClient.LocalPort, BeaconData = beacon };
                dlg.ShowDialog();
                if (dlg.NetworkResult != NetworkAction.DownloadDatabase) return;
                // Connects to the server first; the download needs that connection.
                await StartUpToLocal(server.ToString());
                await window.DownloadFromServer();
            }));
        }

        public async Task StartUpToLocal(string ip)
        {
            BrokerClient.Owner.ClientName = Settings.Clientname;
            await BrokerClient.StartUpToLocal(ip);
        }

        /// <summary>Joins the universe the server shows, through the broker of the settings.</summary>
        public async Task ConnectViaInternet()
        {
            var dlg = new wdUniverseInput
            {
                Prompt = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_enter_universe"),
                ButtonText = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:network_connect")
            };
            dlg.ShowDialog();
            // Cancelling, or entering only whitespace, leaves the client unconnected.
            if (string.IsNullOrWhiteSpace(dlg.InputText)) return;
            BrokerClient.Owner.ClientName = Settings.Clientname;
            await BrokerClient.StartUpToRemote(dlg.InputText, Settings.BrokerServer);
        }

        public Task RequestSerie() => BrokerClient.RequestSerie();

        public Task SendDataAsync(EntityBase eb, NetworkChangeHandleType handle = NetworkChangeHandleType.Instance, EntityBase lapParent = null)
        {
            // Sends the change through the global listener, with the literal "this" as the sender
            // text.
            return GlobalListener.Instance.NotifyNetworkAsync("this", eb, null, lapParent, handle);
        }

        public Task SendDataAsync(List<EntityBase> ebc)
        {
            return GlobalListener.Instance.NotifyNetworkAsync("this", ebc);
        }

        public void BrokerClient_BrokerDisconnected(object sender, EventArgs e)
        {
            // Marshalled to the dispatcher because Notify shows a MessageBox, which must run on
            // the UI thread.
            Dispatcher.BeginInvoke(new Action(() => Notify(NotificationLevel.Warning,
                BrokerClient.DegradedMode ? "Connection to the server lost, working in degraded mode" : "Connection to the server lost")));
        }
        #endregion

        /// <summary>
        /// Returns false when no licence could be read.
        /// </summary>
        public bool IsModuleLicensed(NorririoModule module) => License != null && License.IsModuleLicensed(module);

        public bool IsAnyModuleLicensed(List<NorririoModule> modules) => License != null && License.IsAnyModuleLicensed(modules);

        public void Notify(NotificationLevel level, string message)
        {
            // Only Error is logged as an error; every other level is logged as Info. The message
            // box blocks the caller until it is closed.
            GlobalListener.Instance.NotifyGlobalLog(this, message, level == NotificationLevel.Error ? GlobalLogLevel.Error : GlobalLogLevel.Info);
            MessageBox.Show(message, ProductName);
        }

        public void Notify(NotificationLevel level, UserControl message)
        {
            // The level is ignored; the control is shown in a non-modal window owned by the main
            // window.
            new Window { Content = message, Owner = MainWindow, SizeToContent = SizeToContent.WidthAndHeight, Title = ProductName }.Show();
        }

        public void UnloadApplication()
        {
            // Settings are saved first, then the timer and probe are stopped. The broker is given
            // up to 5 s to stop, blocking this thread meanwhile, and the database is saved and
            // closed last.
            Settings.Save();
            Timer?.Stop();
            Probe?.Stop();
            if (BrokerClient != null && BrokerClient.ShouldBeConnected)
                BrokerClient.Stop().Wait(5000);
            CloseDatabase();
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Does nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
