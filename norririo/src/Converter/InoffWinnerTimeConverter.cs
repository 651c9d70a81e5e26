using System;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    /// <summary>
    /// Formats a winner time for display and parses edited text back to milliseconds.
    /// </summary>
    public class InoffWinnerTimeConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// Convert a time value in human readable format
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // The direct cast throws unless the value is a boxed double.
            return norririo.resources.TextHelper.GetTimeNormalString((double)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Parsing assumes two digits unless the parser changes the count.
            int amountDigits = 2; //hundredth of a second is default

            return norririo.resources.TextHelper.TimestringToMilliseconds(value.ToString(), ref amountDigits);
        }


    }
}
