/*
 * Filters a bound sequence of fee items down to the fee item type given as the converter
 * parameter. With no type parameter, the sequence is passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using MoreLinq;

namespace norririo.Converter
{
    public class FilterFeeItemTypeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // While either binding source is unresolved, WPF passes UnsetValue and the converter
            // yields null. The second value is checked here and nowhere else.
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue) return null;

            FeeItemType? fit = null;
            // A parameter that is not a FeeItemType leaves fit null, so no filtering is applied.
            if (parameter is FeeItemType)
            {
                fit = (FeeItemType)parameter;
            }

            IEnumerable<FeeItem> feeitems = values[0] as IEnumerable<FeeItem>;

            if (feeitems != null)
            {
                if (fit != null)
                {
                    // The result is a lazy Where query, evaluated again each time the target
                    // enumerates it.
                    return feeitems.Where(f => f.FeeItemType == fit);
                }
                else return feeitems;
            }

            // Null is returned when the first value is not a FeeItem sequence.
            return null;

        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
