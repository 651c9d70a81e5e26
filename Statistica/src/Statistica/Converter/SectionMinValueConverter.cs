/*
 * Shows and edits a performance section's print minimum value as text, formatted by its event's
 * measurement type. Convert reads the section from the first bound value, or otherwise from a
 * TextBox parameter's DataContext. It formats times through TextHelper and formats distances and
 * points as numbers. ConvertBack always takes the section from the TextBox parameter and parses
 * the text according to the same measurement type. It stores the result in PrintMinumumValue and
 * returns it as the single bound value. Errors in either direction are shown in a message box.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Statistica.Datamodel;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace Statistica.Converter
{
    public class SectionMinValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// The section edited by the latest ConvertBack call; it is replaced on each call.
        /// </summary>
        private PerformanceSection _sourceElement;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            PerformanceSection per = null;

            if (values[0] is PerformanceSection)
                per = (PerformanceSection)values[0];
            else if (parameter is TextBox)
                per = (PerformanceSection)(parameter as TextBox).DataContext;

            if (per == null || per.EventsClasses == null)
                return "";

            try
            {
                string result = "";

                // Measurement types other than these five give an empty string.
                switch (per.EventsClasses.Event.Measurement)
                {
                    case MeasurementType.Minutes:
                        result = TextHelper.GetTimeMinutesString(per.PrintMinumumValue);
                        break;

                    case MeasurementType.Hours:
                        result = TextHelper.GetTimeNormalString(per.PrintMinumumValue);
                        break;

                    case MeasurementType.Seconds:
                        result = TextHelper.GetTimeSecondsString(per.PrintMinumumValue);
                        break;

                    case MeasurementType.Distance:
                        // The "F" format uses the current culture's default number of decimals,
                        // typically two, so 7.5 shows as 7.50.
                        result = per.PrintMinumumValue.ToString("F");
                        break;

                    case MeasurementType.Points:
                        result = per.PrintMinumumValue.ToString();
                        break;
                }

                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] result = new object[1];
            _sourceElement = (PerformanceSection)(parameter as TextBox).DataContext;
            if (_sourceElement == null)
                return result;

            string mmValue = (string)value;

            try
            {
                // Clearing the text resets the minimum to 0 for every measurement type.
                if (string.IsNullOrEmpty(mmValue))
                {
                    _sourceElement.PrintMinumumValue = 0;
                    result[0] = _sourceElement.PrintMinumumValue;
                    return result;
                }
                switch (_sourceElement.EventsClasses.Event.Measurement)
                {
                    case MeasurementType.Minutes:
                    case MeasurementType.Seconds:
                    case MeasurementType.Hours:
                        // The start index is passed by reference, so
                        // TextHelper.TimestringToMilliseconds can advance it while parsing.
                        int index = 2;
                        _sourceElement.PrintMinumumValue = TextHelper.TimestringToMilliseconds(mmValue, ref index);
                        break;

                    case MeasurementType.Distance:
                        // Text without the culture's decimal separator is read as a digit string
                        // whose last two digits form the fraction.
                        if (!mmValue.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                        {
                            // Every non-digit character is dropped before the separator is
                            // inserted.
                            mmValue = new string(mmValue.Where(c => Char.IsDigit(c)).ToArray());
                            // Example with a period as separator: "785" becomes "7.85", and "1234"
                            // becomes "12.34".
                            if (mmValue.Length >= 2)
                                mmValue = mmValue.Insert(mmValue.Length - 2, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            else
                                mmValue = mmValue.Insert(mmValue.Length - 1, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                        }
                        double distance = Double.Parse(mmValue);
                        _sourceElement.PrintMinumumValue = distance;
                        break;

                    case MeasurementType.Points:
                        // Points are parsed as typed, using the current culture.
                        double points = Double.Parse(mmValue);
                        _sourceElement.PrintMinumumValue = points;
                        break;
                }
                result[0] = _sourceElement.PrintMinumumValue;
                return result;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            // Reached only after an exception, so the binding receives null instead of a result
            // array.
            return null;
        }
    }
}
