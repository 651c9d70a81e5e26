/*
 * Filters a bound event list down to the events that EventTypeHelper reports as endurance, and
 * returns a new List on each update. Returns null while any bound value is still unset; converting
 * back is not supported.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MoreLinq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class EnduranceEventsFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Any(v => v == DependencyProperty.UnsetValue)) return null;

            // values[0] must be an ObservableList<Event>. Any further bound values are only
            // checked for being set.
            return ((ObservableList<Event>)values[0]).Where(e => EventTypeHelper.isEndurance(e.Type)).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
