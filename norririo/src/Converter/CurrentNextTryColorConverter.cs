/*
 * Chooses the marker brush for one attempt cell by comparing the converter parameter with the
 * current value in values[0] and the next value in values[1]. It ranks matches like the entry
 * markers: both, then current only, then next only, else transparent. Two kinds of key are
 * handled: Height objects and plain ints. Height is tested first, so a pair that mixes a Height
 * with an int goes down the Height branch.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.Helper;

namespace norririo.Converter
{
    public class CurrentNextTryColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The Height casts need both values and the parameter to be of the same type once either
            // one is, otherwise they throw; a missing int value simply matches no entry.
            if (values[0] is Height || values[1] is Height)
            {
                Height curentResult = (Height)values[0];
                Height nextResult = (Height)values[1];

                Height currentEntry = (Height)parameter;

                if (currentEntry == curentResult && currentEntry == nextResult)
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
            else if (values[0] is int || values[1] is int)
            {
                // Example: with values {3, null} and parameter 3, only the current side matches,
                // so the cell gets Current_Marker.
                int? curentResult = values[0] as int?;
                int? nextResult = values[1] as int?;

                // The parameter must be a boxed int here, since unboxing any other type throws.
                int currentEntry = (int)parameter;

                if (currentEntry == curentResult && currentEntry == nextResult)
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

            // When neither value is a Height or an int, for example while both are unset, the cell
            // gets no marker.
            return Brushes.Transparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
