/*
 * Shows the time of day of a DateTime as HH:mm:ss, and parses typed time text back into a DateTime
 * on 1 January of year 1. Input without colons is split into two-digit groups from the right, so
 * "123015" becomes "12:30:15" and "93015" becomes "9:30:15". The text is parsed with the TimeSpan
 * format given as the parameter, then by general TimeSpan parsing. If both fail, the result is
 * 10:10:00.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Data;
using norririo.resources;

namespace norririo.Converter
{
    public class DateTimeToTimeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) { return ""; }
            DateTime time = (DateTime)value;

            return time.ToString("HH:mm:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Empty text gives midnight of year 1 for a plain DateTime target and null for a
            // nullable one.
            if (string.IsNullOrWhiteSpace((string)value))
            {
                if (Nullable.GetUnderlyingType(targetType) == null)
                {
                    return new DateTime(1, 1, 1, 0, 0, 0);
                }
                else
                {
                    return null;
                }
            }

            string timeString = (string)value;

            // The parameter is the exact TimeSpan format, and whether it contains "f" also decides
            // if fractions are expected.
            string formatString = parameter.ToString();

            if (!timeString.Contains(":"))
            {
                timeString = new string(timeString.Reverse().ToArray());
                // Reversing first makes the regex pair digits from the right end, so an odd
                // leading digit stays alone as the hour.
                timeString = Regex.Replace(timeString, "(.{2})", "$1:");
                if (!string.IsNullOrEmpty(timeString))
                {
                    // The trailing colon appears only when the digit count is even; removing it
                    // keeps the first group after reversing back.
                    if (timeString.Last() == ':') timeString = timeString.Substring(0, timeString.Length - 1);
                    timeString = new string(timeString.Reverse().ToArray());
                }
            }


            // When the format has fractions and the input has no dot, the last colon is taken as
            // the fraction separator, e.g. "12:30:15:50" becomes "12:30:15.50".
            if (formatString.Contains("f") && !timeString.Contains(".") && timeString.Length > 8)
            {
                timeString = timeString.ReplaceLastOccurrence(":", ".");
            }

            TimeSpan TimeValue;
            if (!TimeSpan.TryParseExact(timeString, formatString, CultureInfo.InvariantCulture, out TimeValue))
            {
                if (!TimeSpan.TryParse(timeString, out TimeValue))
                {
                    TimeValue = new TimeSpan(10, 10, 0);
                }
            }

            // Only hours, minutes and seconds are kept, so any parsed fraction of a second is
            // dropped.
            return new DateTime(1, 1, 1, TimeValue.Hours, TimeValue.Minutes, TimeValue.Seconds);

        }
    }
}
