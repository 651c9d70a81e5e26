/*
 * Builds a label from an event name and, optionally, the round name, finding the bound values by
 * type rather than by position. The first Round wins; otherwise the round of the first Entry is
 * used, and with neither the label is empty.
 */
using System;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class EntryRowRoundNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || !values.Any()) { return ""; }
            var round = values.OfType<Round>().FirstOrDefault();
            if (round == null) { round = values.OfType<Entry>().FirstOrDefault()?.Round; }
            if (round == null) { return ""; }

            // The parameter may be a bool, or any value whose text parses as one, such as "False".
            // Anything else keeps the detailed event name.
            bool hasDetail = true;
            if (parameter is bool hasDetailParameter)
            {
                hasDetail = hasDetailParameter;
            }
            else if (parameter != null && bool.TryParse(parameter.ToString(), out var hasDetailParameter2))
            {
                hasDetail = hasDetailParameter2;
            }

            string result = hasDetail ? round.Event?.DetailNameWithInfo : round.Event?.NameWithInfo;

            // The first bound bool decides whether the round name is appended; with no bool bound
            // it is always appended. For example, event text "Long Jump" and round "Final" give
            // "Long Jump - Final". A round with no event gives " - Final".
            bool hasMultipleRounds = true;
            var hasMultipleRoundsCollection = values.OfType<bool>().ToList();
            if (hasMultipleRoundsCollection.Any())
            {
                hasMultipleRounds = hasMultipleRoundsCollection.First();
            }

            if (hasMultipleRounds)
            {
                result += " - " + round.Name;
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
