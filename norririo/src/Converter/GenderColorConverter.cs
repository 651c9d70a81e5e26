/*
 * Maps a gender value to a background brush: solid light blue for male, solid light salmon for
 * female, and a two-colour vertical split for any other value.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace norririo.Converter
{
    [ValueConversion(typeof(Dradetra.Athletics.Enums.Gender), typeof(SolidColorBrush))]
    public class GenderColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This brush is built on every call but returned only in the default case. Both stops
            // sit at offset 0.5, so the top half is solid light blue and the bottom half solid
            // light salmon, with a hard edge in the middle instead of a blend; Pad extends the end
            // colours beyond the stops.
            LinearGradientBrush br = new LinearGradientBrush();
            br.SpreadMethod = GradientSpreadMethod.Pad;
            br.StartPoint = new System.Windows.Point(0.5, 0);
            br.EndPoint = new System.Windows.Point(0.5, 1);
            br.GradientStops.Add(new GradientStop()
            {
                Color = Colors.LightBlue,
                Offset = 0.5
            });
            br.GradientStops.Add(new GradientStop()
            {
                Color = Colors.LightSalmon,
                Offset = 0.5
            });
            // The value must be a boxed Gender, because a null or differently typed value throws
            // when unboxed.
            switch ((Dradetra.Athletics.Enums.Gender)value)
            {
                case Dradetra.Athletics.Enums.Gender.Male:
                    return new SolidColorBrush(Colors.LightBlue);
                case Dradetra.Athletics.Enums.Gender.Female:
                    return new SolidColorBrush(Colors.LightSalmon);
                default:
                    return br;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
