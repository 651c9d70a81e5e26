/*
 * Builds the intermediate time entries that a heat group shows: one per intermediate time of its
 * event that stops the clock, in the order given by Order. Values the heat group already holds are
 * reused, and missing ones are created on the fly, so each such intermediate time gets exactly one
 * entry.
 */
using System;
using System.Windows.Data;
using System.Linq;
using norririo.resources;
using norririo.competition;

namespace norririo.Converter
{
    public class IntermediateTimesSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            if (value is HeatGroup)
            {
                //Auf Zwischenzeiten casten, damit ausschließlich die passenden
                //ZZ-Werte angezeigt werden
                ObservableList<IntermediateTimeValue> ITList = new ObservableList<IntermediateTimeValue>();
                HeatGroup hg = (HeatGroup)value;

                // Intermediate times without TimeStops are skipped entirely, even when the heat
                // group holds values for them.
                foreach (IntermediateTime evInter in hg.Round.Event.IntermediateTimes.Where(it => it.TimeStops).OrderBy(i => i.Order))
                {
                    // Matching uses == on the IntermediateTime, so an existing value is reused
                    // only when it refers to the same intermediate time as evInter.
                    IntermediateTimeValue it = hg.IntermediateTimeValues.FirstOrDefault(v => v.IntermediateTime == evInter);
                    if (it != null)
                    {
                        ITList.Add(it);
                    }
                    else
                    {
                        //Wenn es die mit diesem Index nicht gibt, muss sie noch erstellt werden...
                        it = new IntermediateTimeValue(hg.Serie);
                        // A new value is created for the heat group's serie and linked to its
                        // intermediate time and heat group. UpdateNavigation runs only after both
                        // links are set.
                        it.IntermediateTime = evInter;
                        it.HeatGroup = hg;
                        it.UpdateNavigation();
                        ITList.Add(it);
                    }
                }


                return ITList;
            }

            // Input that is not a heat group yields null, just as null input does.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
