/*
 * Holds the application's user settings as an XmlSettings subclass and reports changes through
 * INotifyPropertyChanged. Most properties wrap a private field, and their setters raise
 * PropertyChanged with the property's name. A few are plain auto-properties: the window size and
 * state, the last-used database list, the base address and the relay count. Setting these raises
 * no notification. Init writes the defaults through the same setters, so anything already
 * listening hears each default as it is assigned.
 */
using System;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Xml.Serialization;
using norririo.resources;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Statistica {
    public class Settings : XmlSettings, INotifyPropertyChanged {

        private string _culture;
        private string _definition_culture;
        private BradaTroServer _bradaTroServerSelection;
        private int _printing_markplaces;
        private bool _schedule_showawards;
        private bool _schedule_showlead;
        private bool _showhelp;
        private bool _showlog;
        private bool enableAvalon;
        private string _bradaTroUsername;
        private string _clientname;
        private string _servername;
        private bool _canHotSwap;
        private bool _outputLogToFile;
        private bool _autoBackupDb;
        private Guid _clientGuid;
        private bool _disableMultiTeamPunching;
        private bool _useOnlineFeatures;
        private string _update_Config_Url = "";

        public BradaTroServer BradaTroServerSelection { get { return _bradaTroServerSelection; } set { _bradaTroServerSelection = value; OnPropertyChanged(); } }

        public bool DisableMultiTeamPunching { get { return _disableMultiTeamPunching; } set { _disableMultiTeamPunching = value; OnPropertyChanged(); } }

        public bool UseOnlineFeatures { get { return _useOnlineFeatures; } set { _useOnlineFeatures = value; OnPropertyChanged();} }

        /// <summary>
        /// Hidden from property grids by Browsable(false). Init swaps in a new empty list, which
        /// drops earlier entries, and the swap itself raises no notification.
        /// </summary>
        [Browsable(false)]
        public ObservableList<String> LastDatabases { get; set; }


        public string Culture { get { return _culture; } set { _culture = value; OnPropertyChanged(); } }

        public string DefinitionCulture { get { return _definition_culture; } set { _definition_culture = value; OnPropertyChanged(); } }

        /// <summary>
        /// Window geometry has no notifying setter. Init's defaults are 1024 by 768 in the Normal
        /// state.
        /// </summary>
        [Browsable(false)]
        public double WindowHeight {
            get; set;
        }

        [Browsable(false)]
        public double WindowWidth {
            get; set;
        }

        [Browsable(false)]
        public WindowState WindowState {
            get; set;
        }

        /// <summary>
        /// Unlike Update_Config_Url, this plain auto-property does not raise PropertyChanged when
        /// it is reassigned.
        /// </summary>
        public string BradaTro_Base_Url { get; set; }

        /// <summary>
        /// Where the update configuration is read from (App hands it to AutoUpdater): the code names
        /// no address, so it starts empty and no update is offered.
        /// </summary>
        public string Update_Config_Url { get { return _update_Config_Url; } set { _update_Config_Url = value; OnPropertyChanged(); } }

        public string BradaTro_Username { get { return _bradaTroUsername; } set { _bradaTroUsername = value; OnPropertyChanged(); } }

        public String Clientname { get { return _clientname; } set { _clientname = value; OnPropertyChanged(); } }

        public Guid ClientGuid { get { return _clientGuid; } set { _clientGuid = value; OnPropertyChanged(); } }

        public String Servername { get { return _servername; } set { _servername = value; OnPropertyChanged(); } }

        public bool CanHotSwap { get { return _canHotSwap; } set { _canHotSwap = value; OnPropertyChanged(); } }

        public bool AutoBackupDb { get { return _autoBackupDb; } set { _autoBackupDb = value;  OnPropertyChanged(); } }

        public bool OutputLogToFile { get { return _outputLogToFile; } set { _outputLogToFile = value; OnPropertyChanged(); } }

        /// <summary>
        /// A plain int with no range check and no notification; Init sets it to 2.
        /// </summary>
        public int GenerateRelaysInTeamEvents { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Values not set here keep their field values, such as BradaTroServerSelection,
        /// DisableMultiTeamPunching, AutoBackupDb and ShowHelp.
        /// </summary>
        public override void Init() {
            // Init reassigns nearly every property, so calling it again on a loaded instance
            // overwrites the user's values for all of them.
            LastDatabases = new ObservableList<string>();
            Culture = "de-DE";
            DefinitionCulture = "de-DE";
            ShowLog = false;
            Schedule_ShowAwards = true;
            Schedule_ShowLead = true;
            WindowHeight = 768;
            WindowWidth = 1024;
            WindowState = WindowState.Normal;
            Printing_Markplaces = 3;
            EnableAvalon = false;

            BradaTro_Base_Url = "http://upload.resultportal.example/";
            BradaTro_Username = "";
            Clientname = "";
            Servername = "";

            CanHotSwap = false;
            OutputLogToFile = false;

            GenerateRelaysInTeamEvents = 2;
            UseOnlineFeatures = false;
        }
        /// <summary>
        /// Copying the delegate into a local first means a handler removed between the null check
        /// and the call cannot cause a null dereference. CallerMemberName fills in the calling
        /// property's name when none is passed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool EnableAvalon {
            get { return enableAvalon; }
            set {
                enableAvalon = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter accepts any int, including zero or negative values. Init's default is 3.
        /// </summary>
        public int Printing_Markplaces {
            get { return _printing_markplaces; }
            set { _printing_markplaces = value; OnPropertyChanged(); }
        }
        public bool Schedule_ShowLead { get { return _schedule_showlead; } set { _schedule_showlead = value; OnPropertyChanged(); } }

        public bool Schedule_ShowAwards { get { return _schedule_showawards; } set { _schedule_showawards = value; OnPropertyChanged(); } }

        /// <summary>
        /// ShowLog and ShowHelp are hidden from property grids. Init resets ShowLog to false but
        /// leaves ShowHelp as it is.
        /// </summary>
        [Browsable(false)]
        public bool ShowLog { get { return _showlog; } set { _showlog = value; OnPropertyChanged(); } }

        [Browsable(false)]
        public bool ShowHelp { get { return _showhelp; } set { _showhelp = value; OnPropertyChanged(); } }
    }
}
