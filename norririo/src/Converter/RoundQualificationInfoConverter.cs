/*
 * Builds a round's qualification summary as localized text, one line per criterion above zero, for
 * one-way display.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RoundQualificationInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not a Round gives an empty string.
            Round round = value as Round;
            if (round == null) return "";

            string ret = "";
            // Each positive criterion appends its localized format, filled with the number,
            // followed by a newline. For example, Fastest 2 and BestofHeat 3 give two lines, while
            // zero or negative values add nothing.
            if (round.Fastest > 0)
            {
                ret += String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_fastest"), round.Fastest) + System.Environment.NewLine;
            }
            if (round.BestofHeat > 0)
            {
                ret += String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_best_of_heat"), round.BestofHeat) + System.Environment.NewLine;
            }
            if (round.MinCompetitors > 0)
            {
                ret += String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_min_competitors"), round.MinCompetitors) + System.Environment.NewLine;
            }
            if (round.MinValue > 0)
            {
                ret += String.Format(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_min_value"), round.MinValue) + System.Environment.NewLine;
            }

            // With no criterion set, the localized nothing-set text is shown instead.
            if (ret == "")
            {
                ret = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_nothing_set");
            }

            // Trim drops the newline left after the last line.
            return ret.Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Convert is supported; writing back throws.
            throw new NotSupportedException();
        }
    }
}
