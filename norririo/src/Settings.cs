/*
 * Holds the application's user preferences as one object derived from XmlSettings, with change
 * notification so bound views update when a value is set. Most properties are backing-field pairs
 * whose setters call OnPropertyChanged. Four setters first skip unchanged values, and two also
 * copy their value into static printing settings so printing code sees the change at once. The
 * constructor and Init both assign the startup defaults and take the UI, printing and definition
 * languages from the current UI culture. Read-only properties turn the stored language enums into
 * CultureInfo objects or culture names through LanguageHelper, and two methods pick registration
 * server bases from DigiRegServer.
 */
using norririo.resources;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Web;
using System.Windows;
using System.Xml.Serialization;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo
{
	public class Settings : XmlSettings, INotifyPropertyChanged
	{
		/// <summary>
		/// Auto-property without change notification, like the other plain { get; set; } members
		/// here, so bindings to it are not refreshed when it changes.
		/// </summary>
		public bool WezInfoShown2025 { get; set; }

		/// <summary>
		/// Returns the live backend base only when DigiRegServer is Public; every other enum value
		/// falls through to the test backend.
		/// </summary>
		public string GetDigiregBackend()
		{
			if (DigiRegServer == DigiRegServer.Public)
			{
				return "https://service.registration.example";
			}

			return "https://test-service.registration.example";
		}

		/// <summary>
		/// Uses the same test as GetDigiregBackend, so the backend and frontend both point at the
		/// live side or both at the test side for any one DigiRegServer value.
		/// </summary>
		public string GetDigiregFrontend()
		{
			if (DigiRegServer == DigiRegServer.Public)
			{
				return "https://www.entries.example";
			}

			return "https://test.entries.example";
		}

		private DigiRegServer _digiRegServer;
		public DigiRegServer DigiRegServer
		{
			get { return _digiRegServer; }
			set
			{
				// Returns early when the value is unchanged, so a no-op assignment raises no
				// PropertyChanged; setters without this guard notify on every assignment, even of
				// the same value.
				if (value == _digiRegServer) return;
				_digiRegServer = value;
				OnPropertyChanged();
			}
		}

		private bool _setAllowDuplicateEntriesInCompetition;
		public bool SetAllowDuplicateEntriesInCompetition
		{
			get { return _setAllowDuplicateEntriesInCompetition; }
			set
			{
				if (value == _setAllowDuplicateEntriesInCompetition) return;
				_setAllowDuplicateEntriesInCompetition = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// Browsable(false) hides the property from property-grid style editors while it stays
		/// public and settable for storage.
		/// </summary>
		[Browsable(false)]
		public int LastSignedLegal { get; set; }

		private bool _showHeatOrderSelector;
		public bool ShowHeatOrderSelector
		{
			get { return _showHeatOrderSelector; }
			set
			{
				if (value == _showHeatOrderSelector) return;
				_showHeatOrderSelector = value;
				OnPropertyChanged();
			}
		}

		private int _maximumRbc;
		public int MaximumRbc
		{
			get { return _maximumRbc; }
			set { _maximumRbc = value;
				OnPropertyChanged();
				// Also pushes the value into the static GenericPrint.RBCMaximum so printing reads
				// it directly; since the constructor assigns 10000, creating any Settings instance
				// overwrites that static.
				resources.Printing.GenericPrint.RBCMaximum = value;
			}
		}

		private string _brokerServer;
		public string BrokerServer
		{
			get { return _brokerServer; }
			set	{
				if (value == _brokerServer) return;
				_brokerServer = value;
				OnPropertyChanged();
			}
		}

		private LapServer _lapServer;
		public LapServer LapServer
		{
			get { return _lapServer; }
			set
			{
				_lapServer = value;
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public ObservableList<string> LastDatabases { get; set; }

		private bool _useLegacyPrinterSpooler;
		public bool UseLegacyPrinterSpooler
		{
			get => _useLegacyPrinterSpooler;
			set
			{
				_useLegacyPrinterSpooler = value;
				OnPropertyChanged();
				// Mirrors the flag into the static NorririoDocumentViewer setting; the constructor
				// assigns false, so each new Settings instance resets it.
				resources.Printing.NorririoDocumentViewer.UseLegacyPrintSpooler = value;
			}
		}

		/// <summary>
		/// Computed on each read from Culture. No notification is raised under this name, only
		/// under Culture, so a binding to this property is not told to refresh.
		/// </summary>
		public CultureInfo UiCultureInfo => LanguageHelper.ToCultureInfo(Culture);

		private UiLanguage _culture;
		public UiLanguage Culture
		{
			get { return _culture; }
			set { _culture = value;
				OnPropertyChanged();
			}
		}

		public CultureInfo PrintingCultureInfo => LanguageHelper.ToCultureInfo(PrintingCulture);

		private PrintingLanguage _printingCulture;
		public PrintingLanguage PrintingCulture
		{
			get { return _printingCulture;
			}
			set { _printingCulture = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Depends on both DefinitionCulture and the UI Culture, yet neither setter announces this
		/// derived name.
		/// </summary>
		public string DefinitionCultureName => LanguageHelper.ToCultureName(DefinitionCulture, Culture);

		private DefinitionFederation _definition_culture;
		public DefinitionFederation DefinitionCulture
		{
			get { return _definition_culture;
			}
			set { _definition_culture = value;
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public double WindowHeight { get; set; }

		[Browsable(false)]
		public double WindowWidth { get; set; }

		[Browsable(false)]
		public WindowState WindowState { get; set; }

		/// <summary>
		/// Plain auto-properties with no notification; the constructor and Init give them default
		/// base addresses.
		/// </summary>
		public string BradaTro_Base_Url { get; set; }
		public string NorteNo_Base_Url { get; set; }
		public string NorteNo_Volta_Base_Url { get; set; }

		// Alabus federation servers and the update configuration: the code names no address, so
		// they start empty (App hands them to AlabusServerHelper and AutoUpdater).
		private string _alabus_Base_Url = "";
		/// <summary>
		/// Neither the constructor nor Init assigns these three, so Init leaves any values already
		/// set in place.
		/// </summary>
		public string Alabus_Base_Url
		{
			get { return _alabus_Base_Url; }
			set { _alabus_Base_Url = value; OnPropertyChanged(); }
		}

		private string _alabus_Test_Base_Url = "";
		public string Alabus_Test_Base_Url
		{
			get { return _alabus_Test_Base_Url; }
			set { _alabus_Test_Base_Url = value; OnPropertyChanged(); }
		}

		private string _update_Config_Url = "";
		public string Update_Config_Url
		{
			get { return _update_Config_Url; }
			set { _update_Config_Url = value; OnPropertyChanged(); }
		}

		public bool DisableNetworkSave { get; set; }

		private string _bradaTroUsername;
		public string BradaTro_Username
		{
			get { return _bradaTroUsername; }
			set { _bradaTroUsername = value;
				OnPropertyChanged();
			}
		}

		private resources.Enums.BradaTroServer _bradaTroServerSelection;
		public resources.Enums.BradaTroServer BradaTroServerSelection
		{
			get { return _bradaTroServerSelection; }
			set
			{
				_bradaTroServerSelection = value;
				OnPropertyChanged();
			}
		}

		private string _clientname;
		public string Clientname
		{
			get { return _clientname;
			}
			set { _clientname = value;
				OnPropertyChanged();
			}
		}

		private string _servername;
		public string Servername
		{
			get { return _servername;
			}
			set { _servername = value;
				OnPropertyChanged();
			}
		}

		private bool _canHotSwap;
		public bool CanHotSwap
		{
			get { return _canHotSwap;
			}
			set { _canHotSwap = value;
				OnPropertyChanged();
			}
		}

		private bool _autoBackupDb;
		public bool AutoBackupDb
		{
			get { return _autoBackupDb;
			}
			set { _autoBackupDb = value;
				OnPropertyChanged();
			}
		}

		public int GenerateRelaysInTeamEvents { get; set; }

		private bool _disableNetworkVersionCheck;
		public bool DisableNetworkVersionCheck
		{
			get { return _disableNetworkVersionCheck;
			}
			set { _disableNetworkVersionCheck = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Sets some defaults
		/// </summary>
		public Settings()
		{
			// LastDatabases starts as an empty list, so code reading it never has to handle null
			// after construction.
			LastDatabases = new ObservableList<string>();
			// All three language settings are derived from CultureInfo.CurrentUICulture, so a
			// first start follows the operating system's UI language.
			Culture = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
			DefinitionCulture = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);
			PrintingCulture = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
			ShowLog = false;
			Schedule_ShowAwards = true;
			Schedule_ShowLead = true;
			WindowHeight = 768;
			WindowWidth = 1024;
			WindowState = WindowState.Normal;
			Printing_Markplaces = 3;
			EnableAvalon = false;
			BradaTro_Base_Url = "http://upload.bradatro2.de/";
			NorteNo_Base_Url = "https://norteno.de/";
			NorteNo_Volta_Base_Url = "https://norteno.nl/";
			BradaTro_Username = "";
			Clientname = "";
			Servername = "";
			CanHotSwap = false;
			GenerateRelaysInTeamEvents = 2;
			BradaTroServerSelection = resources.Enums.BradaTroServer.Live;
			LapServer = LapServer.LapLive;
			LastSignedLegal = 0;
			UseLegacyPrinterSpooler = false;
			DisableNetworkVersionCheck = false;
			ShowHeatOrderSelector = false;
			MaximumRbc = 10000;
			DigiRegServer = DigiRegServer.Public;
			SetAllowDuplicateEntriesInCompetition = false;
			BrokerServer = "broker1.registration.example";
			// A new random Guid on every construction; a stored identity has to be assigned
			// afterwards to be kept.
			ClientGuid = Guid.NewGuid();
			DisableNetworkSave = false;
			WezInfoShown2025 = false;
		}

		/// <summary>
		/// Fills in most defaults for first start
		/// </summary>
		public override void Init()
		{
			// Repeats the constructor's defaults. LastDatabases gets a new empty list instance, so
			// code still holding the old list keeps an object Settings no longer refers to, and
			// ClientGuid is regenerated, giving the client a new identity.
			LastDatabases = new ObservableList<string>();
			Culture = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
			DefinitionCulture = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);
			PrintingCulture = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
			ShowLog = false;
			Schedule_ShowAwards = true;
			Schedule_ShowLead = true;
			WindowHeight = 768;
			WindowWidth = 1024;
			WindowState = WindowState.Normal;
			Printing_Markplaces = 3;
			EnableAvalon = false;
			BradaTro_Base_Url = "http://upload.bradatro2.de/";
			BradaTro_Username = "";
			Clientname = "";
			Servername = "";
			CanHotSwap = false;
			GenerateRelaysInTeamEvents = 2;
			BradaTroServerSelection = resources.Enums.BradaTroServer.Live;
			LapServer = LapServer.LapLive;
			LastSignedLegal = 0;
			UseLegacyPrinterSpooler = false;
			DisableNetworkVersionCheck = false;
			ShowHeatOrderSelector = false;
			MaximumRbc = 10000;
			NorteNo_Base_Url = "https://norteno.de/";
			NorteNo_Volta_Base_Url = "https://norteno.nl/";
			BrokerServer = "broker1.registration.example";
			ClientGuid = Guid.NewGuid();
			DisableNetworkSave = false;
			WezInfoShown2025 = false;
		}

		/// <summary>
		/// The new modifier hides the PropertyChanged event of XmlSettings. OnPropertyChanged
		/// raises only this one, so handlers attached through a Settings-typed reference get these
		/// notifications and handlers attached through the base type do not.
		/// </summary>
		public new event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The null-conditional call does nothing while no handler is attached, as during the
			// constructor's many setter calls.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private Guid _clientGuid;
		public Guid ClientGuid
		{
			get { return _clientGuid; }
			set
			{
				_clientGuid = value;
				OnPropertyChanged();
			}
		}

		#region Properties

		private bool enableAvalon;
		public bool EnableAvalon
		{
			get { return enableAvalon; }
			set
			{
				enableAvalon = value;
				// Passes the name as a literal instead of relying on CallerMemberName, so the
				// string must change together with the property name or bound views stop updating.
				OnPropertyChanged("EnableAvalon");
			}
		}

		private int _printing_markplaces;

		/// <summary>
		/// Gets or sets the minimum number of marking place on printouts
		/// </summary>
		public int Printing_Markplaces
		{
			get { return _printing_markplaces; }
			set
			{
				_printing_markplaces = value;
				OnPropertyChanged("Printing_Markplaces");
			}
		}

		private bool _schedule_showlead;

		/// <summary>
		/// shall be calculation table of "lead" in schedule
		/// </summary>
		public bool Schedule_ShowLead
		{
			get { return _schedule_showlead; }
			set
			{
				_schedule_showlead = value;
				OnPropertyChanged("Schedule_ShowLead");
			}
		}

		private bool _schedule_showawards;

		/// <summary>
		/// Gets or sets the value indicating, whether to show awards on the schedule
		/// </summary>
		public bool Schedule_ShowAwards
		{
			get { return _schedule_showawards; }
			set
			{
				_schedule_showawards = value;
				OnPropertyChanged("Schedule_ShowAwards");
			}
		}

		private bool _showlog;

		/// <summary>
		/// Gets or sets a value indicating, whether application log shal be shown
		/// </summary>
		[Browsable(false)]
		public bool ShowLog
		{
			get { return _showlog; }
			set
			{
				_showlog = value;
				OnPropertyChanged("ShowLog");
			}
		}

		private bool _showhelp;

		[Browsable(false)]
		public bool ShowHelp
		{
			get { return _showhelp; }
			set
			{
				_showhelp = value;
				OnPropertyChanged("ShowHelp");
			}
		}

		private bool _firstnameFirst;

		/// <summary>
		/// Get or set a value indicationg, whether the firstname sheall be diaplsyed before lastname in various screens
		/// </summary>
		public bool FirstnameFirst
		{
			get { return _firstnameFirst; }
			set
			{
				_firstnameFirst = value;
				OnPropertyChanged("FirstnameFirst");
			}
		}

		private bool _showCompetitorPrefix;

		public bool ShowCompetitorPrefix
		{
			get { return _showCompetitorPrefix; }
			set
			{
				_showCompetitorPrefix = value;
				OnPropertyChanged("ShowCompetitorPrefix");
			}
		}

		private bool _showCompetitorInfix;

		public bool ShowCompetitorInfix
		{
			get { return _showCompetitorInfix; }
			set
			{
				_showCompetitorInfix = value;
				OnPropertyChanged("ShowCompetitorInfix");
			}
		}

		private string _lan3Token;

		public string LAN3Token
		{
			get { return _lan3Token; }
			set
			{
				_lan3Token = value;
				OnPropertyChanged("LAN3Token");
			}
		}

		private string _lan3User;

		public string LAN3User
		{
			get { return _lan3User; }
			set
			{
				_lan3User = value; OnPropertyChanged("LAN3User");
			}
		}

		private bool _showCompetitorPostfix;

		public bool ShowCompetitorPostfix
		{
			get { return _showCompetitorPostfix; }
			set
			{
				_showCompetitorPostfix = value;
				OnPropertyChanged("ShowCompetitorPostfix");
			}
		}

		#endregion Properties
	}
}
