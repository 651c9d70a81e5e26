/*
 * Converts between text and an int for a binding. Text that int.TryParse accepts becomes that
 * number. Any other value returns DependencyProperty.UnsetValue, which WPF treats as no value
 * produced.
 */
using System;
using System.Windows.Data;

namespace norririo.Converter
{
    public class StringToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                string text = (string)value;

                if (int.TryParse(text, out int _))
                    return int.Parse(text);
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((int)value).ToString();
        }
    }
}
