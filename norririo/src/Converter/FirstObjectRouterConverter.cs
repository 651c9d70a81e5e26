using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    /// <summary>
    /// Copy of Statistica.Converter.FirstObjectRouterConverter. Passes through only the first bound value. An unset dependency value becomes null so the
    /// target falls back to its default.
    /// </summary>
    public class FirstObjectRouterConverter : IMultiValueConverter

    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0]==null)
            {
                return null;
            }
            if (values[0] == DependencyProperty.UnsetValue)
            {
                return null;
            }
            return values[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Writing back sends the value to the first source only.
            return new[] {value};
        }

        #endregion
    }
}
