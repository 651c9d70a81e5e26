/*
 * Holds the technical client's options as an XmlSettings object, and most properties raise
 * PropertyChanged so bound controls and listeners can react. The constructor fills in defaults,
 * with UI, printing and federation values taken from the current UI culture. Init only fixes the
 * window geometry. StayOnAthlete and StayAllTries depend on each other: turning StayAllTries on
 * also turns StayOnAthlete on, and turning StayOnAthlete off also turns StayAllTries off.
 * UseLegacyPrinterSpooler also copies its value into a static on NorririoDocumentViewer.
 */
using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using norririo.resources;
using System.Windows;
using System.Globalization;
using norririo.resources.Printing;
using norririo.resources.DeviceInterfaces;
using norririo.asynccomm.Annotations;

namespace norririo.technicalclient
{
    public class TechnicalClientSettings : XmlSettings, INotifyPropertyChanged
    {
        private Guid _clientGuid;
        private string _clientname;
        private string _DisplayLanguage;
        private UiLanguage _UiLanguage;
        private PrintingLanguage _printingLanguage;
        private DefinitionFederation _DefinitionFederation;

        private bool _useLegacyPrinterSpooler;
        private bool _stayOnAthlete;
        private bool _stayAllTries;
        private bool _allowAutomaticNetworkDegrade;
        private bool _disableNetworkVersionCheck;
        private bool _disableNetworkSave;
        private string _brokerServer;

        public string Clientname

        {
            get => _clientname;
            set
            {
                _clientname = value;
                OnPropertyChanged();
            }
        }

        public Guid ClientGuid
        {
            get => _clientGuid;
            set
            {
                _clientGuid = value;
                OnPropertyChanged();
            }
        }


        public string DisplayLanguage
        {
            get => _DisplayLanguage;
            set
            {
                _DisplayLanguage = value;
                OnPropertyChanged();
            }
        }

        public UiLanguage UiLanguage
        {
            get => _UiLanguage;
            set
            {
                _UiLanguage = value;
                OnPropertyChanged();
            }
        }

        public PrintingLanguage PrintingLanguage
        {
            get => _printingLanguage;
            set
            {
                _printingLanguage = value;
                OnPropertyChanged();
            }
        }

        public DefinitionFederation DefinitionFederation
        {
            get => _DefinitionFederation;
            set
            {
                _DefinitionFederation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Devices and the auto-properties below raise no PropertyChanged, so listeners never hear
        /// about changes to them.
        /// </summary>
        public ExternalHardwareList Devices { get; set; }

        public bool StageAfterDrop { get; set; }

        public bool AutoStartConcentrationTime { get; set; }
        public bool FocusConcentrationTimeOnStage { get; set; }

        public bool DisableScreenshot { get; set; }

        public bool UseLegacyPrinterSpooler
        {
            get => _useLegacyPrinterSpooler;
            set
            {
                _useLegacyPrinterSpooler = value;
                OnPropertyChanged();
                // The value is also pushed into the static flag, so the document viewer uses the
                // chosen spooler without holding a reference to this object.
                NorririoDocumentViewer.UseLegacyPrintSpooler = value;
            }
        }

        public bool StayOnAthlete
        {
            get => _stayOnAthlete;
            set
            {
                // The equality guard stops a repeated notification when the value has not changed.
                if (value == _stayOnAthlete)
                    return;
                _stayOnAthlete = value;
                // If StayAllTries was true, turning this off clears StayAllTries first, so its
                // notification fires before this property's own.
                if (value == false)
                    StayAllTries = false;
                OnPropertyChanged();
            }
        }

        public bool StayAllTries
        {
            get => _stayAllTries;
            set
            {
                if (value == _stayAllTries)
                    return;
                _stayAllTries = value;

                // Turning this on forces StayOnAthlete on, and StayOnAthlete's notification fires
                // before this one.
                if (value)
                    StayOnAthlete = true;

                OnPropertyChanged();
            }
        }

        public bool DisableNetworkVersionCheck
        {
            get => _disableNetworkVersionCheck;
            set
            {
                _disableNetworkVersionCheck = value;
                _disableNetworkVersionCheck = value;
                OnPropertyChanged();
            }
        }

        public bool DisableNetworkSave
        {
            get => _disableNetworkSave;
            set
            {
                // The equality guard means setting the same value raises no notification.
                if (value == _disableNetworkSave)
                    return;
                _disableNetworkSave = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setters run here and call OnPropertyChanged, but no handler can be attached to
        /// PropertyChanged while the constructor runs.
        /// </summary>
        public TechnicalClientSettings()
        {

            AllowAutomaticNetworkDegrade = true;
            DisableScreenshot = false;
            

            AutoStartConcentrationTime = false;
            FocusConcentrationTimeOnStage = true;


            // These three values come from the culture in effect when the object is built.
            UiLanguage = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
            PrintingLanguage = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
            DefinitionFederation = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);

            // DisplayLanguage is fixed to "de" no matter what the culture is, unlike the three
            // values above.
            DisplayLanguage = "de";

            Clientname = "";
            // The field is already false, so the guard returns and StayAllTries keeps its default
            // of false.
            StayOnAthlete = false;

            Devices = new ExternalHardwareList();

            DisableNetworkVersionCheck = false;
            BrokerServer = "broker1.mqtt-service.example";

            DisableNetworkSave = false;

            StageAfterDrop = true;
        }

        public override void Init()
        {
            // Init does nothing beyond bringing the stored window geometry back into a usable
            // range.
            ValidateWindowDimensions();
        }

        public string BrokerServer
        {
            get => _brokerServer;
            set
            {
                if (value == _brokerServer)
                    return;
                _brokerServer = value;
                OnPropertyChanged();
            }
        }

        public bool AllowAutomaticNetworkDegrade
        {
            get => _allowAutomaticNetworkDegrade;
            set
            {
                _allowAutomaticNetworkDegrade = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Browsable(false) hides these window-geometry values from components that honour
        /// BrowsableAttribute.
        /// </summary>
        [Browsable(false)]
        public double WindowHeight { get; set; }
        [Browsable(false)]
        public double WindowWidth { get; set; }
        [Browsable(false)]
        public WindowState WindowState { get; set; }

        public void ValidateWindowDimensions()
        {
            // Any size under 100 is replaced: a height of 40 becomes 650 and a width of 99 becomes
            // 1024, while a width of exactly 100 stays. A minimized state becomes Normal so the
            // window does not come back minimized, and Maximized is kept.
            if (WindowHeight < 100)
                WindowHeight = 650;
            if (WindowWidth < 100)
                WindowWidth = 1024;
            if (WindowState == WindowState.Minimized)
                WindowState = WindowState.Normal;
        }

#region Property Changed

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
#endregion
    }
}
