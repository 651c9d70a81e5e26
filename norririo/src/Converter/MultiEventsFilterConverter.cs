/*
 * Narrows the event list in values[0] to multi events. If the third value is an Event, only multi
 * events whose MatchClasses count for it equals that event's class count are kept. An
 * AlternativeEvaluation keeps all multi events and any other third value gives null. With two or
 * fewer values, every multi event is returned as a list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class MultiEventsFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(v => v == System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }
            if (values.Count() > 2)
            {
                if (values[2] is Event)
                {
                    Event multiev = (Event)values[2];
                    // For example, if multiev has 3 classes, a multi event is kept only when
                    // MatchClasses returns 3.
                    return ((ObservableList<Event>)values[0]).Where(e => e.Type == EventType.Multi).ToList()
                        .Where(se => se.MatchClasses(multiev) == multiev.Classes.Count);
                }
                if (values[2] is AlternativeEvaluation)
                {
                    return ((ObservableList<Event>)values[0]).Where(e => e.Type == EventType.Multi);
                }
                return null;
            }
            return ((ObservableList<Event>)values[0]).Where(e => e.Type == EventType.Multi).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
