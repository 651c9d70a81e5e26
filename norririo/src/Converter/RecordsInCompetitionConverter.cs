/*
 * Filters a list of records down to those that apply to at least one event class of a competition.
 * The values are the records, the competition, and two switches. One switch requires the event's
 * international short name to match. The other requires height or weight and the class to match. A
 * record is kept if any event class survives the enabled filters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.resources.Internationalization;

namespace norririo.Converter
{
    public class RecordsInCompetitionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length == 0)
                return null;

            var tempList = new List<Record>();

            var records = values[0] as IEnumerable<Record>;
            var competition = values[1] as Competition;
            // A switch that is missing or not a bool counts as off.
            var searchHWenable = (values[2] as bool?) == true;
            var searchEventenable = (values[3] as bool?) == true;


            // Without a record list or a competition, null is returned instead of an empty list.
            if (records == null || competition == null)
                return null;

            foreach (var record in records)
            {
                // The candidate list restarts from all event classes for each record, so filters
                // never carry over from one record to the next.
                var enumerable = competition.EventsClasses.ToList();
                if (searchEventenable)
                {
                    // With both switches off, every record is kept as long as the competition has
                    // at least one event class.
                    enumerable = enumerable.Where(ev => ev.Event.InternationalShort == record.EventShortInternational).ToList();
                }

                //HW or Weight
                if (searchHWenable)
                {
                    // A record without height or weight skips that filter, but may still be
                    // narrowed by class.
                    if (record.HeightWeight != null)
                        enumerable = enumerable.Where(e => e.GetHeightOrWeight() == record.HeightWeight).ToList();

                    //class if possible
                    if (!string.IsNullOrWhiteSpace(record.ClassShort))
                    {
                        // The record's class is widened to all cross-matching international
                        // classes when any exist. Otherwise the class short name must match
                        // exactly.
                        var crossMap = InternationalClassMapper.GetAllCrossMatching(record.ClassShort);
                        if (crossMap != null && crossMap.Any())
                            enumerable = enumerable.Where(e => crossMap.Contains(e.Class.Short)).ToList();
                        else
                            enumerable = enumerable.Where(e => e.Class.Short == record.ClassShort).ToList();
                    }
                }
                if (enumerable.Any())
                    tempList.Add(record);
            }
            return tempList;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The single value is handed back wrapped in an array.
            return new[] { value };
        }
    }
}
