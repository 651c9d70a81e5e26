/*
 * Turns a display connection state into a brush for WPF bindings. Each known state gets its own
 * colour, and null, any other type or an unmatched state value falls back to white. Binding back
 * throws, so the converter only suits one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public class DisplayConnectionStateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);

            if (value is DisplayConnectionState)
            {
                switch ((DisplayConnectionState)value)
                {
                    // NotAvailable is black, Connecting red, Connected lawn green and Disconnected
                    // dark red. A new brush is created on every call.
                    case DisplayConnectionState.NotAvailable: return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    case DisplayConnectionState.Connecting: return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                    case DisplayConnectionState.Connected: return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LawnGreen);
                    case DisplayConnectionState.Disconnected: return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkRed);
                }
            }

            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A colour cannot be mapped back to a state, so any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }
}
