/*
 * Converts between an EvaluationKeyType and a DropdownItem, so a selector working with items can
 * write back a plain enum value. The forward direction builds a new item carrying the value as its
 * tag and a localized label. The back direction reads the value out of the tag.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class EvaluationKeyTypeToDropdownItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            // Anything that is not an EvaluationKeyType, null included, yields null.
            if (!(value is EvaluationKeyType))
                return null;

            EvaluationKeyType et = (EvaluationKeyType)value;

            return new DropdownItem()
            {
                Tag = et,
                Text = ("norririo.resources:ui:EvaluationKeyType_" + et.ToString()).GetLocalizedValue<string>()
            };

        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a DropdownItem converts back to null.
            DropdownItem tr = value as DropdownItem;

            if (tr == null)
                return null;

            // Items without a tag, or tagged with another type, also convert back to null.
            if (tr.Tag == null || !(tr.Tag is EvaluationKeyType))
                return null;

            return (EvaluationKeyType)tr.Tag;
        }
    }
}
