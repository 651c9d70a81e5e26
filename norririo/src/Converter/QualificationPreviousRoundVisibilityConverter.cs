/*
 * Shows an element only for rounds that have an earlier round before them. Given a Round or
 * RoundItem, the element is visible unless the event or its rounds are missing, the event has a
 * single round, or this round is the event's first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class QualificationPreviousRoundVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Round r = null;
            if (value is Round)
            {
                r = (Round)value;
            }
            if (value is RoundItem)
            {
                // When the value is a RoundItem, its Round is used, and that Round may be null.
                r = ((RoundItem)value).Round;
            }
            if (r != null)
            {
                if (r.Event == null || r.Event.Rounds == null || r.Event.Rounds.Count == 0)
                    return Visibility.Collapsed;

                if (r.Event.Rounds.Count == 1)
                    return System.Windows.Visibility.Collapsed;
                // The round is compared by reference with the event's FirstRound.
                if (r.Event.FirstRound == r)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
            // Any other value type, or a RoundItem without a round, collapses the element.
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
