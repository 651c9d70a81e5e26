/*
 * Builds a one-line heading for the qualification overview: a localized title followed by round
 * names joined with arrows. Each bound value may be a name string, a Round or a RoundItem, and
 * values of any other type are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using WPFLocalizeExtension.Extensions;

namespace norririo.Converter
{
    public class QualificationOverviewNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or empty value array gives empty text, not the title.
            if (values == null || !values.Any())
                return "";

            int count = values.Length;
            var po = parameter as string;
            if (po != null)
            {
                if (!string.IsNullOrWhiteSpace(po))
                {
                    int newCount;
                    // The parameter can only shorten the list. With 4 values, "2" uses the first
                    // two, while "6", whitespace or a non-number keeps all 4.
                    if (Int32.TryParse(po, out newCount) && newCount < count)
                    {
                        count = newCount;
                    }
                }
            }
            var rounds = new List<string>();
            for (var i = 0; i < count; i++)
            {
                var v = values[i];
                string roundName = null;
                var inputString = v as string;
                if (inputString != null)
                {
                    roundName = inputString;
                    rounds.Add(roundName);
                    continue;
                }
                var round = v as Round;
                if (round != null)
                {
                    roundName = round.Name;
                    rounds.Add(roundName);
                    continue;
                }
                var roundItem = v as RoundItem;
                if (roundItem != null)
                {
                    // A RoundItem without a Round adds a null name, which string.Join renders as
                    // empty text between two arrows.
                    roundName = roundItem.Round?.Name;
                    rounds.Add(roundName);
                }
            }

            // For example, rounds "Heats" and "Final" give the title, ten spaces, then "Heats   ->
            // Final".
            return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:qualification_overview") + "          " + string.Join("   ->   ", rounds);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
