using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using norririo.resources;

namespace norririo.Converter
{
    /// <summary>
    /// Converter for converting string to timespan and timespan to string.
    /// </summary>
    public class TextToTimeSpanConverter : IValueConverter
    {
        /// <summary>
        /// Converts time span value to string and format the value if the format parameter was given.
        /// If the value is null, an empty string will be returned.
        /// </summary>
        /// <param name="value">the time span value</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">string which describes the format of the time</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string format = "";
            if (parameter != null)
                format = parameter.ToString();

            // The format parameter is read before this check but does not matter for null.
            if (value == null)
                return "";

            // Text that parses as a time span is reformatted; anything else passes through as it
            // is.
            if (TimeSpan.TryParse(value.ToString(), out TimeSpan time))
                return time.ToString(format);

            return value.ToString();
        }

        /// <summary>
        /// Converts the text to a timespan.
        /// If the value is null or empty string, an empty string or a timespan with 0 will be returned.
        /// If the parameter is not given, a default parameter will be used.
        /// </summary>
        /// <param name="value">the input text</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">the format string</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Empty input gives zero for a plain TimeSpan target and null for a nullable one.
            if (string.IsNullOrWhiteSpace((string)value))
            {
                if (Nullable.GetUnderlyingType(targetType) == null)
                    return System.TimeSpan.FromSeconds(0);
                else
                    return null;
            }

            string timeString = (string)value;
            string format = parameter?.ToString() ?? "";

            // Digits without colons get a colon every two digits, counted from the right;
            // reversing first anchors the pairs on seconds: "12345" becomes "1:23:45".
            if (!timeString.Contains(":"))
            {
                timeString = TextHelper.Reverse(timeString);
                timeString = System.Text.RegularExpressions.Regex.Replace(timeString, "(.{2})", "$1:");

                if (!string.IsNullOrEmpty(timeString))
                {
                    // An even digit count leaves a trailing colon after the regex, which is
                    // dropped before reversing back.
                    if (timeString.Last() == ':')
                        timeString = timeString.Substring(0, timeString.Length - 1);

                    timeString = TextHelper.Reverse(timeString);
                }
            }

            // With a fraction format and no dot in the input, strings longer than eight characters
            // turn their last colon into the fraction dot: "01:02:03:45" becomes "01:02:03.45".
            if ((format.Contains("f")) && (!timeString.Contains(".")))
            {
                if (timeString.Length > 8)
                {
                    timeString = TextHelper.ReplaceLastOccurrence(timeString, ":", ".");
                }
            }

            // The exact format is tried first, then a general parse.
            if (!TimeSpan.TryParseExact(timeString, format, CultureInfo.InvariantCulture, out TimeSpan time))
            {
                if (!TimeSpan.TryParse(timeString, out time))
                {
                    // Set timespan to an marker value.
                    time = new TimeSpan(10, 10, 0);
                }
            }

            return time;
        }
    }
}
