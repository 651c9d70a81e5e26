/*
 * Chooses the brush for a group rank cell from the rank's state, trying the checks in a fixed
 * priority order.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition.Helper;

namespace norririo.Converter
{
    public class GrouprankColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Rank rank = (Rank)value;

            // A missing or zero rank counts as no rank and stays transparent. After that, an
            // override beats a duplicate rank and a duplicate beats a photo-finish decision, so a
            // rank that is both overridden and non-unique shows the override colour.
            if (rank.RankValue == null || rank.RankValue == 0)
            {
                return new SolidColorBrush(Colors.Transparent);
            }
            else if (rank.IsOverriden)
            {
                //Rank_Override
                return Application.Current.FindResource("Rank_Override");
            }
            else if (!rank.IsUnique)
            {
                // FindResource throws when a key is not defined, so the Rank_Override, Rank_Error
                // and Rank_OK resources must exist in the application's resources.
                return Application.Current.FindResource("Rank_Error");
            }
                else if (rank.Owner != null && rank.Owner.PhotofinishJudgement)
            {
                return new SolidColorBrush(Colors.MediumVioletRed);
            }
            else
            {
                //OK.
                return Application.Current.FindResource("Rank_OK");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
