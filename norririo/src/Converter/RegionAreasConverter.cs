/*
 * Looks up the areas of a region by its code. The code is taken from the first value if that is a
 * string, otherwise from the second. It is searched case-insensitively among the regions of every
 * nation in the third value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    public class RegionAreasConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var nations = ((ObservableList<jsondata.Nation>)values[2]);
            string iocCode = "";
            ///Convert the code from CompetitionEntry
            if (values[0] != null && values[0] is string)
            {
                // A string in the first value wins even when the second value also holds a code.
                iocCode = (values[0] as string);
            }
            ///Convert the code from Training Environment
            else if (values[1] != null && values[1] is string)
            {
                iocCode = (values[1] as string);
            }
            if (!string.IsNullOrEmpty(iocCode))
            {
                // The first region with a matching code across all nations is used, so a code that
                // appears in two nations resolves to the earlier nation.
                var region = nations.SelectMany(r => r.Regions).FirstOrDefault(n => string.Equals(n.Code, iocCode, StringComparison.CurrentCultureIgnoreCase));

                if (region != null)
                    return region.Areas;
            }
            // No code, or no matching region, yields null.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
