/*
 * Chooses between bound values: when the first is null or unset it returns the second, otherwise
 * the third, so at least three values must be bound. ConvertBack hands the value back as a
 * one-element array.
 */
using System;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RoundSquadStateConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (values[0] == null || values[0] == DependencyProperty.UnsetValue)
                return values[1];
            else
                return values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new[] { value };
        }
    }
}
