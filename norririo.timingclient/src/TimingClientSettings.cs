/*
 * Holds the timing client's options as properties whose setters raise PropertyChanged through
 * OnPropertyChanged, so a property grid and any other subscriber see each edit as it happens. The
 * constructor fills defaults and takes the UI, printing and federation languages from the current
 * UI culture. The Init override resets a smaller set to fixed values and repairs the stored window
 * size and state. Some setters return early when the value is unchanged, while the other notifying
 * setters raise the event on every assignment, which matters to subscribers that do work on each
 * notification. The window geometry and the device list are plain auto-properties that never
 * notify.
 */
using System.Net;
using System.Windows;
using norririo.asynccomm.Annotations;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using norririo.resources;
using norririo.resources.DeviceInterfaces;


namespace norririo.timingclient
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object's properties as expandable
    /// child entries when it appears as a nested value.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TimingClientSettings : XmlSettings , INotifyPropertyChanged
    {
        /// <summary>
        /// Plain auto-property, so replacing the list raises no PropertyChanged and subscribers are
        /// not told; the constructor and Init each assign a fresh empty list.
        /// </summary>
        public ExternalHardwareList Devices { get; set; }


        private Guid _clientGuid;
        /// <summary>
        /// Notifies even when the same Guid is assigned again, and neither the constructor nor Init
        /// sets it.
        /// </summary>
        public Guid ClientGuid { get { return _clientGuid; } set { _clientGuid = value; OnPropertyChanged(); } }

        private string _clientname;
        /// <summary>
        /// Notifies on every assignment; the settings window copies each change to the broker
        /// client's owner name, and both the constructor and Init reset it to an empty string.
        /// </summary>
        public string Clientname { get { return _clientname; } set { _clientname = value; OnPropertyChanged(); } }
        
        private string _culture;
        private string _definition_culture;
        private bool _disableNetworkSave;
        private bool _ShowTimingDebugButtons;
        private bool _ShowExtendedView;



        private String _DisplayLanguage;




        private UiLanguage _UiLanguage;
        private PrintingLanguage _printingLanguage;



        private norririo.resources.DefinitionFederation _DefinitionFederation;

        public bool DisableNetworkSave
        {
            get => _disableNetworkSave;
            set
            {
                // Early return skips notification when the value is unchanged, so reassigning the
                // same flag triggers no subscriber work such as a database save.
                if(value == _disableNetworkSave) return;
                _disableNetworkSave = value; 
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Neither the constructor nor Init assigns this or ShowExtendedView, so both start false
        /// on a new instance.
        /// </summary>
        public bool ShowTimingDebugButtons
        {
            get => _ShowTimingDebugButtons;
            set
            {
                _ShowTimingDebugButtons = value;
                OnPropertyChanged();
            }
        }


        public bool ShowExtendedView
        {
            get => _ShowExtendedView;
            set
            {
                _ShowExtendedView = value;
                OnPropertyChanged();
            }
        }

        
        /// <summary>
        /// The settings window reloads the display language whenever this raises PropertyChanged;
        /// because the setter does not compare values, assigning the same code again still causes a
        /// reload.
        /// </summary>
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

        /// <summary>
        /// Init does not reset this, so after Init it keeps the culture-derived value from the
        /// constructor or whatever was assigned later.
        /// </summary>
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



        private bool _DisplayTimingFollow;
        public bool DisplayTimingFollow
        {
            get { return _DisplayTimingFollow; }
            set
            {
                _DisplayTimingFollow = value;
                OnPropertyChanged();
            }
        }

        private bool _DisplayTimingAutoSwitchTimeToResults;
        public bool DisplayTimingAutoSwitchTimeToResults
        {
            get { return _DisplayTimingAutoSwitchTimeToResults; }
            set
            {
                _DisplayTimingAutoSwitchTimeToResults = value;
                OnPropertyChanged();
            }
        }


        private bool _DisplaySecondaryTime;
        public bool DisplaySecondaryTime
        {
            get { return _DisplaySecondaryTime; }
            set
            {
                _DisplaySecondaryTime = value;
                OnPropertyChanged();
            }
        }

        private bool _DisplayLapsToGo;
        public bool DisplayLapsToGo
        {
            get { return _DisplayLapsToGo; }
            set
            {
                _DisplayLapsToGo = value;
                OnPropertyChanged();
            }
        }

       
        private string _brokerServer;
        public string BrokerServer
        {
            get => _brokerServer;
            set
            {
                // Compared with ordinal string equality, so a value that differs only in case
                // still counts as a change and notifies.
                if (value == _brokerServer) return;
                _brokerServer = value;
                OnPropertyChanged();
            }
        }

        private bool _allowAutomaticNetworkDegrade;
        public bool AllowAutomaticNetworkDegrade
        {
            get { return _allowAutomaticNetworkDegrade; }
            set
            {
                // The settings window forwards every change of this flag to the broker client's
                // AllowAutomaticDegrade.
                _allowAutomaticNetworkDegrade = value;
                OnPropertyChanged();
            }
        }

        private bool _disableScreenshot;

        public bool DisableScreenshot
        {
            get { return _disableScreenshot; }
            set
            {
                _disableScreenshot = value;
                OnPropertyChanged();
            }
        }



        private bool _UseFotofinishComments;
        public bool UseFotofinishComments
        {
            get => _UseFotofinishComments;
            set
            {
                _UseFotofinishComments = value;
                OnPropertyChanged();
            }
        }

        private bool _UseLiveFotofinishComments;
        public bool UseLiveFotofinishComments
        {
            get => _UseLiveFotofinishComments;
            set
            {
                _UseLiveFotofinishComments = value;
                OnPropertyChanged();
            }
        }



        private bool _disableNetworkVersionCheck;

        public bool DisableNetworkVersionCheck
        {
            get => _disableNetworkVersionCheck;
            set
            {
                _disableNetworkVersionCheck = value;
                OnPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Assignments go through the setters and raise PropertyChanged, but no handler can be
        /// attached yet, so the null-conditional invoke does nothing. Window height, width and
        /// state are not set here and start at 0, 0 and Normal; ValidateWindowDimensions is not
        /// called, so they are repaired only when Init or another caller runs it.
        /// </summary>
        public TimingClientSettings()
        {
            AllowAutomaticNetworkDegrade = true;
            DisableScreenshot = false;
            // All three defaults are mapped by LanguageHelper from the same current UI culture, so
            // they follow the running thread's UI language instead of a fixed value.
            UiLanguage = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
            PrintingLanguage = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
            DefinitionFederation = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);
            DisplayLanguage = "de";
            Clientname = "";
            Devices = new  ExternalHardwareList();
            UseFotofinishComments = false;
            UseLiveFotofinishComments = false;
            DisableNetworkVersionCheck = false;            
            DisplayTimingFollow = true;
            DisplaySecondaryTime = true;
            DisplayLapsToGo = true;
            // Stored as text, not as an IPAddress, and the setter does no parsing, so any string
            // is accepted; the default is the limited broadcast address in dotted form.
            LiveTimingSenderRemoteAddress = IPAddress.Broadcast.ToString();
            LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast = true;
            DisableNetworkSave = false;
            BrokerServer = "broker1.timing-service.example";
            // The setter only skips unchanged values and applies no range check, so zero or
            // negative intervals are stored as given.
            SyncDisplayTimeOfDayIntervalInSeconds = 60;
            SyncDisplayTimeOfDayOnLayoutChange = true;
        }

        /// <summary>
        /// Unlike the constructor, this sets UiLanguage and DefinitionFederation to fixed members
        /// instead of culture-derived ones. PrintingLanguage, the live timing sender options,
        /// DisplaySecondaryTime, DisplayLapsToGo, DisableNetworkSave and both display-time sync
        /// options keep their current values. Each assignment raises PropertyChanged, so a
        /// subscriber attached at that moment, such as the settings window, reacts to every reset.
        /// </summary>
        public override void Init()
        {
            
            AllowAutomaticNetworkDegrade = true;
            DisableScreenshot = false;
            UiLanguage = UiLanguage.German;
            DefinitionFederation = DefinitionFederation.International;
            DisplayLanguage = "de";
            Clientname = "";
            Devices = new ExternalHardwareList();
            UseFotofinishComments = false;
            UseLiveFotofinishComments = false;
            DisableNetworkVersionCheck = false;
            // Changes the window properties directly, and those raise no notification.
            ValidateWindowDimensions();
            DisplayTimingFollow = true;
            BrokerServer = "broker1.timing-service.example";
        }

        /// <summary>
        /// Any height or width below 100 is replaced by a fixed default: a stored height of 0
        /// becomes 650 and a width of 99.5 becomes 1024, while exactly 100 stays. A minimized state
        /// becomes Normal, and Maximized is kept.
        /// </summary>
        public void ValidateWindowDimensions()
        {
            if (WindowHeight < 100d)  WindowHeight = 650d;
            if (WindowWidth < 100d) WindowWidth = 1024d;
            if (WindowState == WindowState.Minimized) WindowState = WindowState.Normal;
        }
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling property's name, so the settings window's
            // string checks depend on the property names exactly as written, and renaming a
            // property changes the name it sends.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Browsable(false) hides these from the property grid, and as plain auto-properties they
        /// never raise PropertyChanged.
        /// </summary>
        [Browsable(false)]
        public double WindowHeight { get; set; }
        [Browsable(false)]
        public double WindowWidth { get; set; }
        [Browsable(false)]
        public WindowState WindowState { get; set; }

        private string _LiveTimingSenderRemoteAddress;
        public String LiveTimingSenderRemoteAddress
        {
            get => _LiveTimingSenderRemoteAddress;
            set
            {
                _LiveTimingSenderRemoteAddress = value;
                OnPropertyChanged();
            }
        }

        private bool _LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast;
        public bool LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast
        {
            get => _LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast;
            set
            {
                _LiveTimingSenderUseAllSubnetsDirectBroadcastInsteadOfGlobalBroadcast = value;
                OnPropertyChanged();
            }
        }

        private bool _automaticModeEnabled;
        public bool AutomaticModeEnabled
        {
            // Not set by the constructor or Init, so it starts false; the early return skips
            // notification when the value is unchanged.
            get { return _automaticModeEnabled; } set { if (value == _automaticModeEnabled) return; _automaticModeEnabled = value; OnPropertyChanged(); }
        }



        private int _SyncDisplayTimeOfDayIntervalInSeconds;
        public int SyncDisplayTimeOfDayIntervalInSeconds
        {
            get => _SyncDisplayTimeOfDayIntervalInSeconds;
            set
            {
                // Skipping unchanged values keeps repeated assignment of the same interval from
                // reaching subscribers.
                if(value == _SyncDisplayTimeOfDayIntervalInSeconds)
                    return;
                _SyncDisplayTimeOfDayIntervalInSeconds = value;
                OnPropertyChanged();
            }
        }

        
        private bool _SyncDisplayTimeOfDayOnLayoutChange;
        public bool SyncDisplayTimeOfDayOnLayoutChange
        {
            get => _SyncDisplayTimeOfDayOnLayoutChange;
            set
            {
                if (value == _SyncDisplayTimeOfDayOnLayoutChange) return;
                _SyncDisplayTimeOfDayOnLayoutChange = value;
                OnPropertyChanged();
            }
        }
    }
}
