/*
 * WPF binding converter that turns a Color into a radial gradient brush with two stops.
 * ConvertBack is not supported, so bindings using it must stay one-way.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace norririo.resources.Controls.GaugeControl
{
    public class BackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Direct unboxing, so a value that is not a Color throws InvalidCastException.
            Color c = (Color) value;
            RadialGradientBrush myLinearGradientBrush = new RadialGradientBrush();
            GradientStop gs1 = new GradientStop();
            gs1.Offset = 0.982;
            gs1.Color = c;
            // gs2 keeps the default offset 0, so the brush runs from this fixed gray at the centre
            // to the given color at 0.982 and beyond.
            GradientStop gs2 = new GradientStop();
            gs2.Color = Color.FromArgb(255, 175, 178, 176);
            myLinearGradientBrush.GradientStops.Add(gs1);
            myLinearGradientBrush.GradientStops.Add(gs2);
            return myLinearGradientBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        }
}
