/*
 * Shows a decimal with two grouped decimals and parses edited text back as hundredths, so "1234"
 * becomes 12.34. Zero shows as an empty string, and blank input returns 0.
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace norririo.Converter
{
    public class DoubleToHundredthConverter : System.Windows.Data.IValueConverter
    {
        const int HEIGHTRES = 1;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed decimal; a double or null makes the cast throw.
            if ((decimal)value == 0) { return ""; }
            // Uses the current culture, so 1234.5 shows "1,234.50" in en-US.
            return string.Format("{0:N2}", (decimal)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string newinput = (string)value;

            if (string.IsNullOrWhiteSpace(newinput)) { return 0m; }
            // All non-digits, including the separator, are dropped, so "1,5" becomes 15 and
            // returns 0.15; input with no digits at all returns 0.
            newinput = new string(newinput.Where(c => char.IsDigit(c)).ToArray());
            if (newinput.Length == 0) { return 0m; }

            return decimal.Parse(newinput) / 100;
        }
    }
}
