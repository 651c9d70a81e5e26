/*
 * Chooses the marker brush for a single entry row. It compares the entry passed as the converter
 * parameter with the current entry in values[0] and the next entry in values[1]. Being both
 * current and next wins over being only current, which wins over being only next. No match gives a
 * transparent brush, and a missing parameter shows red.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.Helper;

namespace norririo.Converter
{
    public class CurrentNextEntryColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SingleEntry curentResult = values[0] as SingleEntry;
            SingleEntry nextResult = values[1] as SingleEntry;

            SingleEntry currentEntry = parameter as SingleEntry;

            // A null or non-SingleEntry parameter is flagged red before any comparison.
            if (currentEntry == null)
            {
                return Brushes.Red;
            } else if(currentEntry == curentResult && currentEntry == nextResult)
            {
                return NorririoBrushes.Next_Current_Marker;
            }
            else if (currentEntry == curentResult)
            {
                return NorririoBrushes.Current_Marker;
            }
            else if (currentEntry == nextResult)
            {
                return NorririoBrushes.Next_Marker;
            }

            return Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
