/*
 * Turns a bound value into a localization key made of its runtime type name, an underscore and its
 * ToString text, adding "_" and the converter parameter when that parameter is a string.
 */
using System;
using System.Windows;
using System.Windows.Data;

using WPFLocalizeExtension.Extensions;
using WPFLocalizeExtension.ValueConverters;

namespace norririo.resources.Internationalization
{
    public class PrependTypeWithSuffixConverter : TypeValueConverterBase, IValueConverter
    {
        /// <summary>
        /// Converts to a localization key.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                const string separator = "_";

                // Uses the short type name without the namespace; for example, an enum value Red
                // of type Colour with parameter "Hint" gives "Colour_Red_Hint".
                var key = string.Concat(value.GetType().Name,separator,value.ToString()); 

                if(parameter != null && parameter.GetType() == typeof(string))
                {
                    key += "_" + parameter;
                }

                return key;
            }
            return null;
        }

        /// <summary>
        /// Converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
