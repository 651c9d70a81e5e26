/*
 * Multi-binding converter that keeps only the try options not above a try count and sorts them
 * ascending. It uses the first IList<int> and the first int among the bound values, wherever they
 * sit. If either is missing, or the options list is empty, it returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;


namespace norririo.Converter
{
    public class RemainingCountedTriesOptionsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<int> ret = new List<int>();
            if (values == null) return ret;


            var options = values.OfType<IList<int>>().FirstOrDefault();
            if (options == null || !options.Any() || !values.OfType<int>().Any())
                return ret;

            int tries = values.OfType<int>().First();
            // Example: options {5, 3, 8} with tries 5 give {3, 5}. Duplicate options are kept.
            ret = options.Where(to => to <= tries).OrderBy(to => to).ToList();

            return ret;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
