using System;
using System.Globalization;
using System.Windows.Data;
using norririo.torrazo;
using norririo.resources;

namespace norririo.Converter
{
    /// <summary>
    /// Returns true when the application-wide licence check or the bound NorririoLicense grants any
    /// module passed as ConverterParameter, which may be a single NorririoModule or a NorririoModule array.
    /// </summary>
    public class ModuleLicensedBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The application licence is tried first, so the bound value only matters when the
            // application grants none of the modules or does not implement ILicenseModuleCheck.
            ILicenseModuleCheck checker = System.Windows.Application.Current as ILicenseModuleCheck;

            if (checker != null && parameter != null)
            {
                NorririoModule[] modules = parameter as NorririoModule[];
                if (modules != null)
                {
                    foreach (NorririoModule tm in modules)
                    {
                        if (checker.IsModuleLicensed(tm))
                        {
                            return true;
                        }
                    }
                }
                else if (parameter is NorririoModule)
                {
                    NorririoModule tmodule = (NorririoModule)parameter;
                    if (checker.IsModuleLicensed(tmodule))
                    {
                        return true;
                    }
                }
            }

            // Fallback: the bound value is used only when it is a NorririoLicense, and the same module
            // rules apply to it.
            NorririoLicense license = value as NorririoLicense;
            if (license != null && parameter != null)
            {
                NorririoModule[] modules = parameter as NorririoModule[];
                if (modules != null)
                {
                    foreach (NorririoModule tm in modules)
                    {
                        if (license.IsModuleLicensed(tm))
                        {
                            return true;
                        }
                    }
                }
                else if (parameter is NorririoModule)
                {
                    NorririoModule tmodule = (NorririoModule)parameter;
                    if (license.IsModuleLicensed(tmodule))
                    {
                        return true;
                    }
                }
            }

            // A null parameter or a parameter of any other type always gives false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
