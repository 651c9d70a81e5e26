/*
 * Formats an entry value for display and parses typed text back. Convert takes the numeric value
 * from values[0] and the SingleEntry from values[1]. It uses a time string for runs not measured
 * in meters or points, a technical result string for other single events and plain ToString
 * otherwise. ConvertBack reads the SingleEntry from ConverterParameter and returns the parsed
 * number for both binding sources.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class MultiEntryValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // While the binding is unresolved, null is returned instead of casting UnsetValue.
            if (values[0] == System.Windows.DependencyProperty.UnsetValue)
            {
                return null;
            }
            object resultValue = values[0];
            SingleEntry tempResult = (SingleEntry)values[1];

            if (tempResult.Round == null) return "";
            // Zero and negative values show as empty; the cast requires values[0] to be a boxed
            // double.
            if ((double)resultValue <= 0) return "";
            if (EventTypeHelper.isSingleEvent(tempResult.Round.Event.Type))
            {
                if (EventTypeHelper.isRun(tempResult.Round.Event.Type) && !tempResult.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    // Manual values pass 1 as GetTimeString's second argument, others pass 2.
                    if (tempResult.EntryValueIsManual)
                    {
                        return TextHelper.GetTimeString((double)resultValue, 1, tempResult.Round.Event.ValueFormat);
                    }
                    return TextHelper.GetTimeString((double)resultValue, 2, tempResult.Round.Event.ValueFormat);
                }
                return TextHelper.TechResultToString((double)resultValue, tempResult.Round.Event.ValueFormat);
            }
            return ((double)resultValue).ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Both outputs start at -1 and are returned unchanged when the text is empty or no
            // SingleEntry with a Round is given.
            object[] result = new object[2];
            result[0] = -1;
            result[1] = -1;
            SingleEntry tempResult = parameter as SingleEntry;
            double resultValue = 0;

            if ((string)value == "") return result;
            if (tempResult == null) return result;
            if (tempResult.Round == null) return result;

            try
            {
                if (EventTypeHelper.isSingleEvent(tempResult.Round.Event.Type))
                {
                    if (EventTypeHelper.isRun(tempResult.Round.Event.Type) && !tempResult.Round.Event.ValueFormatIsMeterOrPoints)
                    {
                        resultValue = TextHelper.TimestringToMilliseconds((string)value);
                    }
                    else
                    {
                        string corrected = (string)value;
                        // With no decimal separator, every non-digit is dropped and a separator
                        // goes before the last two digits, so "1234" becomes "12.34" in a '.'
                        // culture. Input with fewer than two digits makes Insert throw, which the
                        // catch turns into 0.
                        if (!corrected.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                        {
                            corrected = new string(corrected.Where(c => char.IsDigit(c)).ToArray());
                            corrected = corrected.Insert(corrected.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        }
                        resultValue = double.Parse(corrected);
                    }
                }
                else
                {
                    resultValue = double.Parse(value.ToString());
                }
            }
            catch (Exception)
            {
                // Any parse failure stores 0 rather than the initial -1.
                resultValue = 0;
            }
            // The same parsed value goes to both bound sources.
            result[0] = resultValue;
            result[1] = resultValue;
            return result;
        }
    }
}
