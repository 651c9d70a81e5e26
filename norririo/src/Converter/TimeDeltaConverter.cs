using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    /// <summary>
    /// The converter to get the delta from the current time to the given time.
    /// </summary>
    public class TimeDeltaConverter : IMultiValueConverter
    {
        /// <summary>
        /// Calculate the elapsed time between the given time and the current time.
        /// </summary>
        /// <param name="values">values[0]: time</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan time;
            var value = values[0];
            if (value is TimeSpan timeSpan)
                time = timeSpan;
            else
                return "";

            // Compares only time of day, so times on either side of midnight give large deltas.
            TimeSpan delta = DateTime.Now.TimeOfDay - time;
            string result = "";

            if (delta < TimeSpan.Zero)
            {
                result += "- ";
            }
            else
            {
                result += "+ ";
            }

            // Beyond an hour only ">1h" is shown; beyond ten minutes only the minute part;
            // otherwise minutes and seconds.
            if (Math.Abs(delta.TotalHours) > 1)
                result += ">1h";
            else if (Math.Abs(delta.TotalMinutes) > 10)
                result += delta.ToString("mm") + " min";
            else
                result += delta.ToString(@"mm\:ss") + " sec";

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
