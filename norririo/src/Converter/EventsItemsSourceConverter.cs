/*
 * Supplies the events for a list, taken from either a competition or a series passed as the first
 * bound value. An optional string parameter restricts them to certain event types. Every path
 * returns a new list, and a non-empty result is sorted by order and then by detail name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using MoreLinq;

namespace norririo.Converter
{
    public class EventsItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null) return new List<Event>();

            IEnumerable<Event> events = null;

            // A Competition is tried first, and a Serie is used only when the value is not a
            // competition.
            Competition comp = values[0] as Competition;
            if(comp != null)
            {
                events = comp.Events.AsEnumerable();
            } else
            {
                Serie serie = values[0] as Serie;
                if(serie != null)
                {
                    events = serie.Events.AsEnumerable();
                }
            }

            if (events == null) return new List<Event>();

            List<EventType> eventTypes = new List<EventType>();
            // The parameter holds EventType names separated by '|'. For example, "A|B" keeps only
            // events whose type is A or B.
            string filter = parameter as string;
            if (!String.IsNullOrEmpty(filter))
            {
                foreach(string eventTypeString in filter.Split('|'))
                {
                    // Enum.Parse is case-sensitive here and throws for a name that is not an
                    // EventType member.
                    EventType type = (EventType)Enum.Parse(typeof(EventType), eventTypeString);
                    eventTypes.Add(type);
                }

                if(eventTypes.Any())
                {
                    events = events.Where(s => eventTypes.Contains(s.Type));
                }
            }

            // Events with equal Order are sorted by DetailName. ToList runs the filter and the
            // sort once, here.
            return events.OrderBy(e => e.Order).ThenBy(e => e.DetailName).ToList();

        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
