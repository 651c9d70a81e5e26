/*
 * Expands a start and end date into a list of days, and folds such a list back into its first and
 * last dates. values[0] must be a DateTime, otherwise the list is empty. The order of the two
 * inputs does not matter, because the earlier date always starts the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Data;

namespace norririo.Converter
{
    public class DateRangeToDateListConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            
            List<DateTime> dateRange = new List<DateTime>();
            if (values == null || values.Length == 0) { return dateRange; }
            if (!(values[0] is DateTime)) { return dateRange; }

            DateTime start = (DateTime)values[0];

            // Without a usable end date, the list holds only the start date.
            if (values.Length == 1 || !(values[1] is DateTime))
            {
                dateRange.Add(start);
            }
            else
            {
                DateTime end = (DateTime)values[1];
                if (start <= end)
                {
                    // The later date itself is excluded: a start of 1 March and an end of 4 March
                    // give 1, 2 and 3 March, and equal dates give an empty list.
                    for (var dt = start; dt < end; dt = dt.AddDays(1))
                    {
                        dateRange.Add(dt);
                    }
                } else
                {
                    // Reversed inputs walk from the end date up to the start date, with the same
                    // exclusion of the later date.
                    for (var dt = end; dt < start; dt = dt.AddDays(1))
                    {
                        dateRange.Add(dt);
                    }
                }
            }

            return dateRange;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable<DateTime>)) return null;
            // Sorting by calendar date makes the earliest and latest days the pair returned; an
            // empty or non-DateTime value gives null.
            List < DateTime > list = ((IEnumerable<DateTime>)value).OrderBy(d => d.Date).ToList();

            if (!list.Any()) return null;
            return new object[] { list.First(), list.Last() };
        }
    }
}
