/*
 * Colors a round's settings marker aqua when the round has a positive number of tries. Otherwise
 * it uses light gray, which also covers null and any value that is not a Round. Each call creates
 * a new brush.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class RoundSettingsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value == null)
                return new SolidColorBrush(Colors.LightGray);

            if (value is Round)
            {
                // Tries of 0 or below count as not configured.
                if ((value as Round).Tries > 0)
                    return new SolidColorBrush(Colors.Aqua);
                else
                    return new SolidColorBrush(Colors.LightGray);
            }

            return new SolidColorBrush(Colors.LightGray);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
