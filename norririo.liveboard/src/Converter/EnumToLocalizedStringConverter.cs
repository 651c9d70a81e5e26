using System;
using System.Globalization;
using System.Windows.Data;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace norririo.liveboard.Converter
{
    /// <summary>
    /// Shows an enum value as its localized text: the key "Type_Value" (see
    /// <see cref="PrependTypeWithSuffixConverter"/>) looked up in the printing dictionary, which
    /// holds these texts (e.g. HeatgroupState_Finished).
    /// </summary>
    public class EnumToLocalizedStringConverter : IValueConverter
    {
        private readonly PrependTypeWithSuffixConverter _keyConverter = new PrependTypeWithSuffixConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = _keyConverter.Convert(value, targetType, parameter, culture) as string;
            if (key == null) return "";
            return LocExtension.GetLocalizedValue<string>("norririo.resources:printing:" + key);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
