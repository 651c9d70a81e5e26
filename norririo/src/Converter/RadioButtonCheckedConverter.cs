/*
 * Maps a bound value to a radio button's checked state by comparing it with the converter
 * parameter. ConvertBack writes the parameter back only when the button becomes checked.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace norririo.Converter
{
    public class RadioButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so clearing one button never overwrites the
            // value set by the button that was checked.
            return value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
