/*
 * A XAML markup extension that yields its Size as a double. FontSizeConverter lets the attribute
 * take unit strings, so 12pt becomes 16 device-independent pixels.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace norririo.resources.Helper
{
    public class FontSizeExtension : MarkupExtension
    {
        [TypeConverter(typeof(FontSizeConverter))]
        public Double Size { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Size;
        }
    }
}
