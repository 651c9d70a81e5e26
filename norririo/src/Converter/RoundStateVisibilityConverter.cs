/*
 * Collapses a control when a RoundState lies within the inclusive range named by the parameter and
 * shows it otherwise, so the range lists the states that hide the control. The parameter takes the
 * form "Min" or "Min|Max", with None and CertificatePrinted as defaults, and the states compare in
 * declaration order.
 */
using System;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows;

namespace norririo.Converter
{
    public class RoundStateVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null returns the bool true rather than a Visibility value.
            if (value == null) return true;

            RoundState checkStateMin = RoundState.None;
            RoundState checkStateMax = RoundState.CertificatePrinted;

            if (parameter is string)
            {
                string[] checkstates = ((string)parameter).Split('|');
                if (checkstates.Length == 1)
                {
                    checkStateMin = (RoundState)Enum.Parse(typeof(RoundState), checkstates[0]);
                }
                else if (checkstates.Length == 2)
                {
                    checkStateMin = (RoundState)Enum.Parse(typeof(RoundState), checkstates[0]);
                    checkStateMax = (RoundState)Enum.Parse(typeof(RoundState), checkstates[1]);
                }

            }

            RoundState state = (RoundState)value;

            // Example: with "Finished" as parameter, Finished and every state declared after it up
            // to CertificatePrinted collapse.
            if (state >= checkStateMin && state <= checkStateMax)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
