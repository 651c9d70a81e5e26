/*
 * Looks up the districts of a region by its code. The code is taken from the first value if that
 * is a string, otherwise from the second. It is matched case-insensitively against the regions of
 * all nations in the third value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    public class RegionDistrictsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var nations = (ObservableList<jsondata.Nation>)values[2];
            string iocCode = "";
            ///Convert the code from CompetitionEntry
            if (values[0] != null && values[0] is string)
            {
                // The first value's code takes priority over the second value's code.
                iocCode = (values[0] as string);
            }
            ///Convert the code from Training Environment
            else if (values[1] != null && values[1] is string)
            {
                iocCode = (values[1] as string);
            }
            if(!string.IsNullOrEmpty(iocCode))
            {
                // Regions of all nations are searched in list order, and the first code match is
                // used, so "zh" and "ZH" find the same region.
                var region = nations.SelectMany(r => r.Regions).FirstOrDefault(n => string.Equals(n.Code, iocCode, StringComparison.CurrentCultureIgnoreCase));

                if (region != null)
                    return region.Districts;
            }

            // An empty code, or a code with no matching region, gives null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
