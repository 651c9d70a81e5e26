/*
 * Colours a round's qualification-settings indicator aqua when any of its best-of-heat, fastest,
 * minimum-competitors or minimum-value settings is above zero. It is light gray when none are, or
 * when the value is not a Round.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;

namespace norririo.Converter
{
    public class QualificationRoundSettingsColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Round)
            {
                Round round = value as Round;
                // Values of zero or below count as unset, so only positive settings turn the
                // indicator aqua.
                if (round.BestofHeat > 0 || round.Fastest > 0 || round.MinCompetitors > 0 || round.MinValue > 0)
                {
                    // A new brush is created on every call rather than shared.
                    return new SolidColorBrush(Colors.Aqua);
                }
                else
                    return new SolidColorBrush(Colors.LightGray);///Gray
            }
            else
                return new SolidColorBrush(Colors.LightGray);///Gray
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
