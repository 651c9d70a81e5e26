/*
 * Maps an entry type to a background brush: NO is light green, OC is yellow, and WE as well as any
 * other value is salmon. A new brush is created on each call.
 */
using System;
using System.Windows.Data;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class EntryTypeColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs value to be a boxed EntryType. Another object type throws
            // InvalidCastException, and null throws NullReferenceException.
            switch ((Dradetra.Athletics.Enums.EntryType)value)
            {
                case Dradetra.Athletics.Enums.EntryType.NO:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightGreen);
                case Dradetra.Athletics.Enums.EntryType.OC:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Yellow);
                case Dradetra.Athletics.Enums.EntryType.WE:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Salmon);
                // Entry types not listed above share the WE colour.
                default:
                    return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Salmon);
            }

        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
