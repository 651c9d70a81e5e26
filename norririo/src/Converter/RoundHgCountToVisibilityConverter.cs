/*
 * Hides a control when the bound Round, or the Round of a bound RoundItem, has no heat groups or
 * only one. Values of any other type leave the control visible.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RoundHgCountToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Round round = null;
            if (value is Round)
                round = (Round)value;
            if (value is RoundItem)
                round = ((RoundItem)value).Round;

            if (round != null)
            {
                // Example: HeatGroups that is null or holds 0 or 1 groups collapses the control; 2
                // groups make it visible.
                if (round.HeatGroups == null || round.HeatGroups.Count <= 1)
                {
                    return Visibility.Collapsed;
                }
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
