/*
 * Converts an entry's numeric best to display text and back, choosing the format from the entry's
 * event type. Both directions find the entry the same way: either the binding parameter is the
 * Entry, or it is a FrameworkElement whose DataContext is one. For single events, runs use a time
 * string and other events a technical result string. All other event types use the plain number.
 * Convert returns null without an entry and empty text without a round, while ConvertBack answers
 * -1 for empty text or a missing entry or round.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class EntryBestsValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Entry ent = null;
            if (parameter is Entry)
            {
                ent = (Entry)parameter;
            }
            else if (parameter is FrameworkElement)
            {
                FrameworkElement fe = (FrameworkElement)parameter;
                if (fe.DataContext != null)
                {
                    if (fe.DataContext is Entry)
                    {
                        ent = (Entry)fe.DataContext;
                    }
                }
            }
            if (ent == null)
                return null;

            if (ent.Round == null)
                return "";

            // Zero or negative values display as empty. This includes the -1 that ConvertBack
            // writes back for empty text, so clearing a cell comes back as a blank cell.
            if ((double)value <= 0)
                return "";

            if (norririo.resources.Helper.EventTypeHelper.isSingleEvent(ent.Round.Event.Type))
            {
                // Track&Field, (Multi)(Combined)
                if (norririo.resources.Helper.EventTypeHelper.isRun(ent.Round.Event.Type))
                    return TextHelper.GetTimeString(((double)value), 2, ent.Round.Event.ValueFormat);
                return TextHelper.TechResultToString((double)value);
            }
            // d.ToString() formats with the current thread culture, not the culture argument
            // passed in.
            double d = (double)value;
            return d.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Entry ent = null;
            if (parameter is Entry)
            {
                ent = (Entry)parameter;
            }
            else if (parameter is FrameworkElement)
            {
                FrameworkElement fe = (FrameworkElement)parameter;
                if (fe.DataContext != null)
                {
                    if (fe.DataContext is Entry)
                    {
                        ent = (Entry)fe.DataContext;
                    }
                }
            }
            if (ent == null)
                return -1;

            double res = 0.0;
            // Empty text is written back as -1, not rejected, so the source does receive a value.
            if ((string)value == "")
                return -1;
            if (ent == null)
                return -1;

            if (ent.Round == null)
                return -1;
            try
            {
                if (norririo.resources.Helper.EventTypeHelper.isSingleEvent(ent.Round.Event.Type))
                {
                    // Track&Field, (Multi)(Combined)
                    if (norririo.resources.Helper.EventTypeHelper.isRun(ent.Round.Event.Type))
                        res = TextHelper.TimestringToMilliseconds((string)value);
                    else
                        res = TextHelper.MeterToValue((string)value);
                }
                else
                {
                    // Other event types read the text as a plain number in the current thread
                    // culture. Non-numeric text throws and ends in the catch below.
                    res = double.Parse(value.ToString());
                }
            }
            catch (Exception)
            {
                // Unparsable text is rejected, so the bound best keeps its value.
                return DependencyProperty.UnsetValue;
            }
            return res;
        }
    }
}
