/*
 * Builds dropdown items for every value of the enum type passed as the bound value, except
 * FreeEval. Each item is tagged with its enum value and labelled from a localized
 * EvaluationKeyType_ resource key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using norririo.resources;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    /// <summary>
    /// Gibt alle EvaluationKeyTypes außer DEFAULT zurück
    /// </summary>
    public class EvaluationKeyTypeFilterDropdownItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<DropdownItem> items = new List<DropdownItem>();

            // A value that is not a Type gives an empty list instead of an error.
            if ((value as Type) == null)
            {
                return items;
            }

            // The foreach casts each value to EvaluationKeyType, so the Type must be that enum.
            // Items keep Enum.GetValues order, which is sorted by underlying value.
            foreach (Dradetra.Athletics.Enums.EvaluationKeyType item in Enum.GetValues(value as Type))
            {
                if (item != Dradetra.Athletics.Enums.EvaluationKeyType.FreeEval)
                {
                    // The label key is the EvaluationKeyType_ prefix followed by the member name,
                    // the same key scheme the single-item converter uses.
                    items.Add(new DropdownItem()
                    {
                        Tag = item,
                        Text = ("norririo.resources:ui:EvaluationKeyType_" + item.ToString()).GetLocalizedValue<string>()
                    });
                }
            }

            return items;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
