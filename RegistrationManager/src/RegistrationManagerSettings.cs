/*
 * Application-wide settings loaded and saved through the XmlSettings base class: language and
 * federation choices, window size and state, client identity, network and printing switches, the
 * recent database list, and nested PrinterSettings and BehaviourSettings objects. The constructor
 * and the Init override both set defaults, though not the same set, and Init also clamps the
 * window values through ValidateWindowDimensions. Most properties wrap a field and raise
 * PropertyChanged on every set. The window and recent-database properties are auto-properties that
 * raise no event. RegistrationLog reads WriteRegistrationLog, Clientname and ClientGuid from here.
 */
using norririo.asynccomm.Annotations;
using norririo.resources;

namespace RegistrationManager
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using static norririo.competition.ExternalDevices.Printer.ESCPOSPrinter;
    using norririo.Converter;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using System.Windows;

    public class RegistrationManagerSettings : XmlSettings, INotifyPropertyChanged
    {
        #region private fields
        private bool _disableScreenshot;
        private string _brokerServer;
        private bool _disableNetworkVersionCheck;
        private bool _UsePosPrinter;
        private bool _UseCamEntry;
        private bool _WriteRegistrationLog;
        private bool _AllowQualificationEdit;
        private string _clientname;
        private Guid _clientGuid;
        private UiLanguage _UiLanguage;
        private PrintingLanguage _printingLanguage;
        private DefinitionFederation _DefinitionFederation;
        private bool enableAvalon;
        private PrinterSettings _Printer;
        private bool _PrintReceiptCopyForCanceledStarts;
        private BehaviourSettings _behaviour;
        #endregion private fields

        #region OVERRIDES
        /// <summary>
        /// Init resets to defaults, replacing the nested Printer and Behaviour objects and clearing
        /// LastDatabases, so any earlier values in them are lost.
        /// </summary>
        public override void Init()
        {


      this.LastDatabases = new ObservableList<string>();
      // The languages and federation are derived from the current UI culture each time defaults
      // are applied, not kept from earlier values.
      this.UiLanguage = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
      this.PrintingLanguage = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
      this.DefinitionFederation = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);

      // This runs before any saved window values are applied, so with the doubles still at zero it
      // sets the 650 by 1024 defaults.
      this.ValidateWindowDimensions();

      this.EnableAvalon = false;

      this.Clientname = "";
      // Logging is off after Init, so RegistrationLog.Write writes nothing until this is turned
      // on.
      this.WriteRegistrationLog = false;

      this.Printer = new PrinterSettings();
      this.Behaviour = new BehaviourSettings();
      this.DisableNetworkVersionCheck = false;

      this.BrokerServer = "broker1.example";

      this.DisableScreenshot = false;


    }
        #endregion OVERRIDES

        #region Public properties

        public bool DisableNetworkVersionCheck
    {
      get
      {
        return _disableNetworkVersionCheck;
      }

      set
      {
        _disableNetworkVersionCheck = value;
        OnPropertyChanged(nameof(DisableNetworkVersionCheck));
      }
    }

    public bool DisableScreenshot
    {
      get
      {
        return _disableScreenshot;
      }

      set
      {
        _disableScreenshot = value;
        OnPropertyChanged(nameof(DisableScreenshot));
      }
    }

    public string BrokerServer
    {
      get
      {
        return _brokerServer;
      }

      set
      {
        // Assigning the same value raises no event here, unlike the other setters in this class.
        if (value == _brokerServer)
        {
          return;
        }

        _brokerServer = value;
        OnPropertyChanged("BrokerServer");
      }
    }
    #region methods
    /// <summary>
    /// Ensures that all values for windowing are correct
    /// </summary>
    public void ValidateWindowDimensions()
    {
      // Values under 100 count as unusable, so a saved height of 40 becomes 650 and a width of 0
      // becomes 1024, while 100 and above are kept.
      if (this.WindowHeight < 100) { this.WindowHeight = 650; }
      if (this.WindowWidth < 100) { this.WindowWidth = 1024; }
      // A minimized state is turned back to Normal, so the window never reopens minimized.
      if (this.WindowState == WindowState.Minimized) { this.WindowState = WindowState.Normal; }
    }

    /// <summary>
    /// Unlike Init, the constructor enables UsePosPrinter but does not set EnableAvalon, Clientname
    /// or WriteRegistrationLog, so those keep their field defaults unless loaded.
    /// </summary>
    public RegistrationManagerSettings()
    {
      this.LastDatabases = new ObservableList<string>();
      this.Printer = new PrinterSettings();
      this.Behaviour = new BehaviourSettings();
      this.DisableNetworkVersionCheck = false;

      this.UiLanguage = LanguageHelper.ToUiLanguage(CultureInfo.CurrentUICulture);
      this.PrintingLanguage = LanguageHelper.ToPrintingLanguage(CultureInfo.CurrentUICulture);
      this.DefinitionFederation = LanguageHelper.ToDefinitionFederation(CultureInfo.CurrentUICulture);

      this.UsePosPrinter = true;

      this.BrokerServer = "broker1.example";

      this.DisableScreenshot = false;
    }

        #endregion methods

        public bool UsePosPrinter
    {
      get
      {
        return _UsePosPrinter;
      }

      set
      {
        _UsePosPrinter = value;
        OnPropertyChanged("UsePosPrinter");
      }
    }

    public bool UseCamEntry
    {
      get
      {
        return _UseCamEntry;
      }

      set
      {
        _UseCamEntry = value;
        OnPropertyChanged(nameof(UseCamEntry));
      }
    }

        /// <summary>
        /// RegistrationLog checks this on every write, so a change applies to the very next log
        /// line.
        /// </summary>
        public bool WriteRegistrationLog
        {
            get
            {
                return _WriteRegistrationLog;
            }

            set
            {
                _WriteRegistrationLog = value;
                OnPropertyChanged(nameof(WriteRegistrationLog));
            }
        }

    public bool AllowQualificationEdit
    {
      get
      {
        return _AllowQualificationEdit;
      }

      set
      {
        _AllowQualificationEdit = value;
        OnPropertyChanged(nameof(AllowQualificationEdit));
      }
    }

        /// <summary>
        /// Browsable(false) hides this from property grids, and the same applies to the window
        /// properties below.
        /// </summary>
        [Browsable(false)]
        public ObservableList<string> LastDatabases { get; set; }

       

       
      

        public string Clientname
    {
      get
      {
        return _clientname;
      }

      set
      {
        _clientname = value;
        OnPropertyChanged(nameof(Clientname));
      }
    }
    /// <summary>
    /// This is written into the startup and shutdown lines of the registration log.
    /// </summary>
    public Guid ClientGuid
    {
      get
      {
        return _clientGuid;
      }

      set
      {
        _clientGuid = value;
        OnPropertyChanged(nameof(ClientGuid));
      }
    }

    public UiLanguage UiLanguage
    {
      get
      {
        return _UiLanguage;
      }

      set
      {
        _UiLanguage = value;
        OnPropertyChanged(nameof(UiLanguage));
      }
    }

    public PrintingLanguage PrintingLanguage
    {
      get
      {
        return _printingLanguage;
      }

      set
      {
        _printingLanguage = value;
        OnPropertyChanged("PrintingLanguage");
      }
    }

    public DefinitionFederation DefinitionFederation
    {
      get
      {
        return _DefinitionFederation;
      }

      set
      {
        _DefinitionFederation = value;
        OnPropertyChanged(nameof(DefinitionFederation));
      }
    }

    public bool EnableAvalon
    {
      get
      {
        return enableAvalon;
      }

      set
      {
        enableAvalon = value;
        OnPropertyChanged("EnableAvalon");
      }
    }
    /// <summary>
    /// These auto-properties raise no PropertyChanged event, so bound views are not told of
    /// changes.
    /// </summary>
    [Browsable(false)]
    public double WindowHeight { get; set; }
    [Browsable(false)]
    public double WindowWidth { get; set; }
    [Browsable(false)]
    public WindowState WindowState { get; set; }

    /// <summary>
    /// Only replacing the whole object raises "Printer" here, while edits inside it raise events on
    /// the PrinterSettings instance itself.
    /// </summary>
    public PrinterSettings Printer
    {
      get
      {
        return _Printer;
      }

      set
      {
        _Printer = value;
        OnPropertyChanged("Printer");
      }
    }

    public bool PrintReceiptCopyForCanceledStarts
    {
      get
      {
        return _PrintReceiptCopyForCanceledStarts;
      }

      set
      {
        _PrintReceiptCopyForCanceledStarts = value;
        OnPropertyChanged("PrintReceiptCopyForCanceledStarts");
      }
    }


    public BehaviourSettings Behaviour
    {
      get
      {
        return _behaviour;
      }

      set
      {
        _behaviour = value;
        OnPropertyChanged("Behaviour");
      }
    }

    #endregion Public properties

    #region INotifyChangedProperty
    /// <summary>
    /// Default INotifyPropertyChanged-Handler
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Default Invocator for INotifyPropertyChanged
    /// </summary>
    /// <param name="propertyName"></param>
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
    {
      // The local copy means that a subscriber removed after the null check cannot cause a
      // NullReferenceException.
      var handler = this.PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion INotifyChangedProperty
  }
}
