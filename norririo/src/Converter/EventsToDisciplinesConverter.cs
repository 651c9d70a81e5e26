/*
 * Turns a sequence of events into filter choices: a localized "all" entry followed by each
 * discipline once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using MoreLinq;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class EventsToDisciplinesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            List<string> items = new List<string>();

            // The all entry is added only when the value is an event sequence; otherwise the list
            // stays empty.
            IEnumerable<Event> events = value as IEnumerable<Event>;

            if(events != null)
            {
                items.Insert(0, "norririo.resources:ui:all".GetLocalizedValue<string>());
                // Sorting by Order before DistinctBy puts each discipline at the position of its
                // lowest-ordered event, because DistinctBy keeps the first occurrence. With events
                // ordered 1 Sprint, 2 Jump, 3 Sprint, the result is all, Sprint, Jump.
                items.AddRange(events.OrderBy(e => e.Order).DistinctBy(e => e.Discipline).Select(e => e.Discipline));

            }

            return items;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
