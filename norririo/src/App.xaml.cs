/*
 * Starts and hosts the whole program. OnStartup shows a splash on its own thread, then works
 * through a fixed order: crash logging, data folders, settings and culture, JSON definitions,
 * licence, then printing, updater, timers, schedule and network objects, and only then shows
 * wdMain. The open DataBase, CurrentCompetition and CurrentDay are shared state that every screen
 * reads through the host interfaces. OpenDataBase, CloseDatabase and the broker client's
 * DatabaseUpdate event are the paths that change that state, and each change is announced through
 * PropertyChanged or CurrentCompetitionChanged. UnloadApplication, called by the main window while
 * it closes, undoes the start in reverse: timers and network stop and the database is marked
 * closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Newtonsoft.Json;
using norririo.asynccomm.BrokerModel;
using norririo.asynccomm.NetworkNodes;
using norririo.competition;
using norririo.competition.Events;
using norririo.competition.Helper;
using norririo.interop;
using norririo.Printing;
using norririo.Printing.Pdos;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.resources.ExternalInterfaces.GARNEMEX;
using norririo.torrazo;
using norririo.UI;
using norririo.UI.Competition_Settings;
using norririo.UI.Helper;
using norririo.updater;
using WPFLocalizeExtension.Engine;

namespace norririo
{
    /// <summary>
    /// The main program: starts the splash, settings, definitions, licence, printing, network and
    /// the main window, and hosts the open database and current competition for every screen.
    /// </summary>
    public partial class App : Application, IDatabaseHost, competition.IDatabaseHost, INotifitcationHost, IPrintHost,
        INetworkApp, ISyncHost, ILicenseHost, ILicenseModuleCheck, IPrintDispatchingHost, IScheduleProviderHost,
        INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field of CurrentCompetition; nothing in this class writes it except the property
        /// setter, so the serie and the listeners stay in step with it.
        /// </summary>
        private Competition _currentCompetition;
        /// <summary>
        /// DateTime.MinValue means no day is chosen, so the schedule screens show every day of the
        /// competition.
        /// </summary>
        private DateTime _currentDay = DateTime.MinValue;
        private NorririoLicense _license;
        /// <summary>
        /// Kept after the start because OpenDataBase passes it to DataBase.Load to report load
        /// progress.
        /// </summary>
        private wdSplash _splash;
        /// <summary>
        /// This timer has no SynchronizingObject, so its Elapsed handler runs on a thread-pool
        /// thread, not on the UI thread.
        /// </summary>
        private System.Timers.Timer _backupTimer;

        public event PropertyChangedEventHandler PropertyChanged;
        public event CurrentCompetitionChangedEventHandler CurrentCompetitionChanged;
        public event InitializationFinishedDelegate InitializationFinished;

        #region Paths
        /// <summary>Documents\NORRIRIO, the data root the other parts use too.</summary>
        public string DataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO");
        /// <summary>
        /// Every folder below sits under DataPath, and OnStartup creates each of them before
        /// anything reads from them.
        /// </summary>
        public string SettingsPath => Path.Combine(DataPath, "Settings");
        public string TemplatePath => Path.Combine(DataPath, "Templates");
        public string ImagePath => Path.Combine(DataPath, "Images");
        public string LogPath => Path.Combine(DataPath, "Logs");
        public string DocumentPath => Path.Combine(DataPath, "Documents");
        public string PrintSettingsPath => Path.Combine(DataPath, "Printing");
        public string HelpPath => Path.Combine(DataPath, "Help");
        /// <summary>
        /// The licence file itself; OnStartup creates only its folder and reads the file once.
        /// </summary>
        public string LicensePath => Path.Combine(DataPath, "License", "norririo.lic");
        #endregion

        #region Host state
        /// <summary>
        /// Null until OnStartup loads Settings.xml; almost every later start step reads it.
        /// </summary>
        public Settings Settings { get; set; }
        public DataBase DataBase { get; set; }
        /// <summary>
        /// True from the end of a successful OpenDataBase until CloseDatabase; the backup timer and
        /// the beacon handler check it.
        /// </summary>
        public bool DatabaseIsOpen { get; private set; }
        public bool IsRestartClosing { get; private set; }
        public wdMain wdMain { get; private set; }
        public System.Timers.Timer Timer { get; private set; }
        public ScheduleProvider ScheduleProvider { get; private set; }
        public Printings Printings { get; set; }
        public PrintDispatching PrintDispatching { get; private set; }
        public BrokerClient BrokerClient { get; private set; }
        public BrokerServer BrokerServer { get; private set; }
        public Probe Probe { get; private set; }
        /// <summary>The older SignalR live server; only the unwired ucwebtec panel reads it, nothing creates it.</summary>
        public NorririoServer NorririoLiveServer { get; set; }
        public UI.BrivaTo2 BrivaTo2 { get; private set; }
        public AutoUpdater AutoUpdater { get; private set; }
        public List<HardwareDeviceCategory> HardwareDeviceList { get; private set; }
        public int ClientShortNumber { get; set; }
        /// <summary>
        /// Created in OnStartup before Printings and any DataBase are built, because both receive
        /// it to marshal their work to the UI thread.
        /// </summary>
        public ISynchronizeInvoke SyncInvoke { get; private set; }
        public Dispatcher SyncDispatcher => Dispatcher;

        /// <summary>Last loaded certificate/registration card design, kept across editor instances.</summary>
        public PrintFile CertificatePrintFile { get; set; }
        public PrintDesign CertificatePrintDesign { get; set; }
        public PrintFile RegCardPrintFile { get; set; }
        public PrintDesign RegCardPrintDesign { get; set; }
        public DesignType DesignType { get; set; }

        /// <summary>
        /// Null when the assembly carries no version, because of the null-conditional operator.
        /// </summary>
        public string VersionString { get; set; } = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        public string ProductName { get; set; } = "NORRIRIO";
        /// <summary>
        /// Null until the updater exists and has loaded a config.
        /// </summary>
        public string ChangelogUrl => AutoUpdater?.AutoUpdateConfig?.ChangeLogURL;
        public bool IsLicensed { get; set; }
        public string LicenseName { get; set; }
        // A licence that is not verified and valid prints as a demo (watermark), like a demo licence.
        public bool IsDemoLicense => License == null || License.LicenseState != LicenseState.Valid || License.IsDemo();

        public NorririoLicense License
        {
            get => _license;
            // Every assignment also reaches the lap uploader, but only once BrokerServer exists;
            // otherwise the uploader is skipped.
            set
            {
                _license = value;
                // Portal payloads carry the licence (LapDatagram.LicenceHash).
                if (BrokerServer != null) BrokerServer.LapUploadManager.NorririoLicense = value;
                OnPropertyChanged();
            }
        }

        public Competition CurrentCompetition
        {
            get => _currentCompetition;
            set
            {
                // Assigning the same object again returns here, so no event fires and the serie is
                // not rewritten.
                if (ReferenceEquals(_currentCompetition, value)) return;
                var old = _currentCompetition;
                _currentCompetition = value;
                // Only a non-null competition is written into the serie, so closing the database
                // (null) leaves the serie's own choice unchanged.
                if (DataBase?.Serie != null && value != null)
                    DataBase.Serie.CurrentCompetition = value;
                // Old and new values are both passed, so handlers can tell which competition was
                // replaced.
                CurrentCompetitionChanged?.Invoke(new CurrentCompetitionChangedEventArgs { OldValue = old, NewValue = value });
                OnPropertyChanged();
            }
        }

        public DateTime CurrentDay
        {
            get => _currentDay;
            private set { _currentDay = value; OnPropertyChanged(); }
        }

        /// <summary>A client or a running server shares its database; imports are refused then.</summary>
        public bool IsNetworkMode => (BrokerClient != null && (BrokerClient.IsConnected || BrokerClient.ShouldBeConnected))
                                     || (BrokerServer != null && BrokerServer.RunState != BrokerServerRunState.NotRunning);
        #endregion

        #region Start
        /// <summary>
        /// The order of the steps matters: folders before Settings.xml is read, settings before
        /// culture and definitions, SyncInvoke before Printings and the database, License before
        /// BrokerServer, and the main window only after all of these.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The splash comes first because every later step posts its status text to it.
            StartSplash();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_AttachExceptionhandler"));
            // Exceptions on the UI thread are logged and marked handled, so the program keeps
            // running instead of ending.
            DispatcherUnhandledException += (s, args) =>
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unhandled exception: " + args.Exception, GlobalLogLevel.Error);
                args.Handled = true;
            };
            // Exceptions on other threads are only logged here; nothing marks them handled.
            AppDomain.CurrentDomain.UnhandledException += (s, args) =>
                GlobalListener.Instance.NotifyGlobalLog(this, "Unhandled exception: " + args.ExceptionObject, GlobalLogLevel.Error);

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_CreateDirectories"));
            // Directory.CreateDirectory leaves an existing folder and its files untouched, so this
            // runs the same on every start.
            foreach (var dir in new[] { DataPath, SettingsPath, TemplatePath, ImagePath, LogPath, DocumentPath, PrintSettingsPath, HelpPath,
                         Path.GetDirectoryName(LicensePath), Path.Combine(DataPath, "Temporary"), Path.Combine(DataPath, "Backups"),
                         Path.Combine(DataPath, "Timing", "Lynx"), Path.Combine(DataPath, "Update") })
                Directory.CreateDirectory(dir);

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_LoadSettings"));
            Settings = XmlSettings.Load<Settings>(Path.Combine(SettingsPath, "Settings.xml"));
            // The addresses are copied now and again on every settings change, so an edited
            // address takes effect without a restart.
            ApplyServiceAddresses();
            Settings.PropertyChanged += (s, args) => ApplyServiceAddresses();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_SettingLocale"));
            // The UI culture is set before any window is built, so wdMain and later screens load
            // their texts in it; printing gets its own culture below.
            Thread.CurrentThread.CurrentUICulture = Settings.UiCultureInfo;
            LocalizeDictionary.Instance.Culture = Settings.UiCultureInfo;
            NorririoLocExtension.AddOrSetPrintingLanguage(Settings.PrintingCultureInfo);

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_LoadJsons"));
            // Runs after the settings load because the definitions are chosen by
            // Settings.DefinitionCultureName.
            loadJSON();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_CheckLicense"));
            // The licence is read as it is; nothing here passes a check the file does not pass.
            License = NorririoLicense.FromFile(LicensePath);
            IsLicensed = License.IsModuleLicensed(NorririoModule.Base, NorririoModule.Teamtafel);
            // The organisation is shown only while IsLicensed is true; otherwise the name stays
            // empty.
            LicenseName = IsLicensed ? License.Organisation : "";

            SyncInvoke = new DispatcherISynchronizeInvoke(Dispatcher);

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_InitPrintings"));
            Printings = new Printings(SyncInvoke, DocumentPath, ImagePath);
            PrintDispatching = new PrintDispatching();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_InitAutoUpdater"));
            AutoUpdater = new AutoUpdater(Path.Combine(DataPath, "Update"), VersionString);

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_InitBackupTimer"));
            // With AutoBackupDb the open database file is copied to Backups every ten minutes.
            _backupTimer = new System.Timers.Timer(TimeSpan.FromMinutes(10).TotalMilliseconds);
            // Ten minutes gives an interval of 600000 ms. AutoBackupDb is checked on every tick,
            // so switching the setting takes effect at the next tick without restarting the timer.
            _backupTimer.Elapsed += (s, a) =>
            {
                if (Settings.AutoBackupDb && DatabaseIsOpen)
                    DataBase?.CopyBackupFile(DataBase.FilePath);
            };
            _backupTimer.Start();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_StartingTimers"));
            // SynchronizingObject makes Elapsed run on the UI thread every 100 ms, so subscribers
            // can touch WPF objects directly.
            Timer = new System.Timers.Timer(100) { SynchronizingObject = SyncInvoke };
            Timer.Start();

            ScheduleProvider = new ScheduleProvider();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_BindingNetwork"));
            // Client and server get the same owner, so both present this installation under one
            // ClientGuid and name.
            var owner = new BrokerOwnerIdentitifier { ClientId = Settings.ClientGuid.ToString(), ClientName = Settings.Clientname };
            BrokerClient = new BrokerClient(owner);
            BrokerClient.DatabaseUpdate += BrokerClient_DatabaseUpdate;
            // One version value, taken from this assembly, goes to both the server and its lap
            // uploader.
            var nodeVersion = ModuleVersion.FromVersion(Assembly.GetExecutingAssembly().GetName().Version);
            BrokerServer = new BrokerServer(owner) { NodeVersion = nodeVersion };
            BrokerServer.LapUploadManager.NodeVersion = nodeVersion;
            // Needed here because the License assignment earlier in OnStartup ran while
            // BrokerServer was still null, so that setter skipped the uploader.
            BrokerServer.LapUploadManager.NorririoLicense = License;
            BrivaTo2 = new UI.BrivaTo2();
            Probe = new Probe();
            Probe.BeaconReceived += Probe_BeaconReceived;
            Probe.Start();

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_CreateMainwindow"));
            wdMain = new wdMain(_splash);
            MainWindow = wdMain;
            wdMain.Width = Settings.WindowWidth;
            wdMain.Height = Settings.WindowHeight;
            wdMain.WindowState = Settings.WindowState;

            // Picks the first argument that ends in .sdf (in any case) and exists. With the args
            // "-x" and "C:\a.SDF", the second one is chosen when that file exists.
            var startFile = e.Args.FirstOrDefault(a => a.EndsWith(".sdf", StringComparison.OrdinalIgnoreCase) && File.Exists(a));

            _splash.SetInfo(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:ui:AppStatus_InitFinished"));
            InitializationFinished?.Invoke();
            _splash.LoadComplete();
            wdMain.Show();

            // The database opens only after wdMain.Show, with the main window already visible.
            if (startFile != null)
                OpenDataBase(startFile);

            // Not awaited: the start finishes while the check runs, and any update found shows up
            // later as a notification.
            CheckForUpdateAsync();
        }

        /// <summary>The splash runs on its own STA thread so it repaints while the start blocks this one.</summary>
        private void StartSplash()
        {
            _splash = wdSplash.ShowOnOwnThread();
        }

        private async void CheckForUpdateAsync()
        {
            // Notify needs wdMain, which exists by the time this is called at the end of
            // OnStartup.
            if (await AutoUpdater.CheckForUpdateAsync())
                Notify(NotificationLevel.Update, new ucUpdateNotification());
        }

        /// <summary>Definitions of the chosen federation, the base athlete lists and the hardware catalog.</summary>
        public void loadJSON()
        {
            // Forced: after a definitions download or import the culture is the same, the files are new.
            StaticJsonStore.LoadDefinitions(SettingsPath, Settings.DefinitionCultureName, true);
            StaticJsonStore.LoadAtlVer(SettingsPath);
            var hardwareFile = Path.Combine(SettingsPath, "hardware_devices.json");
            // A missing hardware file gives an empty list, replacing any earlier list.
            HardwareDeviceList = File.Exists(hardwareFile)
                ? JsonConvert.DeserializeObject<List<HardwareDeviceCategory>>(File.ReadAllText(hardwareFile))
                : new List<HardwareDeviceCategory>();
        }
        #endregion

        #region Database
        /// <summary>
        /// Replaces any open database with the given file. It closes the old one, loads the new
        /// one, stamps the GenericStore lines and saves, then publishes the new state and moves the
        /// file to the top of the recent list.
        /// </summary>
        public void OpenDataBase(string file)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // The finally block resets the wait cursor even when loading throws; the exception
            // itself still reaches the caller.
            try
            {
                // Closing first marks the previous file as closed and disposes it before the new
                // one is opened.
                CloseDatabase();

                DataBase = new DataBase(SyncInvoke, file);
                DataBase.Load(_splash);

                // IsOpen stays "1" in the file until CloseDatabase writes "0", so a file that
                // still reads "1" was not closed through CloseDatabase.
                SetGenericStore(GenericStoreKeys.IsOpen, "1");
                SetGenericStore(GenericStoreKeys.LastOpenerVersion, VersionString);
                // Creator is written only when it is missing and the licence has an e-mail, so
                // later opens keep the first value.
                if (GetGenericStore(GenericStoreKeys.Creator) == null && License?.Email != null)
                    SetGenericStore(GenericStoreKeys.Creator, License.Email);
                // The stamps are saved before DatabaseIsOpen turns true and before any screen is
                // told about the new database.
                DataBase.SaveChanges(true, true);

                DatabaseIsOpen = true;
                GlobalDbConfig.DBFilePath = file;
                // Falls back to the serie's first competition when no current one is set, and to
                // null when there are none.
                CurrentCompetition = DataBase.Serie?.CurrentCompetition ?? DataBase.Serie?.Competitions.FirstOrDefault();
                // Must follow the competition assignment, because the day is taken from that
                // competition's RoundDates.
                setCurrentDay();

                // Remove followed by Insert(0) moves a listed file to the top without a duplicate:
                // opening a when the list is [b, a, c] gives [a, b, c].
                Settings.LastDatabases.Remove(file);
                Settings.LastDatabases.Insert(0, file);
                Settings.Save();

                ScheduleProvider.SetSchedulerItems(true);
                OnPropertyChanged(nameof(DataBase));
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Does nothing when no database is open. Otherwise the closed flag is saved while the
        /// context still exists, before Dispose.
        /// </summary>
        public void CloseDatabase()
        {
            if (DataBase == null) return;
            SetDatabaseOpenFlagClose();
            DataBase.Dispose();
            DataBase = null;
            DatabaseIsOpen = false;
            // Clearing the competition raises CurrentCompetitionChanged with NewValue null, so
            // screens let go of the old one.
            CurrentCompetition = null;
            OnPropertyChanged(nameof(DataBase));
        }

        /// <summary>Marks the database file as closed (GenericStore IsOpen = "0") and saves.</summary>
        public void SetDatabaseOpenFlagClose()
        {
            if (DataBase == null) return;
            SetGenericStore(GenericStoreKeys.IsOpen, "0");
            DataBase.SaveChanges(true, true);
        }

        /// <summary>
        /// Needs an open DataBase; returns null when no line has the key.
        /// </summary>
        private string GetGenericStore(string key) => DataBase.Context.dbsGenericStoreLines.FirstOrDefault(g => g.Key == key)?.Value;

        /// <summary>
        /// Adds a line when the key is missing, otherwise overwrites its value. Nothing is saved
        /// here; callers call SaveChanges afterwards.
        /// </summary>
        private void SetGenericStore(string key, string value)
        {
            var line = DataBase.Context.dbsGenericStoreLines.FirstOrDefault(g => g.Key == key);
            if (line == null)
                DataBase.Context.dbsGenericStoreLines.Add(line = new GenericStoreLine { Key = key });
            line.Value = value;
        }

        /// <summary>Today when the competition has rounds today, otherwise no day (all days shown).</summary>
        public void setCurrentDay()
        {
            // Having no competition also gives MinValue.
            CurrentDay = CurrentCompetition != null && CurrentCompetition.RoundDates.Contains(DateTime.Today)
                ? DateTime.Today
                : DateTime.MinValue;
        }
        #endregion

        #region Network
        public async Task StartUpToLocal(string ip)
        {
            // The current client name is copied before connecting, so a name changed in the
            // settings is the one used for this connection.
            BrokerClient.Owner.ClientName = Settings.Clientname;
            await BrokerClient.StartUpToLocal(ip);
        }

        public Task SendDataAsync(EntityBase eb, NetworkChangeHandleType handle = NetworkChangeHandleType.Instance, EntityBase lapParent = null)
        {
            return GlobalListener.Instance.NotifyNetworkAsync("this", eb, null, lapParent, handle);
        }

        public Task SendDataAsync(List<EntityBase> ebc)
        {
            return GlobalListener.Instance.NotifyNetworkAsync("this", ebc);
        }

        /// <summary>Pulls the online registrations' start confirmations into the current competition.</summary>
        public async Task PullDigiRegman()
        {
            // A null or empty result means nothing changed: there is no save and no network send.
            var changed = await new competition.DigiRegman.DigiRegman().PullEntries(CurrentCompetition, Settings.GetDigiregBackend());
            if (changed == null || changed.Count == 0) return;
            // The changes are saved locally first and only then sent to the other nodes.
            DataBase.SaveChanges(true);
            await SendDataAsync(changed);
        }

        /// <summary>The serie the server sent has been written into the open database: show its competition.</summary>
        private void BrokerClient_DatabaseUpdate(Serie serie)
        {
            // Uses the same fallback as OpenDataBase, then refreshes the day and the schedule for
            // the received data.
            CurrentCompetition = serie.CurrentCompetition ?? serie.Competitions.FirstOrDefault();
            setCurrentDay();
            ScheduleProvider.SetSchedulerItems(true);
        }

        /// <summary>
        /// A local server's beacon while this program has no database open and no network role:
        /// wdNetworkClientSetup offers to download its database. One question per arming of the
        /// probe (RearmProbe asks again).
        /// </summary>
        private void Probe_BeaconReceived(IPAddress server, NorririoBeaconData beacon)
        {
            // The work is posted to the UI thread, where the dialog is created. The conditions are
            // checked when it runs there, not when the beacon arrived.
            Dispatcher.BeginInvoke(new Action(async () =>
            {
                if (!Probe.IsRunning || DatabaseIsOpen || IsNetworkMode || wdMain == null || !wdMain.IsLoaded) return;
                // Stopping the probe before the dialog keeps further beacons from opening more
                // dialogs.
                Probe.Stop();
                var dlg = new wdNetworkClientSetup { Owner = wdMain, IpAddress = server, Port = BrokerClient.LocalPort, BeaconData = beacon };
                dlg.ShowDialog();
                // Any answer other than DownloadDatabase ends here, and the probe stays stopped
                // until RearmProbe.
                if (dlg.NetworkResult != NetworkAction.DownloadDatabase) return;
                // The connection is awaited before the download starts.
                await StartUpToLocal(server.ToString());
                await wdMain.DownloadFromServer();
            }));
        }

        public void RearmProbe()
        {
            // Stopping first resets the probe, so after Start the beacon handler, which needs it
            // running, asks again at the next beacon.
            Probe.Stop();
            Probe.Start();
        }
        #endregion

        /// <summary>Addresses of outside services that come from the settings (empty: not used).</summary>
        private void ApplyServiceAddresses()
        {
            AlabusServerHelper.LiveBaseUrl = Settings.Alabus_Base_Url;
            AlabusServerHelper.TestBaseUrl = Settings.Alabus_Test_Base_Url;
            AutoUpdater.ConfigURL = Settings.Update_Config_Url;
        }

        #region Licence
        public bool IsModuleLicensed(NorririoModule module) => License != null && License.IsModuleLicensed(module);

        public bool IsAnyModuleLicensed(List<NorririoModule> modules) => License != null && License.IsAnyModuleLicensed(modules);
        #endregion

        #region UI
        /// <summary>
        /// Messages are dropped while wdMain does not exist yet, as in the early part of the start.
        /// </summary>
        public void Notify(NotificationLevel level, string message) => wdMain?.ucNotifier.Notify(level, message);

        public void Notify(NotificationLevel level, UserControl message) => wdMain?.ucNotifier.Notify(level, message);

        /// <summary>The help page of a key (Help\&lt;key&gt;.html), or null when there is none.</summary>
        public string GetHelp(string key)
        {
            var file = Path.Combine(HelpPath, key + ".html");
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>Called by the main window while it closes: saves settings, stops network and timers, closes the database.</summary>
        public void UnloadApplication()
        {
            Settings.Save();
            Timer?.Stop();
            _backupTimer?.Stop();
            Probe?.Stop();
            // Each network stop waits at most five seconds, so four stops hold up closing by 20
            // seconds at most.
            if (BrokerClient != null && BrokerClient.IsConnected)
                BrokerClient.Stop().Wait(5000);
            if (BrokerServer != null && BrokerServer.RunState != BrokerServerRunState.NotRunning)
            {
                // The local server stops before the remote one, each with its own five-second
                // wait.
                BrokerServer.StopLocal().Wait(5000);
                BrokerServer.StopRemote().Wait(5000);
            }
            if (BrivaTo2 != null && BrivaTo2.ConnectionState != BrivaTo2ConnectionState.Disconnected)
                BrivaTo2.Disconnect().Wait(5000);
            // The database closes last, after timers and network have stopped.
            CloseDatabase();
        }

        /// <summary>Starts the program again and closes this one without the close questions.</summary>
        public void Restart()
        {
            IsRestartClosing = true;
            // The new process starts before this one closes, so the two run side by side for a
            // short time.
            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            MainWindow?.Close();
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// arguments.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
