/*
 * Returns whether a performance belongs to the given class, passed as the second bound value. It
 * returns false only when the performance, the class and the performance's EventsClasses are all
 * present and that EventsClasses names a different class. Any missing input or exception gives
 * true.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Globalization;

using Statistica.Datamodel;

namespace Statistica.Converter
{
    public class PerformancePunchToBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance per = null;
                if (values[0] is Performance)
                    per = values[0] as Performance;
                if (per == null)
                    return true;

                Class cls = null;
                if (values[1] is Class)
                    cls = values[1] as Class;
                if (cls == null)
                    return true;

                // A performance not yet tied to an event-class pairing counts as matching any
                // class.
                if (per.EventsClasses == null)
                    return true;

                if (per.EventsClasses.Class != cls)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
