/*
 * Builds the text for a fee item picker: the names of the fee items already chosen, joined by
 * commas in the selection's order. The chosen items come from an Entry's extra fees or from a
 * Competitor. The first bound value is the Entry or Competitor and the second is the list of
 * available fee items. With nothing chosen, a localized prompt is shown; an unset binding yields
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class SelectedFeeItemsTextConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue) return null;

            List<FeeItem> checkFeeItems = new List<FeeItem>();
            Entry entry = values[0] as Entry;
            if (entry != null)
            {
                checkFeeItems = entry.EntryExtraFees.Select(e => e.ExtraFee.FeeItem).ToList();
            }
            else
            {
                Competitor competitor = values[0] as Competitor;
                if (competitor != null)
                {
                    checkFeeItems = competitor.CompetitorFeeItems.Select(f => f.FeeItem).ToList();
                }
            }

            var feeitems = (IEnumerable<FeeItem>)values[1];

            if (checkFeeItems.Count == 0)
            {
                return WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:select_fee_item");
            }


            string result = "";
            foreach (var efe in checkFeeItems)
            {
                // Items match by equality, so a chosen item that is not in the available list is
                // skipped without adding anything.
                FeeItem fi = feeitems.FirstOrDefault(f => f == efe);
                if (fi != null)
                {
                    result += fi.Name + ", ";
                }
            }
            // Trimming spaces and then commas removes the trailing ", ", so "Meal, Shirt, "
            // becomes "Meal, Shirt".
            result= result.TrimEnd(' ');
            result=result.TrimEnd(',');
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
