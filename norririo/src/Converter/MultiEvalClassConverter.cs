/*
 * Passes values[0] through unchanged once every bound value is resolved, and returns null while
 * any is still UnsetValue. Values after the first take part only in that check, yet the
 * MultiBinding still re-runs the converter when they change.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;

namespace norririo.Converter
{
    public class MultiEvalClassConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(v => v == System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }
            if (values.Count() > 2)
            {
                object temp = values[2];
                return values[0];
            }
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
