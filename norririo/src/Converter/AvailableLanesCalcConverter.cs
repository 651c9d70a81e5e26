/*
 * Formats the number of start positions of an Event as a parenthesised label with a localized
 * suffix, doubling the lane count in double set mode. Any other first value yields an empty
 * string, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class AvailableLanesCalcConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType,
           object parameter, CultureInfo culture)
        {
            if(values[0] is Event)
            {
                string result = "(";
                Event evt = (Event)values[0];
                // Double mode counts two positions per lane, so 8 available lanes show as "(16 "
                // followed by the localized word.
                if (evt.SetMode == SetMode.Double)
                {
                    result += (evt.AvailableLanes * 2).ToString();
                }
                else
                {
                    result += evt.AvailableLanes.ToString();
                }

                result += " " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:startpositions") + ")";
                return result;
            }
            return "";
          }

        public object[] ConvertBack(object value, Type[] targetTypes,
                   object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
