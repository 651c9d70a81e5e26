/*
 * Returns the region list of one nation for a multi-binding. values[0] supplies the IOC code when
 * it is a string, otherwise values[1] does, and values[3] is cast to the ObservableList<Nation>
 * that is searched. The result is that nation's Regions, or null when no code is given or no
 * nation matches.
 */
using System;
using System.Linq;
using System.Windows.Data;
using norririo.jsondata;
using norririo.resources;

namespace norririo.competition.Converter
{
    public class CountryRegionsConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var availableNations = (ObservableList<Nation>)values[3];

            string iocCode = "";

            if (values[0] != null && values[0] is string)
            {
                iocCode = values[0] as string;
            }
            else if (values[1] != null && values[1] is string)
            {
                iocCode = values[1] as string;
            }

            if (!String.IsNullOrEmpty(iocCode))
            {
                // Case is ignored under the current culture, so "ger" matches "GER"; if several
                // nations share a code, the first in the list wins.
                var nation = availableNations.FirstOrDefault(n => String.Equals(n.IOCCode, iocCode, StringComparison.CurrentCultureIgnoreCase));

                if (nation != null)
                {
                    return nation.Regions;
                }
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
