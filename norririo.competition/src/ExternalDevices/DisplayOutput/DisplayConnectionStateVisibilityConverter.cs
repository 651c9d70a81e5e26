/*
 * Maps a display connection state to a visibility for WPF bindings. Null and NotAvailable collapse
 * the element, and every other value shows it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public class DisplayConnectionStateVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return Visibility.Collapsed;

            // The nullable cast yields null for any object that is not a state, which compares
            // unequal, so such values fall through to Visible.
            if ((value as DisplayConnectionState?) == DisplayConnectionState.NotAvailable) return Visibility.Collapsed;
            
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
