/*
 * Picks a row background for a competitor in a heat group: values[0] is the HeatGroup and
 * values[1] the Entry. Only while the group is in progress does the current entry get
 * LightSeaGreen and the next entry LightBlue; every other case is transparent.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using norririo.competition;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class MultiCompetitorCurrentNextTryColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush backgroundTransparent = Brushes.Transparent;

            HeatGroup hg = values[0] as HeatGroup;
            if (hg == null)
                return backgroundTransparent;

            if (hg.State != HeatgroupState.InProgress)
            {
                return backgroundTransparent;
            }

            Entry entry = values[1] as Entry;
            if (entry != null)
            {
                // Compared by reference, and current is tested before next, so an entry that is
                // both shows as current.
                if (hg.CurrentEntry == entry)
                    return Brushes.LightSeaGreen;

                if (hg.NextEntry == entry)
                    return Brushes.LightBlue;
            }

            return backgroundTransparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
