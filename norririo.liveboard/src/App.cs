/*
 * Runs the live board. OnStartup builds everything in a fixed order: data folders, settings,
 * display texts, licence, a dispatcher-bound synchronizer, the 100 ms timer, the broker client,
 * the UDP timing handler, the remote-panel server, the schedule provider, printing and the feeds;
 * only then does it show the main window and raise InitializationFinished. SetFeeds creates one or
 * two feeds from Settings.Mode. OpenDataBase always closes and saves the previous database first,
 * and it sets CurrentCompetition, which updates the series and raises CurrentCompetitionChanged.
 * UnloadApplication saves the settings and texts, stops the timer, feeds, server and broker, and
 * closes the database last.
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
using System.Windows.Threading;
using norririo.asynccomm.BrokerModel;
using norririo.competition;
using norririo.competition.Events;
using norririo.competition.Helper;
using norririo.competition.LiveCommunicator;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.LorvelioGS2;
using norririo.liveboard.PreparedInserts;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.Internationalization;
using norririo.resources.Language;
using norririo.torrazo;
using norririo.UI.Helper;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace norririo.liveboard
{
    /// <summary>
    /// The live board (its settings class LiveBoardSettings stands in App.xaml.cs): settings,
    /// licence, the feeds of the chosen mode, live timing from the timing client (UDP), the
    /// GfxRemote server for remote panels, the open database and the broker connection.
    /// </summary>
    public partial class App : Application, IDatabaseHost, competition.IDatabaseHost, INotifitcationHost, INetworkApp, IPrintHost,
        IScheduleProviderHost, ISyncHost, ILicenseHost, ILicenseModuleCheck, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for CurrentCompetition; it is null while no database is open.
        /// </summary>
        private Competition _currentCompetition;

        public event PropertyChangedEventHandler PropertyChanged;
        public event CurrentCompetitionChangedEventHandler CurrentCompetitionChanged;
        public event InitializationFinishedDelegate InitializationFinished;

        /// <summary>
        /// Every other path derives from this folder under the user's Personal folder, e.g.
        /// settings live in DataPath\Settings and the licence in DataPath\License\norririo.lic.
        /// </summary>
        public string DataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO");
        public string SettingsPath => Path.Combine(DataPath, "Settings");
        public string LicensePath => Path.Combine(DataPath, "License", "norririo.lic");
        public string ImagePath => Path.Combine(DataPath, "Images");
        public string DocumentPath => Path.Combine(DataPath, "Documents");
        public string PrintSettingsPath => Path.Combine(DataPath, "Printing");

        public LiveBoardSettings Settings { get; set; }
        public PreparedInsertsSettings PreparedInsertsSettings { get; private set; }
        public DataBase DataBase { get; set; }
        public bool DatabaseIsOpen { get; private set; }
        public bool IsRestartClosing { get; private set; }
        /// <summary>Set when the program must end without asking (LiveBoard_Closing asks otherwise).</summary>
        public bool forceShutdown { get; set; }
        public System.Timers.Timer Timer { get; private set; }
        public BrokerClient BrokerClient { get; private set; }
        public NorririoLicense License { get; private set; }
        public ISynchronizeInvoke SyncInvoke { get; private set; }
        public Dispatcher SyncDispatcher => Dispatcher;
        public int ClientShortNumber { get; set; }
        public string VersionString { get; set; } = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        public string ProductName { get; set; } = "NORRIRIO LiveBoard";
        public norririo.Printing.Printings Printings { get; set; }
        public bool IsLicensed { get; set; }
        public string LicenseName { get; set; }
        /// <summary>
        /// True without a licence, with a licence whose state is not Valid, or with a demo licence.
        /// </summary>
        public bool IsDemoLicense => License == null || License.LicenseState != LicenseState.Valid || License.IsDemo();

        public IFeed Feed1 { get; private set; }
        public IFeed Feed2 { get; private set; }
        public LiveTimingHandler TimingHandler { get; private set; }
        public LiveBoardGfxRemoteServer GfxRemote { get; private set; }
        public TecReplayLog TecReplay { get; private set; }
        public ScheduleProvider ScheduleProvider { get; private set; }
        public DateTime CurrentDay => DateTime.Today;

        public bool IsDisplayBoardMode => Settings.IsDisplayBoardMode;
        public bool IsDradetraStreamingGraphicsMode => Settings.IsDradetraStreamingGraphicsMode;

        public Competition CurrentCompetition
        {
            get => _currentCompetition;
            set
            {
                // Assigning the same instance does nothing, so listeners never get a change event
                // whose old and new values are equal.
                if (ReferenceEquals(_currentCompetition, value)) return;
                var old = _currentCompetition;
                _currentCompetition = value;
                // Only a non-null competition is pushed into the series, so CloseDatabase's null
                // leaves the series untouched.
                if (DataBase?.Serie != null && value != null)
                    DataBase.Serie.CurrentCompetition = value;
                // The typed event comes first, with the old value, then PropertyChanged for
                // bindings.
                CurrentCompetitionChanged?.Invoke(new CurrentCompetitionChangedEventArgs { OldValue = old, NewValue = value });
                OnPropertyChanged();
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Unhandled UI-thread exceptions are logged and marked handled, so the application
            // keeps running instead of ending.
            DispatcherUnhandledException += (s, args) =>
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unhandled exception: " + args.Exception, GlobalLogLevel.Error);
                args.Handled = true;
            };
            Directory.CreateDirectory(SettingsPath);
            Directory.CreateDirectory(ImagePath);
            Directory.CreateDirectory(Path.GetDirectoryName(LicensePath));
            Settings = XmlSettings.Load<LiveBoardSettings>(Path.Combine(SettingsPath, "LiveBoard.xml"));
            // On first start a client id is created; it is written to disk with the next
            // Settings.Save and becomes the broker ClientId below.
            if (Settings.ClientGuid == Guid.Empty) Settings.ClientGuid = Guid.NewGuid();
            PreparedInsertsSettings = XmlSettings.Load<PreparedInsertsSettings>(Path.Combine(SettingsPath, "LiveBoardPreparedInserts.xml"));
            // This needs Settings loaded, because it reads the UI and display languages from them.
            LoadDisplayLanguage();

            // The licence is read as it is; nothing here passes a check the file does not pass.
            License = NorririoLicense.FromFile(LicensePath);
            // LicenseName stays empty unless the LiveBoard module is licensed.
            IsLicensed = License.IsModuleLicensed(NorririoModule.LiveBoard);
            LicenseName = IsLicensed ? License.Organisation : "";
            // The timer, the timing receiver, printing and every feed take this synchronizer, so
            // it must exist before any of them.
            SyncInvoke = new DispatcherISynchronizeInvoke(Dispatcher);

            // With SynchronizingObject set, the Elapsed events of this 100 ms timer run on the UI
            // thread.
            Timer = new System.Timers.Timer(100) { SynchronizingObject = SyncInvoke };
            Timer.Start();

            BrokerClient = new BrokerClient(new BrokerOwnerIdentitifier
            {
                ClientId = Settings.ClientGuid.ToString(),
                ClientName = Settings.Clientname,
                ClientType = NorririoDatagramSenderType.LiveBoard
            });

            // Running times come from the timing client as UDP datagrams on the live port.
            TimingHandler = new LiveTimingHandler(new LiveTimingReceiver(LiveCommunicatorDefinitions.PORT, SyncInvoke));
            // Remote panels (timing, technical events) connect to this server; nothing else starts it.
            GfxRemote = new LiveBoardGfxRemoteServer();
            GfxRemote.Server.Start();
            TecReplay = new TecReplayLog();
            ScheduleProvider = new ScheduleProvider();
            Printings = new norririo.Printing.Printings(SyncInvoke, DocumentPath, ImagePath);

            // Feeds are built before the main window is created and shown.
            SetFeeds();

            MainWindow = new LiveBoard();
            MainWindow.Width = Settings.WindowWidth;
            MainWindow.Height = Settings.WindowHeight;
            MainWindow.WindowState = Settings.WindowState;
            MainWindow.Show();
            // Raised only once everything above exists and the window is visible.
            InitializationFinished?.Invoke();
        }

        #region Feeds
        /// <summary>
        /// Creates the feeds of the chosen mode: two display boards, or one TV or streaming feed.
        /// A mode whose licence modules are not licensed falls back to the display board.
        /// </summary>
        public void SetFeeds()
        {
            // The old feeds are disposed before they are replaced, so switching modes releases the
            // previous connections.
            Feed1?.Dispose();
            Feed2?.Dispose();
            // A null module list means the mode needs no licence. The fallback overwrites
            // Settings.Mode itself, so it is kept at the next save. For example, LorvelioGS2
            // without its module becomes the display board, which has two feeds.
            var modules = Settings.Mode.GetModules();
            if (modules != null && !IsAnyModuleLicensed(modules.ToList()))
                Settings.Mode = LiveBoardMode.DradetraDisplayBoard;

            switch (Settings.Mode)
            {
                case LiveBoardMode.LorvelioGS2:
                    Feed1 = new LorvelioFeed(SyncInvoke, Settings.FeedTV1, Settings);
                    // Single-feed modes leave Feed2 null, which is why Connect and Disconnect call
                    // it with ?..
                    Feed2 = null;
                    break;
                case LiveBoardMode.DradetraStreamingGraphics:
                    Feed1 = new DradetraStreamingGraphics.Feed(SyncInvoke, Settings.FeedStreamingGraphics, Settings.DisplayBehaviour, Settings.TvBehaviour);
                    Feed2 = null;
                    break;
                default:
                    Feed1 = new DradetraDisplayBoard.Feed(SyncInvoke, Settings.Feed1, Settings.DisplayBehaviour, Settings.TvBehaviour);
                    Feed2 = new DradetraDisplayBoard.Feed(SyncInvoke, Settings.Feed2, Settings.DisplayBehaviour, Settings.TvBehaviour);
                    break;
            }
            // The feed setters are private, so bindings learn of the new feeds only through these
            // notifications.
            OnPropertyChanged(nameof(Feed1));
            OnPropertyChanged(nameof(Feed2));
        }

        public void ConnectFeeds()
        {
            Feed1?.Connect();
            Feed2?.Connect();
        }

        public void DisconnectFeeds()
        {
            Feed1?.Disconnect();
            Feed2?.Disconnect();
        }

        /// <summary>Board lists follow the display behaviour, TV and streaming lists the TV behaviour.</summary>
        public LiveBoardDtoFactory CreateLiveBoardDtoFactory()
        {
            return IsDisplayBoardMode ? new LiveBoardDtoFactory(Settings.DisplayBehaviour) : new LiveBoardDtoFactory(Settings.TvBehaviour);
        }
        #endregion

        #region Database
        public void OpenDataBase(string file)
        {
            // Closing first saves and disposes any open database and resets CurrentCompetition to
            // null.
            CloseDatabase();
            DataBase = new DataBase(SyncInvoke, file);
            DataBase.Load();
            DatabaseIsOpen = true;
            // The series' current competition is used, else its first competition, else null.
            CurrentCompetition = DataBase.Serie?.CurrentCompetition ?? DataBase.Serie?.Competitions.FirstOrDefault();
            // Remove then Insert moves the file to the top of the recent list without duplicates,
            // e.g. [b, a] opening a gives [a, b].
            Settings.LastDatabases.Remove(file);
            Settings.LastDatabases.Insert(0, file);
            Settings.Save();
            // The schedule is refreshed only after CurrentCompetition is set.
            ScheduleProvider.SetSchedulerItems(true);
            OnPropertyChanged(nameof(DataBase));
        }

        public void CloseDatabase()
        {
            // Calling this with no database open does nothing.
            if (DataBase == null) return;
            // Changes are saved before Dispose, and setting CurrentCompetition to null afterwards
            // raises the change event with the closed competition as its old value.
            DataBase.SaveChanges(true, true);
            DataBase.Dispose();
            DataBase = null;
            DatabaseIsOpen = false;
            CurrentCompetition = null;
            OnPropertyChanged(nameof(DataBase));
        }
        #endregion

        /// <summary>
        /// Loads the display texts of the chosen display language (Settings/DisplayLanguage_xx.xml;
        /// defaults when there is none yet). The texts in use until then are saved first, so edits
        /// made in the settings' display language tab are kept.
        /// </summary>
        public void LoadDisplayLanguage()
        {
            // The UI culture follows UiLanguage; the display texts below are loaded separately
            // from the DisplayLanguage setting.
            LocalizeDictionary.Instance.Culture = LanguageHelper.ToCultureInfo(Settings.UiLanguage);
            DisplayLanguage.Instance.Save();
            DisplayLanguage.Instance = XmlSettings.Load<DisplayLanguage>(Path.Combine(SettingsPath, "DisplayLanguage_" + Settings.DisplayLanguage + ".xml"));
        }

        #region Network
        public async Task StartUpToLocal(string ip)
        {
            // The client name is copied again before each start, so a rename in the settings
            // applies at the next connect.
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
            // A cancelled or blank input starts no connection.
            if (string.IsNullOrWhiteSpace(dlg.InputText)) return;
            BrokerClient.Owner.ClientName = Settings.Clientname;
            await BrokerClient.StartUpToRemote(dlg.InputText, Settings.BrokerServer);
        }

        public Task RequestSerie() => BrokerClient.RequestSerie();

        public Task SendDataAsync(EntityBase eb, NetworkChangeHandleType handle = NetworkChangeHandleType.Instance, EntityBase lapParent = null)
        {
            return GlobalListener.Instance.NotifyNetworkAsync("this", eb, null, lapParent, handle);
        }

        public Task SendDataAsync(List<EntityBase> ebc)
        {
            return GlobalListener.Instance.NotifyNetworkAsync("this", ebc);
        }
        #endregion

        /// <summary>
        /// False when no licence was read.
        /// </summary>
        public bool IsModuleLicensed(NorririoModule module) => License != null && License.IsModuleLicensed(module);

        public bool IsAnyModuleLicensed(List<NorririoModule> modules) => License != null && License.IsAnyModuleLicensed(modules);

        public void Notify(NotificationLevel level, string message)
        {
            // Error maps to the Error log level and every other level to Info. The message box
            // blocks until the user closes it.
            GlobalListener.Instance.NotifyGlobalLog(this, message, level == NotificationLevel.Error ? GlobalLogLevel.Error : GlobalLogLevel.Info);
            MessageBox.Show(message, ProductName);
        }

        public void Notify(NotificationLevel level, UserControl message)
        {
            // Shown modeless, owned by the main window and sized to its content.
            new Window { Content = message, Owner = MainWindow, SizeToContent = SizeToContent.WidthAndHeight, Title = ProductName }.Show();
        }

        public void UnloadApplication()
        {
            // Settings and texts are saved before anything is stopped, so a hang while stopping
            // loses no settings.
            Settings.Save();
            PreparedInsertsSettings.Save();
            DisplayLanguage.Instance.Save();
            Timer?.Stop();
            DisconnectFeeds();
            GfxRemote?.Server.Stop();
            // The broker is stopped only when it should be connected, and the wait is at most 5
            // seconds, so shutdown cannot hang on it.
            if (BrokerClient != null && BrokerClient.ShouldBeConnected)
                BrokerClient.Stop().Wait(5000);
            // Closed last; closing saves the database changes.
            CloseDatabase();
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, e.g. "CurrentCompetition" when
        /// called from that setter.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
