using System;
using System.Windows;
using System.Windows.Data;

using norririo.competition;
using norririo.resources;

namespace norririo.Converter
{
    /// <summary>
    /// The converter for converting splitdata time to string and  string to splitdata time.
    /// </summary>
    /// <remarks>
    /// If the parameter is a string, this literal is interpreted as the milliseconds resolution.
    /// If the paramter is an array of int, then the first value will be used for the resolution and
    /// the second for resolution detail.
    /// </remarks>
    public class TimelineResultConverter : IValueConverter
    {
        /// <summary>
        /// When set, zero prints as "0" instead of the formatted time.
        /// </summary>
        public bool ShowZero { get; set; }

        /// <summary>
        /// Converts the time in milliseconds to a string in the format "#,##0.###"
        /// </summary>
        /// <param name="value">the time in milliseconds</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">string or an int array which defines the output format</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            double time = System.Convert.ToDouble(value);
            // The single & evaluates both sides, but with bool operands it gives the same result
            // as &&.
            if ((time == 0) & ShowZero)
                return "0";

            // Default is three millisecond digits; a string parameter replaces it, and an int
            // array also sets the resolution detail.
            int format = 3;
            int resolutionDetail = -1;

            if (parameter is string formatStr)
            {
                // A non-numeric string parameter throws here.
                format = System.Convert.ToInt32(formatStr);
            }
            else if (parameter is int[] formatResArr && formatResArr.Length >= 1)
            {
                format = formatResArr[0];

                if (formatResArr.Length >= 2)
                    resolutionDetail = formatResArr[1];
            }

            return TextHelper.GetTimeNormalString(time, format, resolutionDetail);
        }

        /// <summary>
        /// When true, typing a time reranks the intermediate times of the entry's heat group.
        /// </summary>
        public bool CalculateSplitData { get; set; } = true;

        /// <summary>
        /// Converts a string to integer which describes the time in milliseconds.
        /// </summary>
        /// <param name="value">the string</param>
        /// <param name="targetType"></param>
        /// <param name="parameter">the parameter of the binding which contains the <see cref="Timeline"/> object.</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be a binding proxy holding the timeline; otherwise UnsetValue
            // leaves the source unchanged.
            var timeline = (parameter as BindingProxy)?.Data as Timeline;
            if (timeline == null)
                return DependencyProperty.UnsetValue;

            if (value == null)
                return null;

            // A string parameter can never reach this point, since the proxy check above requires
            // a binding proxy, so the resolution stays 2.
            int resolution = 2;

            if (parameter is string formatStr)
            {
                resolution = System.Convert.ToInt32(formatStr);
            }

            int time = (int)TextHelper.TimestringToMilliseconds(value.ToString(), ref resolution);
            // Writes straight into the timeline as a side effect, before the binding itself
            // assigns the returned value.
            timeline.TimeValue = time;

            // Ranking runs after the new time is stored, so it includes the new time.
            if (CalculateSplitData)
                timeline.IntermediateTime.CalculateRanking(timeline.SingleEntry.HeatGroup, true);

            return time;
        }
    }
}
