using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    /// <summary>
    /// Converter to convert a Competition object to a List of its SingleEvents.
    /// If a list of eventypes is given, only SingleEvents of this types will be listed.
    /// </summary>
    public class SingleEventsItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings must supply at least four values; the event-type list is read from
            // values[3].
            if (values != null && values[0] is Competition)
            {
                Competition comp = values[0] as Competition;
                if (values[3] is IEnumerable<EventType> eventTypeIterator)
                {
                    var eventTypes = eventTypeIterator.ToList();
                    // A missing or empty type list means no filter, so every single event is
                    // returned.
                    if (eventTypes.Any())
                        return comp.SingleEvents.Where(s => eventTypes.Contains(s.Type)).ToList();
                }
                return comp.SingleEvents;
            }
            // Returns an empty list rather than null so the items source is never null.
            return new List<Event>();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
