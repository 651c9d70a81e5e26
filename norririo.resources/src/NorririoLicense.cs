/*
 * Loads a license file through AsymmetricLicense and copies its content into properties that raise
 * PropertyChanged. It then answers whether given modules are licensed. The check methods read only
 * LicenseState and Modules, so their answers mean something only after LoadFromFile has run. Every
 * module check goes through CheckAnyModulesLicensed, which grants access when at least one
 * requested module appears in the license.
 */
using System.Collections.Generic;
using norririo.torrazo;
using System;
using System.Linq;
using System.Windows;
using norririo.resources.Annotations;
using System.Xml.Serialization;
using norririo.torrazo.AsymmetricLicense;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MoreLinq;

namespace norririo.resources
{
  [Serializable]
  public class NorririoLicense : INotifyPropertyChanged
  {
    private AsymmetricLicense _asymmetricLicense;

    public NorririoLicense()
    {
    }

    /// <summary>
    /// Keeps the event's backing field out of serialization, so subscribed handlers are not written
    /// out with the license data.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    private string _filecode;
    public string Filecode
    {
      get => _filecode;
      set
      {
        // Assigning the current value again raises no PropertyChanged; each notifying setter below
        // repeats this guard.
        if (value == _filecode)
        {
          return;
        }

        _filecode = value;
        OnPropertyChanged();
      }
    }


    string _organisation;
    public string Organisation
    {
      get => _organisation;
      set
      {
        if (value == _organisation)
        {
          return;
        }

        _organisation = value;
        OnPropertyChanged();
      }
    }

    private string _country;
    public string Country
    {
      get => _country;
      set
      {
        if (value == _country)
        {
          return;
        }

        _country = value;
        OnPropertyChanged();
      }
    }

    private string _email;
    public string Email
    {
      get => _email;
      set
      {
        if (value == _email)
        {
          return;
        }

        _email = value;
        OnPropertyChanged();
      }
    }

    private string _maincontact;
    public string Maincontact
    {
      get => _maincontact;
      set
      {
        if (value == _maincontact)
        {
          return;
        }

        _maincontact = value;
        OnPropertyChanged();
      }
    }

    private DateTime _validDate;
    public DateTime ValidDate
    {
      get => _validDate;

      set
      {
        if (value.Equals(_validDate))
        {
          return;
        }

        _validDate = value;
        OnPropertyChanged();
      }
    }

    private string _governingBody;
    public string GoverningBody
    {
      get => _governingBody;

      set
      {
        if (value == _governingBody)
        {
          return;
        }

        _governingBody = value;
        OnPropertyChanged();
      }
    }

    /// <summary>
    /// Modules and LicenseState are plain auto-properties, so changing them, in LoadFromFile or
    /// elsewhere, raises no PropertyChanged, and no change of ModulesString is ever announced.
    /// </summary>
    public List<NorririoModule> Modules { get; set; }
    public LicenseState LicenseState { get; set; }

    public string ModulesString
    {
      get
      {
        // Joins the modules with commas via MoreLinq's ToDelimitedString; a null or empty list
        // gives the fixed text "Keine Module".
        if (Modules != null && Modules.Count > 0)
        {
          return Modules.ToDelimitedString(",");
        }
        return "Keine Module";
      }
    }

    [NotifyPropertyChangedInvocator]
    protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public static NorririoLicense FromFile(string licensePath)
    {
      NorririoLicense licenseContent = new NorririoLicense();
      licenseContent.LoadFromFile(licensePath);

      return licenseContent;
    }

    /// <summary>
    /// If AsymmetricLicense.FromFile returns null, every property keeps its previous value, so a
    /// fresh instance stays at its defaults. Content is cast to LicenseContent for each field, so
    /// content of another type ends the load with an InvalidCastException after Filecode has
    /// already been set.
    /// </summary>
    public void LoadFromFile(string licensePath)
    {
      _asymmetricLicense = AsymmetricLicense.FromFile(licensePath);

      if (_asymmetricLicense != null)
      {
        Filecode = _asymmetricLicense.Filecode;
        GoverningBody = ((LicenseContent)_asymmetricLicense.Content).GoverningBody;
        Maincontact = ((LicenseContent)_asymmetricLicense.Content).Maincontact;
        Country = ((LicenseContent)_asymmetricLicense.Content).Country;
        Organisation = ((LicenseContent)_asymmetricLicense.Content).Organisation;
        ValidDate = ((LicenseContent)_asymmetricLicense.Content).ValidDate;
        Email = ((LicenseContent)_asymmetricLicense.Content).Email;
        Modules = ((LicenseContent)_asymmetricLicense.Content).Modules;
        LicenseState = _asymmetricLicense.LicenseState;
      }
    }

    public bool IsAnyModuleLicensed(List<NorririoModule> modules)
    {
      return CheckAnyModulesLicensed(modules) == LicenseState.Valid;
    }

    //This should only be checked after loading
    public LicenseState CheckAnyModulesLicensed(List<NorririoModule> modules)
    {
      // Any state other than Valid is passed straight back, so the caller learns why access is
      // denied; only a valid license goes on to compare modules.
      if(LicenseState!=LicenseState.Valid)
        return LicenseState;

      if (Modules == null || Modules.Count == 0)
        return LicenseState.NotAuthorized;

      // Returns on the first requested module found in the license. For example, if the license
      // lists only Demo, asking for Demo gives Valid, while an empty request list skips the loop
      // and gives NotAuthorized.
      foreach (NorririoModule mod in modules)
        if (Modules.Contains(mod))
          return LicenseState.Valid;

      return LicenseState.NotAuthorized;
    }
    public LicenseState CheckAnyModulesLicensed(params NorririoModule[] modules)
    {
      return CheckAnyModulesLicensed(modules.ToList());
    }



    public bool IsDemo()
    {
      return IsModuleLicensed(NorririoModule.Demo);
    }

    /// <summary>
    /// Despite the name, this passes when any one of the given modules is licensed, not all of
    /// them; IsAnyModuleLicensed does the same for a List.
    /// </summary>
    public bool IsModuleLicensed([CanBeNull] params NorririoModule[] modules)
    {
      return CheckAnyModulesLicensed(modules) == LicenseState.Valid;
    }
  }
}
