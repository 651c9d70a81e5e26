/*
 * Formats a DateTime in the binding's culture, using the format string passed as the parameter or
 * the short date pattern "d" when none is given. A null value shows as an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace norririo.Converter
{
    public class DateConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { return ""; }
            DateTime date = (DateTime)value;
            string dateformat = parameter as string ?? "d";
            return date.ToString(dateformat, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string dateString = value as string;
            if (dateString != null)
            {
                DateTime dateValue;
                // Only a dotted day.month.year form or a slashed month/day/year form, each with a
                // four-digit year, is accepted.
                string[] acceptedFormats = new string[] { "dd.MM.yyyy", "MM/dd/yyyy" };
                if (DateTime.TryParseExact(dateString, acceptedFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateValue))
                {
                    return dateValue;
                }
            }
            // Binding.DoNothing leaves the source value untouched when the text is not a string or
            // does not parse.
            return Binding.DoNothing;
        }
    }
}
