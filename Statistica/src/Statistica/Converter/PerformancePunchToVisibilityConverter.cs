/*
 * Two visibility converters decide whether a row element is shown, based on a performance and a
 * class passed as the first two bound values. They are not exact opposites. The inverted converter
 * collapses on any missing input and is visible only when the performance's EventsClasses names a
 * different class. The other converter is visible on missing input and collapses both for
 * performances that have a parent and for a differing class.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Globalization;

using Statistica.Datamodel;

namespace Statistica.Converter
{
    /// <summary>
    /// Missing inputs and exceptions collapse the element here, the reverse of
    /// PerformancePunchToVisibilityConverter's default.
    /// </summary>
    public class PerformancePunchToVisibilityConverterInverted : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance per = values[0] as Performance;
                if (per == null)
                    return Visibility.Collapsed;

                Class cls = null;
                if (values[1] is Class)
                    cls = values[1] as Class;

                if (cls == null)
                    return Visibility.Collapsed;

                if (per.EventsClasses == null)
                    return Visibility.Collapsed;

                if (per.EventsClasses.Class != cls)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }

    public class PerformancePunchToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance per = null;
                if (values[0] is Performance)
                    per = values[0] as Performance;
                if (per == null)
                    return Visibility.Visible;

                Class cls = null;
                if (values[1] is Class)
                    cls = values[1] as Class;
                if (cls == null)
                    return Visibility.Visible;

                if (per.EventsClasses == null)
                    return Visibility.Visible;

                // A performance with a parent is hidden whatever its class, because this check
                // runs before the class comparison.
                if (per.Parent != null)
                    return Visibility.Collapsed;

                if (per.EventsClasses.Class != cls)
                    return Visibility.Collapsed;

                // Visible when the performance's EventsClasses names this class.
                return Visibility.Visible;
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
