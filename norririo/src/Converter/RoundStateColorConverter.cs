/*
 * Picks a color for a round's state and accepts a RoundItem, a Round or a bare RoundState,
 * directly or as the first value of a multi-binding. A round under protest gets the deep pink
 * resource before its state is looked at. Other colors are application resources looked up by key
 * through Application.Current, so those keys must exist at runtime. Unset, null or string input
 * gives a white brush.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows;
using norririo.competition;

namespace norririo.Converter
{
    public class RoundStateColorConverter : IValueConverter, System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue) return new SolidColorBrush(Colors.White);

            if (value == null) return new SolidColorBrush(Colors.White);
            if (value is string) return new SolidColorBrush(Colors.White);
            RoundState state;
            if (value is RoundItem)
            {
                state = ((RoundItem)value).State;
                // For a RoundItem, the protest flag is read from its Round, while the state comes
                // from the item itself.
                if (((RoundItem)value).Round.Protest) return  Application.Current.FindResource("DradetraDeepPink");
            }
            else if (value is Round)
            {
                state = ((Round)value).State;
                if (((Round)value).Protest) return  Application.Current.FindResource("DradetraDeepPink");
            }
            else
            {
                state = (RoundState)value;
            }

            switch (state)
            {
                case RoundState.None:
                    // A default SolidColorBrush has a transparent color, so a round in None shows
                    // no color, unlike the white used for missing input.
                    return new SolidColorBrush();

                case RoundState.RoundSet:
                    return Application.Current.FindResource("DradetraLightGray");

                case RoundState.StartlistSetting:
                    return Application.Current.FindResource("DradetraRed");

                case RoundState.StartlistSet:
                    return Application.Current.FindResource("DradetraRedLight");

                case RoundState.StartlistOfficial:
                    return Application.Current.FindResource("DradetraVioletLight");

                case RoundState.InProgress:
                    return Application.Current.FindResource("DradetraOrangeLight");

                case RoundState.Finished:
                    return Application.Current.FindResource("DradetraGreenLight");

                case RoundState.ResultsOfficial:
                    return Application.Current.FindResource("DradetraGreen");

                case RoundState.CertificatePrinted:
                    return Application.Current.FindResource("DradetraBlueLight");

                // Unlisted states share the DradetraRedLight resource with StartlistSet.
                default:
                    return Application.Current.FindResource("DradetraRedLight");
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null) return new SolidColorBrush(Colors.White);
            if (values[0] == DependencyProperty.UnsetValue) return new SolidColorBrush(Colors.White);
            // Only the first bound value is used; any further bindings only make the multi-binding
            // run again when they change.
            return Convert(values[0], targetType, parameter, culture);

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
