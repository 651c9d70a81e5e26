/*
 * Combines several bound values into one Visibility for a WPF multi-binding. The default is
 * Visible unless a Visibility is passed as the converter parameter. The result is the default
 * while every Visibility input equals it, and the opposite state as soon as one input differs.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace norririo.Converter
{
    public class MultiVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            Visibility defaultVisibility = Visibility.Visible;
            Visibility returnVisibility = Visibility.Collapsed;

            if (parameter != null && parameter is Visibility)
            {
                defaultVisibility = (Visibility)parameter;
            }

            // The opposite of Visible is Collapsed, and the opposite of Hidden or Collapsed is
            // Visible. Example: with parameter Collapsed and inputs Collapsed and Hidden, Hidden
            // differs, so Visible is returned.
            switch (defaultVisibility)
            {
                case Visibility.Visible:
                    returnVisibility = Visibility.Collapsed;
                    break;
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    returnVisibility = Visibility.Visible;
                    break;
            }

            foreach (var value in values)
            {
                // Values that are not a Visibility are ignored, so an empty array or one without
                // any Visibility yields the default.
                if (value is Visibility && ((Visibility)value) != defaultVisibility)
                {
                    return returnVisibility;
                }
            }

            return defaultVisibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
