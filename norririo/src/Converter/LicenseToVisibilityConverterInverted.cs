/*
 * Returns the opposite of LicenseToVisibilityConverter for the same inputs. The result is
 * Collapsed as soon as any module in the parameter is licensed, either by the Application through
 * ILicenseModuleCheck or by a bound NorririoLicense; otherwise it is Visible. The parameter may be
 * a single NorririoModule or an array of them.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.torrazo;
using norririo.resources;

namespace norririo.Converter
{
  public class LicenseToVisibilityConverterInverted : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      //application check
      var appCheck = Application.Current as ILicenseModuleCheck;
      // An application that does not license the module leads on to the license check below rather
      // than returning Visible at once.
      if (appCheck != null && parameter != null)
      {
        var modules = parameter as NorririoModule[];
        if (modules != null)
        {
          foreach (var module in modules)
          {
            if (appCheck.IsModuleLicensed(module))
              return Visibility.Collapsed;
          }
        }
        else if (parameter is NorririoModule)
        {
          var module = (NorririoModule)parameter;
          if (appCheck.IsModuleLicensed(module))
            return Visibility.Collapsed;
        }
      }

      //license check as value
      var license = value as NorririoLicense;
      // The bound value only takes part when it is a NorririoLicense.
      if (license != null && parameter != null)
      {
        var modules = parameter as NorririoModule[];
        if (modules != null)
        {
          foreach (var module in modules)
          {
            if (license.IsModuleLicensed(module))
              return Visibility.Collapsed;
          }
        }
        else if (parameter is NorririoModule)
        {
          var module = (NorririoModule)parameter;
          if (license.IsModuleLicensed(module))
            return Visibility.Collapsed;
        }
      }

      // A null parameter, a parameter of another type, or no licensed module in either source
      // makes the element visible.
      return Visibility.Visible;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotSupportedException();
    }
  }
}
