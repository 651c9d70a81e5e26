/*
 * Totals the Fee of the payment items for a multi-binding, taking only the first bound value that
 * is an IList of PaymentItem and ignoring the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using norririo.competition.Helper;

namespace RegistrationManager.Converter
{
    public class PaymentItemsToSumConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The sum stays 0 for a null array, for no such list, or for an empty one.
            decimal sum = 0.0m;
            if (values == null) return sum;
            var pis = values.OfType<IList<PaymentItem>>().FirstOrDefault();
            if (pis != null)
            {
                sum = pis.Sum(pi => pi.Fee);
            }
            return sum;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
