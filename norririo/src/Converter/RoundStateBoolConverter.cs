/*
 * Reports whether a RoundState lies within an inclusive range given by the converter parameter;
 * the default range is None through CertificatePrinted. A parameter such as "InProgress" sets only
 * the lower bound, and "StartlistSet|Finished" sets both. A parameter with more parts keeps the
 * defaults.
 */
using System;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class RoundStateBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return true;

            RoundState checkStateMin = RoundState.None;
            RoundState checkStateMax = RoundState.CertificatePrinted;

            if (parameter is string)
            {
                string[] checkstates = ((string)parameter).Split('|');
                if (checkstates.Length == 1)
                {
                    // Enum.Parse is case-sensitive here and throws for a name that RoundState does
                    // not define.
                    checkStateMin = (RoundState)Enum.Parse(typeof(RoundState), checkstates[0]);
                }
                else if (checkstates.Length == 2)
                {
                    checkStateMin = (RoundState)Enum.Parse(typeof(RoundState), checkstates[0]);
                    checkStateMax = (RoundState)Enum.Parse(typeof(RoundState), checkstates[1]);
                }

            }


            RoundState state = (RoundState)value;

            // The bounds compare by the enum's numeric values, so the range follows RoundState's
            // declaration order and includes both ends.
            if (state >= checkStateMin && state <= checkStateMax)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
