/*
 * Shows a BRARETEC.ETimeSpan as text, using the binding parameter as the format, and parses edited
 * text back into a new ETimeSpan. It returns null for values it cannot handle.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace norririo.Converter
{
    public class TextToETimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string format = "";
            if (parameter != null)
                format = parameter.ToString();
            if (value == null || !(value is BRARETEC.ETimeSpan))
                return null;
            return ((BRARETEC.ETimeSpan)value).ToString(format);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string val = (string)value;
            // Text of more than two characters without a colon gets one before its last two
            // characters. For example, 130 becomes 1:30, which TimeSpan.Parse reads as 1 hour 30
            // minutes; text that cannot be parsed gives null.
            if (!val.Contains(":") && val.Length > 2)
                val = val.Insert(val.Length - 2, ":");
            try
            {
                return new BRARETEC.ETimeSpan() { BaseSpan = TimeSpan.Parse(val) };
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
