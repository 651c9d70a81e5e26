/*
 * Turns a Notification's level into a fixed Color for one-way bindings; ConvertBack throws, so a
 * two-way binding fails.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using BRARETEC.Drawing;

namespace norririo.resources.Controls
{
    public class NotificationColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Input that is not a Notification, including null, yields Transparent, as does any
            // level without a mapping, so the element shows no color rather than failing.
            if ( value is not Notification notification )
                return Colors.Transparent;

            // The result is a Color, not a Brush, so the target property must accept a Color.
            return notification.Level switch
            {
                NotificationLevel.Update        => Imaging.HexToColor( "#40FF00" ),
                NotificationLevel.Information   => Imaging.HexToColor( "#0289FF" ),
                NotificationLevel.Warning       => Imaging.HexToColor( "#FFB051" ),
                NotificationLevel.Error         => Imaging.HexToColor( "#FF342D" ),
                _                               => Colors.Transparent
            };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotImplementedException();
    }
}
