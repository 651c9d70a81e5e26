/*
 * Shows the rank text for an Entry, or the no-mark text chosen by DisplayHelper, for the rank type
 * given as the second bound value. Without a RankType in that slot it uses the round rank, and a
 * missing or non-Entry first value shows nothing.
 */
using System;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;

namespace norririo.Converter
{
    public class EntryRankOfInterestConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(values?[0] is Entry entry))
            {
                return "";
            }

            RankType type = (values.Length > 1 && values[1] is RankType rankType) ? rankType : RankType.RoundRank;
            return DisplayHelper.GetRankOrNoMarkText(entry, type, false);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
