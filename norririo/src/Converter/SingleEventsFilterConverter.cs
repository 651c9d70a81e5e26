using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using norririo.competition;

namespace norririo.Converter
{
    /// <summary>
    /// Lists the single events whose classes overlap a multi event's classes.
    /// </summary>
    public class SingleEventsFilterConverter : IValueConverter
    {
        /// <summary>
        /// Converts an competition event to a list of single event which are part of the given event.
        /// </summary>
        /// <param name="value">the competition event (multi event or subevent)</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>a list of the corresponding single events</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            Event multiev;
            if (value is Event)
                multiev = (Event)value;
            else if (value is Subevent)
                multiev = ((Subevent)value).Parent;
            else
                return null;

            // A single event qualifies when MatchClasses returns a positive count, meaning at
            // least one shared class.
            List<Event> res = multiev.Competition.SingleEvents
                .Where(se => se.MatchClasses(multiev) > 0)
                .ToList();

            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
