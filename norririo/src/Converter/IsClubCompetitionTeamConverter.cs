/*
 * Shows an element only for a Competitor that is a team in a competition whose Country is "NED",
 * that has a non-blank NEDExternalId, and that has at least one multi-entry in a round of an event
 * whose Short is "CLCO". Every other case returns Collapsed, including any exception thrown while
 * walking these navigation properties.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class IsClubCompetitionTeamConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                var competitor = values[0] as Competitor;
                // A null value, or one that is not a Competitor, skips every check and ends in
                // Collapsed.
                if (competitor != null && competitor.Competition.Country == "NED" && !string.IsNullOrWhiteSpace(competitor.NEDExternalId))
                {
                    if (competitor.Type == CompetitorType.Team)
                    {
                        if (competitor.MultiEntries.Any(me => me.Round.Event.Short == "CLCO"))
                        {
                            return Visibility.Visible;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            // This is also reached after the empty catch, for example when Competition, Round or
            // Event is null along the chain.
            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
