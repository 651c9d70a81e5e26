using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;



namespace norririo.Converter
{
    /// <summary>
    /// The converter for changing the foreground color of the text.
    /// If the text is different to the given reference text, the color will changed to 
    /// the defined forground color.
    /// </summary>
    public class TextChangedColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// Checks if the text is different to the reference text and returns the corresponding converted foreground color.
        /// </summary>
        /// <param name="values">values[0]: the reference text, values[1]: the text for compare</param>
        /// <param name="targetType">not used</param>
        /// <param name="parameter">not used</param>
        /// <param name="culture">not used</param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unresolved bindings show the neutral grey, just like unchanged text.
            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return new SolidColorBrush(BRARETEC.Drawing.Imaging.HexToColor("#ACACAC"));

            // A null on either side counts as unchanged, not as an edit.
            if ((values[0] == null) || (values[1] == null))
                return new SolidColorBrush(BRARETEC.Drawing.Imaging.HexToColor("#ACACAC"));

            // Compares the string forms, so values that differ in type but print the same count as
            // unchanged; only a real difference turns the text orange.
            if ((values[0] != null) && (values[1] != null) && (values[0].ToString().Equals(values[1].ToString())))
                return new SolidColorBrush(BRARETEC.Drawing.Imaging.HexToColor("#ACACAC"));
            else
                return new SolidColorBrush(Colors.DarkOrange);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
