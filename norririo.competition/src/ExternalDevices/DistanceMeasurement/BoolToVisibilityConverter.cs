/*
 * Converts a bound value to a WPF Visibility: only a boxed true gives Visible, while false, null
 * and any non-bool value give Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace norririo.competition.ExternalDevices.DistanceMeasurement {
    public class BoolToVisibilityConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(value == null) {
                return Visibility.Collapsed;
            }
            if(!(value is bool)) {
                return Visibility.Collapsed;
            }
            if((bool) value) {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            // Converting back is not supported, so bindings that use this converter must be
            // one-way.
            throw new NotSupportedException();
        }
    }

}
