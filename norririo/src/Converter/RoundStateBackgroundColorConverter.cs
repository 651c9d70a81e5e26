/*
 * Maps a RoundState to a new background brush. Null, string input and the early states None,
 * RoundSet and StartlistSet are white. From StartlistOfficial through CertificatePrinted the
 * states run pale violet red, orange, light green, lime green and sky blue.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class RoundStateBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (value == null) return new SolidColorBrush(Colors.White);
            if (value is string) return new SolidColorBrush(Colors.White);

            RoundState state = (RoundState)value;
            switch (state)
            {
                case RoundState.None:
                    return new SolidColorBrush(Colors.White);

                case RoundState.RoundSet:
                    return new SolidColorBrush(Colors.White);

                case RoundState.StartlistSet:
                    return new SolidColorBrush(Colors.White);

                case RoundState.StartlistOfficial:
                    return new SolidColorBrush(Colors.PaleVioletRed);

                case RoundState.InProgress:
                    return new SolidColorBrush(Colors.Orange);

                case RoundState.Finished:
                    return new SolidColorBrush(Colors.LightGreen);

                case RoundState.ResultsOfficial:
                    return new SolidColorBrush(Colors.LimeGreen);

                case RoundState.CertificatePrinted:
                    return new SolidColorBrush(Colors.SkyBlue);


                // StartlistSetting has no case here, so it is shown salmon, as is any value
                // outside the named states.
                default:
                    return new SolidColorBrush(Colors.Salmon);
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
