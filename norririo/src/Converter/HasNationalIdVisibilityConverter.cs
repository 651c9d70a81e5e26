/*
 * Decides whether a competitor has an identifier worth showing. It returns Visible as soon as one
 * of several id checks passes and Collapsed otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    public class HasNationalIdVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An exception thrown while reading the competitor, such as one from a null
            // Competition, is swallowed and yields Collapsed, as does input that is not a
            // competitor.
            try
            {
                if (values[0] is competition.Competitor c)
                {
                    // Country-specific ids count only for competitions of the matching country. A
                    // German competition without a GuidCode still falls through to the later
                    // checks.
                    if (c.Competition.Country == "GER")
                    {
                        if (c.GuidCode.HasValue)
                        {
                            return Visibility.Visible;
                        }
                    }
                    if(c.Competition.Country == "NED" && !string.IsNullOrWhiteSpace(c.NEDExternalId)) {
                        return Visibility.Visible;
                    }
                    // A World Athletics id counts for any country.
                    if(!string.IsNullOrWhiteSpace(c.WorldAthleticsId)) {
                        return Visibility.Visible;
                    }
                    if(c.DradetraGuid.HasValue) {
                        // A Dradetra GUID counts only when the competitor's tenant is present and
                        // TenantHelper.IsNativeTenant accepts it.
                        if (c.Tenant.HasValue && TenantHelper.IsNativeTenant(c.Tenant)) {
                            return Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception) { }
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
