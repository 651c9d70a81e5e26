using System;
using System.ComponentModel;
using System.Deployment.Application;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using norririo.competition;
using norririo.resources;
using norririo.resources.Controls;
using norririo.torrazo;
using norririo.updater;
using Statistica.Datamodel;
using Statistica.Printing;
using WPFLocalizeExtension.Engine;

namespace Statistica
{
    /// <summary>
    /// Statistica (performance lists): settings, licence, the open .sdf database with the current
    /// performance list, printing and the update check. The main window is created behind the
    /// splash screen and builds its panels when InitializationFinished is raised.
    /// </summary>
    public partial class App : Application, IPrintHost, INotifyPropertyChanged
    {
        private Performancelist _currentPerformancelist;

        /// <summary>The splash screen shown while starting and printing (wdMain reads it statically).</summary>
        public static wdSplash _splash;

        public event PropertyChangedEventHandler PropertyChanged;
        public event InitializationFinishedDelegate InitializationFinished;

        public string DataPath { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Statistica");
        public string SettingsPath => Path.Combine(DataPath, "Settings");
        public string LicensePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "License", "norririo.lic");
        public string DocumentPath => Path.Combine(DataPath, "Documents");
        public string ImagePath => Path.Combine(DataPath, "Images");

        public Settings Settings { get; set; }
        public DataBase DataBase { get; private set; }
        public bool DatabaseIsOpen { get; private set; }
        public wdMain wdMain { get; private set; }
        public AutoUpdater AutoUpdater { get; private set; }

        public Printings Printings { get; set; }
        public string VersionString { get; set; }
        public string ProductName { get; set; } = "Statistica";
        public bool IsLicensed { get; set; }
        public string LicenseName { get; set; }
        public NorririoLicense License { get; set; }

        public Performancelist CurrentPerformancelist
        {
            get => _currentPerformancelist;
            set
            {
                _currentPerformancelist = value;
                OnPropertyChanged();
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherUnhandledException += (s, args) =>
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Unhandled exception: " + args.Exception, GlobalLogLevel.Error);
                args.Handled = true;
            };
            ShowSplashScreen();
            _splash.SetInfo("Loading settings");
            Directory.CreateDirectory(SettingsPath);
            Directory.CreateDirectory(DocumentPath);
            Directory.CreateDirectory(ImagePath);
            Settings = XmlSettings.Load<Settings>(Path.Combine(SettingsPath, "Statistica.xml"));
            if (!string.IsNullOrEmpty(Settings.Culture))
                LocalizeDictionary.Instance.Culture = new System.Globalization.CultureInfo(Settings.Culture);

            _splash.SetInfo("Loading definitions");
            // The definition tables and the athlete register that the lists, converters and views read.
            StaticJsonStore.LoadDefinitions(SettingsPath, Settings.DefinitionCulture);
            StaticJsonStore.LoadAtlVer(SettingsPath);

            // The licence is read as it is; nothing here passes a check the file does not pass.
            License = NorririoLicense.FromFile(LicensePath);
            IsLicensed = License.IsModuleLicensed(NorririoModule.Athletics);
            LicenseName = IsLicensed ? License.Organisation : "";

            VersionString = GetRunningVersion();
            AutoUpdater = new AutoUpdater(Path.Combine(DataPath, "Updates"), VersionString);
            AutoUpdater.ConfigURL = Settings.Update_Config_Url;
            Printings = new Printings(new DispatcherISynchronizeInvoke(Dispatcher), DocumentPath, ImagePath);

            wdMain = new wdMain(_splash);
            MainWindow = wdMain;
            InitializationFinished?.Invoke();
            wdMain.Show();
            _splash.LoadComplete();
            CheckForUpdateAsync();
        }

        /// <summary>Shows the update notice in the main window when a newer version is offered.</summary>
        private async void CheckForUpdateAsync()
        {
            if (await AutoUpdater.CheckForUpdateAsync())
                wdMain.ucNotifier.Notify(NotificationLevel.Update, new UI.Notifications.ucUpdateNotification());
        }

        /// <summary>Shows a new splash screen and keeps it in _splash. It runs on its own STA thread, so it
        /// repaints while the start or a print blocks this one and its LoadComplete ends only that thread.</summary>
        public void ShowSplashScreen()
        {
            _splash = wdSplash.ShowOnOwnThread();
        }

        /// <summary>The published version when installed by ClickOnce, else the assembly version.</summary>
        public string GetRunningVersion()
        {
            if (ApplicationDeployment.IsNetworkDeployed)
                return ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            return Assembly.GetExecutingAssembly().GetName().Version?.ToString();
        }

        public void OpenDataBase(string file)
        {
            CloseDatabase();
            DataBase = new DataBase(file);
            DataBase.Load();
            DatabaseIsOpen = true;
            CurrentPerformancelist = DataBase.Context.dbsPerformancelists.Local.FirstOrDefault();
            Settings.LastDatabases.Remove(file);
            Settings.LastDatabases.Insert(0, file);
            Settings.Save();
            OnPropertyChanged(nameof(DataBase));
        }

        public void CloseDatabase()
        {
            if (DataBase == null) return;
            DataBase.SaveChanges(true);
            DataBase.Dispose();
            DataBase = null;
            DatabaseIsOpen = false;
            CurrentPerformancelist = null;
            OnPropertyChanged(nameof(DataBase));
        }

        public void Notify(NotificationLevel level, string message)
        {
            GlobalListener.Instance.NotifyGlobalLog(this, message, level == NotificationLevel.Error ? GlobalLogLevel.Error : GlobalLogLevel.Info);
            MessageBox.Show(message, ProductName);
        }

        public void UnloadApplication()
        {
            Settings.Save();
            CloseDatabase();
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
