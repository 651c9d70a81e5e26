using System;
using System.Windows.Data;
using System.Windows.Media;
using norririo.interop;

namespace norririo.Converter
{
    /// <summary>
    /// Colours a BrivaTo2 connection state; null or a string shows white so a placeholder binding
    /// does not break the cast below.
    /// </summary>
    public class BrivaTo2ConnectionStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return new SolidColorBrush(Colors.White);

            if (value is string)
                return new SolidColorBrush(Colors.White);

            // Any non-null, non-string value must be a BrivaTo2ConnectionState or the cast throws.
            var temp = (BrivaTo2ConnectionState)value;
            switch (temp)
            {
                case BrivaTo2ConnectionState.Connected:
                    return new SolidColorBrush(Colors.LawnGreen);
                case BrivaTo2ConnectionState.Connecting:
                    return new SolidColorBrush(Colors.GreenYellow);
                case BrivaTo2ConnectionState.Disconnected:
                    return new SolidColorBrush(Colors.Red);
                case BrivaTo2ConnectionState.Reconnecting:
                    return new SolidColorBrush(Colors.OrangeRed);
                case BrivaTo2ConnectionState.None:
                    return new SolidColorBrush(Colors.Yellow);
                // Unlisted states fall back to the same yellow as Domainready.
                default:
                    return new SolidColorBrush(Colors.Yellow);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
