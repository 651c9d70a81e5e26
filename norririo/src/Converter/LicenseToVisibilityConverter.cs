/*
 * Returns Visible when any module given in the parameter is licensed. It asks the running
 * Application first, if that implements ILicenseModuleCheck, and then the bound value, if that is
 * a NorririoLicense. The parameter may be a single NorririoModule or an array of them, and one
 * licensed module is enough. A null parameter, a parameter of another type, or no licensed module
 * gives Collapsed.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.torrazo;
using norririo.resources;

namespace norririo.Converter
{
  public class LicenseToVisibilityConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      //application check
      var appCheck = Application.Current as ILicenseModuleCheck;
      // If the application does not license the module, the check falls through to the bound
      // license instead of returning Collapsed.
      if (appCheck != null && parameter != null)
      {
        var modules = parameter as NorririoModule[];
        if (modules != null)
        {
          foreach (var module in modules)
          {
            if (appCheck.IsModuleLicensed(module))
              return Visibility.Visible;
          }
        }
        else if (parameter is NorririoModule)
        {
          var module = (NorririoModule)parameter;
          if (appCheck.IsModuleLicensed(module))
            return Visibility.Visible;
        }
      }

      //license check as value
      var license = value as NorririoLicense;
      // The bound value is only used when it is a NorririoLicense; any other value is ignored.
      if (license != null && parameter != null)
      {
        var modules = parameter as NorririoModule[];
        if (modules != null)
        {
          foreach (var module in modules)
          {
            if (license.IsModuleLicensed(module))
              return Visibility.Visible;
          }
        }
        else if (parameter is NorririoModule)
        {
          var module = (NorririoModule)parameter;
          if (license.IsModuleLicensed(module))
            return Visibility.Visible;
        }
      }

      // This is also the result when neither source is available.
      return Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
