/*
 * Returns false when a sub-performance comes after the first finished sibling, so such entries can
 * be marked differently. In every other case, including missing inputs and exceptions, it returns
 * true. The first bound value is the performance, and the second is its parent, whose children are
 * searched.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using System.Globalization;

using Statistica.Datamodel;
using System.Linq;

namespace Statistica.Converter
{
    public class PreviousPerformanceNotOkConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                Performance per = values[0] as Performance;
                Performance parentPerf = values[1] as Performance;
                if (per == null || parentPerf == null)
                    return true;
                if (per.EntryState == Dradetra.Athletics.Enums.EntryState.Finished)
                    return true;
                // Children are ordered by their subevent's Order, with children lacking a subevent
                // first because null sorts lowest, and the first Finished child is taken. Example:
                // if the child at Order 2 is finished, a child at Order 3 gives false and one at
                // Order 1 gives true.
                Performance lastOk = parentPerf.Children.OrderBy(cc => cc.Subevent?.Order).FirstOrDefault(cc => cc.EntryState == Dradetra.Athletics.Enums.EntryState.Finished);
                // When a finished sibling exists, a performance without a subevent throws here and
                // ends as true in the catch.
                if (lastOk != null && per.Subevent.Order > lastOk.Subevent.Order)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return true;
            }
            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
