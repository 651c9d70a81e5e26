/*
 * Returns the hardware devices of a competition that belong to one report device category, for a
 * multi-binding whose first value is the competition and whose second is the category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class HardwareItemsSourceConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] is Competition c)
            {
                object o = values[1];
                if (o is ReportHardwareDeviceType deviceType)
                {
                    // ToList takes a snapshot, so devices added to the competition later appear
                    // only when the binding re-evaluates.
                    return c.HardwareDevices.Where(h => h.Category == deviceType).ToList();
                }
            }
            // Any other combination of inputs yields an empty list, never null.
            return new List<ReportHardwareDevice>();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
