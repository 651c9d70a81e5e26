/*
 * Decides whether relay-specific UI is shown for an entry, competitor or event. It resolves a
 * competitor from a SingleEntry, MultiEntry or Competitor, and hides the element for single
 * competitors. A bare Event is shown only when it is a relay event.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RelayVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Competitor c = null;
            if (value == null)
                return Visibility.Collapsed;

            SingleEntry singleEntry = value as SingleEntry;
            if (singleEntry != null)
            {
                c = singleEntry.Competitor;
                // A single entry in a KiLa single event that is not a relay is hidden before its
                // competitor is checked.
                if (!singleEntry.Round.Event.IsRelayEvent && singleEntry.Round.Event.IsKiLaSingleEvent)
                {
                    return Visibility.Collapsed;
                }
            }
            else
            {
                MultiEntry multiEntry = value as MultiEntry;
                if (multiEntry != null)
                {
                    c = multiEntry.Competitor;
                }
                else if (value is norririo.competition.Competitor)
                {
                    c = (norririo.competition.Competitor)value;
                }
                else
                {
                    var ev = value as Event;
                    if (ev != null)
                    {
                        // A relay event falls through with no competitor and ends up visible.
                        if (!ev.IsRelayEvent)
                            return Visibility.Collapsed;
                    }
                    else
                        return Visibility.Visible;
                }
            }
            // A null competitor, a relay event or an unrecognised value type all show the element.
            if (c == null)
                return Visibility.Visible;
            
            // Only the Single competitor type hides the element; every other type shows it.
            if(c.Type == Dradetra.Athletics.Enums.CompetitorType.Single)
                return Visibility.Collapsed;
            
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
