/*
 * Lists the squad starts of an event's first round as one comma-separated string. The event is the
 * first value of a multi-binding.
 */
using System;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using MoreLinq;

namespace norririo.Converter
{
    public class EventsContainedSquadStartConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = "";

            if (values[0] is Event)
            {
                Event e = (Event)values[0];

                // Events without a first round, or a first value that is not an Event, give empty
                // text.
                if (e.FirstRound != null)
                {
                    // MoreLinq's ToDelimitedString joins the values in RoundSquads order, so
                    // squads starting at 1, 5 and 9 give "1,5,9".
                    result = e.FirstRound.RoundSquads.Select(r => r.SquadStart).ToDelimitedString(",");
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
