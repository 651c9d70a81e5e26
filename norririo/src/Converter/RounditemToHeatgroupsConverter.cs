/*
 * Lists a round item's heat groups in heat-number order, leaving out groups merged into a pool.
 * When the item has a squad, or else a timeslot, only groups with that squad or timeslot are kept.
 * Only the first bound value is read, and anything other than a RoundItem yields null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using norririo.competition;

namespace norririo.Converter
{
    public class RounditemToHeatgroupsConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] is RoundItem)
            {
                var rdi = (RoundItem)values[0];
                // The squad takes precedence: when both squad and timeslot are set, only the squad
                // filter applies.
                if (rdi.Squad != null)
                {
                    return rdi.Round.HeatGroups.Where(hg => hg.IsPoolMerged == false && hg.Squad == rdi.Squad).OrderBy(hg => hg.HeatNr);
                }
                if (rdi.Timeslot != null)
                {
                    return rdi.Round.HeatGroups.Where(hg => hg.IsPoolMerged == false && hg.Timeslot == rdi.Timeslot).OrderBy(hg => hg.HeatNr);
                }
                else
                {
                    return rdi.Round.HeatGroups.Where(hg => hg.IsPoolMerged == false).OrderBy(hg => hg.HeatNr);
                }
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
}
