/*
 * Decides whether squad management is offered for an event. Any value that is not an Event yields
 * true. For an Event, the loops visit every child subevent and every parent event of that child,
 * keeping the parent with the most children. Ties are settled by the ordinal name order. Events
 * that share children therefore settle on the same one, and only that one gets true.
 */
using System;
using System.Linq;
using System.Windows.Data;

using norririo.competition;

namespace norririo.Converter
{
    public class SquadManagementAvailableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Event multiEvent)
            {
                int count = multiEvent.Children.Count;
                Event maxEvent = multiEvent;
                foreach (Subevent child in multiEvent.Children.OrderBy(c => c.Child.Name))
                {
                    foreach (Subevent parent in child.Child.Parents.OrderBy(p => p.Parent.Name))
                    {
                        // A tie in size goes to the event whose name sorts last, so every event
                        // sharing the children makes the same choice.
                        if (parent.Parent.Children.Count > count
                            || (parent.Parent.Children.Count == count
                                && string.CompareOrdinal(parent.Parent.Name, maxEvent.Name) > 0))
                        {
                            count = parent.Parent.Children.Count;
                            maxEvent = parent.Parent;
                        }
                    }
                }
                // This is a reference comparison: it is true only if the starting event was never
                // replaced as the largest.
                if (multiEvent == maxEvent)
                    return true;
                return false;
            }
            // Is singleevent
            return true;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
