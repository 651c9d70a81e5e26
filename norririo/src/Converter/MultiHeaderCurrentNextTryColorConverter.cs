/*
 * Colours a header of an in-progress heat group. values[0] is the HeatGroup and values[1] is
 * either a Height, compared by reference with CurrentHeight and NextHeight, or an int try number,
 * compared with CurrentTry and NextTry. The current match is LightSeaGreen and the next LightBlue;
 * anything else, including a group not in progress, is transparent.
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
    public class MultiHeaderCurrentNextTryColorConverter : IMultiValueConverter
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

            Height height = values[1] as Height;
            if (height != null)
            {
                // Current is checked first, so a header that is both current and next shows as
                // current.
                if (hg.CurrentHeight == height)
                    return Brushes.LightSeaGreen;

                if (hg.NextHeight == height)
                    return Brushes.LightBlue;
            }
            else
            {
                // A value that is not a Height counts only when it is a boxed int; other types
                // fall through to transparent.
                object temp = values[1];
                if (temp is int)
                {
                    int tryvalue = (int)temp;
                    if (hg.CurrentTry == tryvalue)
                        return Brushes.LightSeaGreen;

                    if (hg.NextTry == tryvalue)
                        return Brushes.LightBlue;
                }
            }

            return backgroundTransparent;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
