/*
 * Maps a heat group state to a status brush for both single bindings and multi-bindings. The
 * multi-binding form checks only its first value and then delegates to the single-value form, so
 * both share one colour table. Missing, unresolved or string values give white, and each listed
 * state gets its own colour.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    [ValueConversion(typeof(HeatgroupState), typeof(SolidColorBrush))]
    public class HeatgroupStateColorConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(value == null)
            {
                return new SolidColorBrush(Colors.White);
            }
            // A string cannot be unboxed to HeatgroupState and would throw InvalidCastException at
            // the switch, so it is turned into white here.
            if(value is string)
            {
                return new SolidColorBrush(Colors.White);
            }
            switch ((HeatgroupState)value)
            {
                case HeatgroupState.HeatSet:
                    return new SolidColorBrush(Colors.LightGray);
                case HeatgroupState.StartlistOfficial:
                    return new SolidColorBrush(Colors.PaleVioletRed);
                case HeatgroupState.InProgress:
                    return new SolidColorBrush(Colors.Orange);
                case HeatgroupState.Finished:
                    return new SolidColorBrush(Colors.LightGreen);
                // Any state not listed in the cases shows salmon.
                default:
                    return new SolidColorBrush(Colors.Salmon);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array gives white before any indexing happens.
            if(values == null)
            {
                return new SolidColorBrush(Colors.White);
            }

            // Only the first bound value is used. An unresolved binding gives white instead of
            // reaching the cast in the single-value Convert.
            if(values[0] == DependencyProperty.UnsetValue)
            {
                return new SolidColorBrush(Colors.White);
            }
            return Convert(values[0], targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
