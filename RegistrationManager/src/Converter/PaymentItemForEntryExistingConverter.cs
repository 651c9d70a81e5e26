/*
 * Tells a multi-binding whether the payment item bound first already has a counterpart in the
 * collection bound second, answering false whenever either value is missing or of another type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Linq;
using norririo.competition.Helper;

namespace RegistrationManager.Converter
{
    public class PaymentItemForEntryExistingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length == 0) return false;

            var first = values[0];

            switch (first)
            {
                case PaymentItem pi:
                    if (values[1] is IEnumerable<PaymentItem> paidItems)
                    {
                        // A match needs the very same Entry, EntryExtraFee and CompetitorFeeItem
                        // instances, not merely equal ones; two nulls in the same slot count as
                        // the same.
                        return paidItems.Any(p =>
                            ReferenceEquals(p.Entry, pi.Entry) &&
                            ReferenceEquals(p.EntryExtraFee, pi.EntryExtraFee) &&
                            ReferenceEquals(p.CompetitorFeeItem, pi.CompetitorFeeItem)
                        );
                    }
                    break;
            }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
