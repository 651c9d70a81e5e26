/*
 * Turns an entry type into its localized display label. The label is looked up through
 * WPFLocalizeExtension under a key in the ui dictionary that is built from the type's name.
 */
using System;
using System.Windows.Data;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class EntryTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Same unboxing rule as the colour converter: value must be a boxed EntryType.
            switch((Dradetra.Athletics.Enums.EntryType)value)
            {
                case Dradetra.Athletics.Enums.EntryType.NO:
                    return "norririo.resources:ui:EntryType_NO".GetLocalizedValue<string>();
                case Dradetra.Athletics.Enums.EntryType.OC:
                    return "norririo.resources:ui:EntryType_OC".GetLocalizedValue<string>();
                case Dradetra.Athletics.Enums.EntryType.WE:
                    return "norririo.resources:ui:EntryType_WE".GetLocalizedValue<string>();
                default:
                    // Types without a resource key show as empty text instead of the raw enum
                    // name.
                    return "";
            }
            
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
