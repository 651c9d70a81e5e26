/*
 * Combines several bound values into one bool. Without a bool ConverterParameter it returns true
 * only when no bound bool is false, which works as AND. A ConverterParameter of false reverses
 * this, so any true value gives true, which works as OR.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace norririo.Converter
{
    public class MultiBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool targetValue = true;
            bool wrongValue = false;
            // Only a boxed bool counts here; a string such as "False" written in XAML leaves the
            // default AND behaviour.
            if (parameter != null&&parameter is bool)
            {
                targetValue = (bool)parameter;
                wrongValue = !targetValue;
            }

            foreach (object v in values)
            {
                // Values that are not bools, such as UnsetValue, are skipped, so an empty or
                // all-non-bool array returns targetValue.
                if (v is bool && (bool)v != targetValue) 
                {
                    return wrongValue;
                }
            }

            return targetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
