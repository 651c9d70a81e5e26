/*
 * Holds the options for printing entry receipts on a POS printer: which printer to use, whether
 * printing is on, optional header and footer logos with two text lines each, which entry details
 * go on a receipt, and the remark text for late starts. The parameterless constructor fills in
 * every default. Each property wraps one private field, and each setter raises PropertyChanged so
 * that bound views refresh. Instances are serializable and hang off
 * RegistrationManagerSettings.Printer, where a new one is created whenever those settings are
 * built or reset.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using norririo.asynccomm.Annotations;
using static norririo.competition.ExternalDevices.Printer.ESCPOSPrinter;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace RegistrationManager
{
  /// <summary>
  /// Serializable covers all of the fields below, but not the PropertyChanged event, which is
  /// marked NonSerialized further down so that subscribers are never written out with the settings.
  /// </summary>
  [Serializable]
    public class PrinterSettings : INotifyPropertyChanged
    {
    #region private fields
    private string _PrinterName;
    private bool _Enabled;
    private bool _PrintHeaderLogo;
    /// <summary>
    /// Unlike the other fields this one has no underscore prefix, so it must be renamed together
    /// with the HeaderLogo property that returns it.
    /// </summary>
    private Graphic headerLogo;
    private string _HeaderLine1;
    private string _HeaderLine2;
    private bool _PrintFooterLogo;
    private Graphic _FooterLogo;
    private string _FooterLine1;
    private string _FooterLine2;
    private bool _printBib;
    private bool _printClub;
    private bool _printEntryValue;
    private bool _printEmptyEntryValue;
    private bool _printRelayMembers;
    private bool _PrintRelayMembersDetailed;
    private string _LateStartRemark;
    #endregion privtate fields

    #region ctor
    /// <summary>
    /// default
    /// </summary>
    public PrinterSettings()
    {
      // Defaults are assigned through the properties, so each one calls OnPropertyChanged, but no
      // handler can be attached during construction and so no event is delivered.
      Enabled = true;
      PrinterName = "EPSON TM-T88V Receipt";
      PrintHeaderLogo = false;
      // This sets the field directly rather than the property, so no change notification is raised
      // here, unlike every other default in this constructor.
      headerLogo = new Graphic(48, 49);
      HeaderLine1 = "";
      HeaderLine2 = "";

      PrintFooterLogo = false;
      FooterLogo = new Graphic();
      FooterLine1 = "";
      FooterLine2 = "";


      // By default a receipt shows the bib, the entry value and the relay members, and hides the
      // club, empty entry values and relay member details.
      PrintBib = true;
      PrintClub = false;
      PrintEntryValue = true;
      PrintEmptyEntryValue = false;
      PrintRelayMembers = true;
      PrintRelayMembersDetailed = false;
      // This default remark is fixed German text and does not follow the UI or printing language.
      LateStartRemark = "Verspätete Abgabe";
    }
    #endregion ctor
    #region public properties

    /// <summary>
    /// Only the name is stored here and it is not checked against installed printers, so a wrong
    /// name only shows up when printing is attempted.
    /// </summary>
    public string PrinterName
    {
      get
      {
        return _PrinterName;
      }
      set
      {
        _PrinterName = value;
        // Setters raise the event even when the new value equals the old one, and the literal name
        // must match the property name exactly, or bindings will not refresh.
        OnPropertyChanged("PrinterName");
      }
    }

    /// <summary>
    /// flag whether REI should use POS-Printer or not.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return _Enabled;
      }
      set
      {
        _Enabled = value;
        OnPropertyChanged("Enabled");
      }
    }

    public bool PrintHeaderLogo
    {
      get
      {
        return _PrintHeaderLogo;
      }

      set
      {
        _PrintHeaderLogo = value;
        OnPropertyChanged("PrintHeaderLogo");
      }
    }

    /// <summary>
    /// The setter only swaps the reference, so changing the Graphic object in place raises no
    /// PropertyChanged event on these settings.
    /// </summary>
    public Graphic HeaderLogo
    {
      get
      {
        return headerLogo;
      }

      set
      {
        headerLogo = value;
        OnPropertyChanged("HeaderLogo");
      }
    }

    /// <summary>
    /// First line of header
    /// </summary>
    public string HeaderLine1
    {
      get
      {
        return _HeaderLine1;
      }

      set
      {
        _HeaderLine1 = value;
        OnPropertyChanged("HeaderLine1");
      }
    }

    /// <summary>
    /// Second line of header
    /// </summary>
    public string HeaderLine2
    {
      get
      {
        return _HeaderLine2;
      }

      set
      {
        _HeaderLine2 = value;
        OnPropertyChanged("HeaderLine2");
      }
    }

    public bool PrintFooterLogo
    {
      get
      {
        return _PrintFooterLogo;
      }

      set
      {
        _PrintFooterLogo = value;
        OnPropertyChanged("PrintFooterLogo");
      }
    }

    /// <summary>
    /// The default footer Graphic comes from the parameterless constructor, while the header uses
    /// the two-argument one.
    /// </summary>
    public Graphic FooterLogo
    {
      get
      {
        return _FooterLogo;
      }

      set
      {
        _FooterLogo = value;
        OnPropertyChanged("FooterLogo");
      }
    }

    /// <summary>
    /// First line of footer
    /// </summary>
    public string FooterLine1
    {
      get
      {
        return _FooterLine1;
      }

      set
      {
        _FooterLine1 = value;
        OnPropertyChanged("FooterLine1");
      }
    }

    /// <summary>
    /// Second line of footer
    /// </summary>
    public string FooterLine2
    {
      get
      {
        return _FooterLine2;
      }

      set
      {
        _FooterLine2 = value;
        OnPropertyChanged("FooterLine2");
      }
    }


    /// <summary>
    /// Allows to ignore bib when printing an entry receipt
    /// </summary>
    public bool PrintBib
    {
      get
      {
        return _printBib;
      }
      set
      {
        _printBib = value;
        OnPropertyChanged("PrintBib");
      }
    }
    /// <summary>
    /// Allows to ignore entry club when printing an entry receipt
    /// </summary>
    public bool PrintClub
    {
      get
      {
        return _printClub;
      }
      set
      {
        _printClub = value;
        OnPropertyChanged("PrintClub");
      }
    }

    /// <summary>
    /// Allows to ignore EntryValue when printing an entry receipt
    /// </summary>
    public bool PrintEntryValue
    {
      get
      {
        return _printEntryValue;
      }
      set
      {
        _printEntryValue = value;
        OnPropertyChanged("PrintEntryValue");
      }
    }

    /// <summary>
    /// Allows to ignore empty EntryValue when printing an entry receipt
    /// </summary>
    public bool PrintEmptyEntryValue
    {
      get
      {
        return _printEmptyEntryValue;
      }
      set
      {
        _printEmptyEntryValue = value;
        OnPropertyChanged("PrintEmptyEntryValue");
      }
    }

    /// <summary>
    /// Allows to ignore RelayMembers when printing an entry receipt
    /// </summary>
    public bool PrintRelayMembers
    {
      get
      {
        return _printRelayMembers;
      }
      set
      {
        _printRelayMembers = value;
        OnPropertyChanged("PrintRelayMembers");
      }
    }

    /// <summary>
    /// Allows to print additional RelayMember information when printing an entry receipt
    /// </summary>
    public bool PrintRelayMembersDetailed
    {
      get
      {
        return _PrintRelayMembersDetailed;
      }
      set
      {
        _PrintRelayMembersDetailed = value;
        OnPropertyChanged("PrintRelayMembersDetailed");
      }
    }

    /// <summary>
    /// This is plain text with no formatting applied here, and an empty string is stored as it is.
    /// </summary>
    public string LateStartRemark
    {
      get
      {
        return _LateStartRemark;
      }

      set
      {
        _LateStartRemark = value;
        OnPropertyChanged("LateStartRemark");
      }
    }
    #endregion public properties
    #region INotifyChangedProperty
    /// <summary>
    /// Default INotifyPropertyChanged-Handler
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Default Invocator for INotifyPropertyChanged
    /// </summary>
    /// <param name="propertyName"></param>
    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // The handler is copied to a local first, so a subscriber removed between the null check and
      // the call cannot cause a NullReferenceException.
      var handler = PropertyChanged;
      if (handler != null)
      {
        // Callers pass explicit names, so the CallerMemberName default is only used when the
        // argument is left out.
        handler(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion INotifyChangedProperty
  }
}
