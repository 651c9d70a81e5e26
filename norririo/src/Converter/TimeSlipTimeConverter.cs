/*
 * Shows and edits the time of a time slip line in a text box. The binding parameter is the
 * TextBox, and its DataContext supplies the TimeSlipLine. Convert formats the line's own stored
 * time rather than the bound value. ConvertBack parses the typed text into milliseconds plus a
 * resolution and writes both onto the line.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using norririo.competition;
using norririo.resources;
using norririo.UI;

namespace norririo.Converter
{
    public class TimeSlipTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return "";

            double d = System.Convert.ToDouble(value);
            UI.EnduranceExecution.TimeSlipLine tsl = null;
            if (parameter is TextBox p)
            {
                tsl = p.DataContext as UI.EnduranceExecution.TimeSlipLine;
            }
            if (tsl == null)
                return "";

            // A missing time and a zero time both show as an empty text box.
            if (!tsl.TimeValue.HasValue)
                return "";

            if (Math.Abs(tsl.TimeValue.Value) < double.Epsilon)
                return "";

            // A non-zero resolution selects the minute-based time string. Resolution 0, which
            // ConvertBack stores when the box is cleared, uses the hours-based format.
            if (tsl.Resolution != 0)
                return resources.TextHelper.GetTimeString(tsl.TimeValue.Value, tsl.Resolution, "m");
            else
                return resources.TextHelper.GetTimeHoursString(tsl.TimeValue.Value, tsl.Resolution, -1);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            UI.EnduranceExecution.TimeSlipLine tsl = null;
            if (parameter is TextBox p)
            {
                tsl = p.DataContext as UI.EnduranceExecution.TimeSlipLine;
            }
            if (tsl == null)
                return null;

            if (value is string s)
            {
                s = s.Trim();
                // Blank input clears both the value and the resolution, so the line goes back to
                // having no time.
                if (string.IsNullOrEmpty(s))
                {
                    tsl.Resolution = 0;
                    tsl.TimeValue = null;
                }
                else
                {
                    if (tsl != null)
                    {
                        int pres = 0;
                        int msval = resources.TextHelper.TimestringToMillisecondsInt(s, ref pres);
                        tsl.Resolution = pres;
                        tsl.TimeValue = msval;
                    }
                }
                return tsl.TimeValue;
            }
            return null;
        }
    }
}
