/*
 * Turns a gender value into its display name, read from the localized ui resources. The culture
 * argument is not passed on, so the text follows the localization extension's current language.
 */
using System;
using System.Windows.Data;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class GenderStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((Dradetra.Athletics.Enums.Gender)value)
            {
                case Dradetra.Athletics.Enums.Gender.Male:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Male");
                case Dradetra.Athletics.Enums.Gender.Female:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Female");
                case Dradetra.Athletics.Enums.Gender.Mixed:
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:Gender_Mixed");
                // Any other enum value yields an empty string rather than an exception.
                default:
                    return "";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
