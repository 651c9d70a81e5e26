/*
 * Hides the live distance display when the result decides on a vertical jump event, and shows it
 * for every other event type. The current result decides whenever its entry, round and event are
 * all present. Otherwise the next result decides, and missing inputs leave the display visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class CurrentResultLiveDistanceVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0) return Visibility.Visible;

            Result curentResult = values[0] as Result;
            // Null-conditional access lets a current result without entry, round or event fall
            // through to the next result instead of failing.
            if(curentResult != null && curentResult.Entry?.Round?.Event != null)
            {
                return (curentResult.Entry.Round.Event.Type == EventType.VerticalJump) ? Visibility.Collapsed : Visibility.Visible;
            }

            if (values.Length > 1)
            {
                Result nextResult = values[1] as Result;
                if(nextResult != null)
                {
                    return (nextResult.Entry.Round.Event.Type == EventType.VerticalJump) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
            return Visibility.Visible;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
