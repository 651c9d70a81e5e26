/*
 * Formats an intermediate time given in milliseconds for display, and parses typed text back into
 * milliseconds. The display format comes from the owning event's value format when the converter
 * parameter is an intermediate time value, or carries one as its DataContext; otherwise the "m"
 * format is used.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    [ValueConversion(typeof(string), typeof(string))]
    public class IntermediateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Zero and negative values show as an empty cell. The value must be a boxed double, or
            // this cast throws.
            if ((double)value <= 0)
            {
                return "";
            }
            IntermediateTimeValue itv = null;

            if (parameter is IntermediateTimeValue)
            {
                itv = (IntermediateTimeValue)parameter;
            }
            else if (parameter is FrameworkElement)
            {
                FrameworkElement dataParent = (FrameworkElement)parameter;
                if (dataParent.DataContext != null && dataParent.DataContext is IntermediateTimeValue)
                {
                    itv = (IntermediateTimeValue)dataParent.DataContext;
                }

            }

            if (itv != null)
            {
                // This needs the whole chain HeatGroup.Round.Event to be set on the intermediate
                // time value.
                return norririo.resources.TextHelper.GetTimeString((double)value, 2, itv.HeatGroup.Round.Event.ValueFormat);
            }
            else
            {
                return norririo.resources.TextHelper.GetTimeString((double)value, 2, "m");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            double milliseconds = 0;
            if ((string)value == "")
            {
                // An empty field maps to -1.0, while unparseable text maps to 0 below. Convert
                // renders both as an empty string, since both are at most zero.
                return -1.0;
            }

            try
            {
                milliseconds = norririo.resources.TextHelper.TimestringToMilliseconds((string)value);
            }
            catch (Exception)
            {
                milliseconds = 0;
            }

            return milliseconds;
        }
    }
}
