/*
 * Decides whether a qualification element is shown for a Round or RoundItem. Rounds that have a
 * fastest or best-of-heat rule are visible. Otherwise the element is hidden for the event's last
 * round or for a single-round event, and shown for earlier rounds. Competitions carrying either of
 * the two named external providers get an extra exception for two special event kinds.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dradetra.Athletics.Enums;
using norririo.competition;

namespace norririo.Converter
{
    public class QualificationRoundVisibilityConverter : IValueConverter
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
                r = ((RoundItem)value).Round;
            }
            if (r != null)
            {
                // A round without an event or competition skips this exception; the null check on
                // Event further down then applies.
                if (r.Event?.Competition != null && r.Event.Competition.ExternalIds.Any(p => p.Provider == ExternalIdProvider.GARNEMEX_Nachwuchssprint || p.Provider == ExternalIdProvider.GARNEMEX_Nachwuchs1000))
                {
                    // For such competitions these two event kinds are shown even for their last or
                    // only round.
                    if (r.Event.IsVisanaSprint || r.Event.IsMilleGruyere)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
                // A positive fastest or best-of-heat rule forces visibility before the last-round
                // check, so even a final round with such a rule is shown.
                if (r.Fastest > 0 || r.BestofHeat > 0)
                    return System.Windows.Visibility.Visible;

                // A round with no event or no rounds list collapses once the rules above have not
                // made it visible.
                if (r.Event == null || r.Event.Rounds == null || r.Event.Rounds.Count == 0)
                    return Visibility.Collapsed;

                if (r.Event.Rounds.Count == 1)
                    return System.Windows.Visibility.Collapsed;
                // Unlike the previous-round converter, this hides the event's last round rather
                // than its first.
                if (r.Event.LastRound == r)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
            // Values that are neither Round nor RoundItem, and RoundItems without a round,
            // collapse.
            return System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
