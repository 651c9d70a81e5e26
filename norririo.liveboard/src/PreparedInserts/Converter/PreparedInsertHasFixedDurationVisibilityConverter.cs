/*
 * WPF value converter that shows an element only when the bound value is a PreparedInsert whose
 * CanFixedDuration is true; null, any other type or false all return Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace norririo.liveboard.PreparedInserts.Converter
{
    public class PreparedInsertHasFixedDurationVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Collapsed, not Hidden, so the element also gives up its layout space.
            if (value == null)
                return Visibility.Collapsed;
            if (!(value is PreparedInsert))
                return Visibility.Collapsed;
            PreparedInsert preparedInsert = (PreparedInsert)value;
            return preparedInsert.CanFixedDuration ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
