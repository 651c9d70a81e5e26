/*
 * Lists the classes an entry may be assigned to and wraps them in a ListCollectionView for a
 * selector. NO entries get the event classes whose FitInCompetitor accepts the competitor. OC
 * entries get classes of the competitor's gender or Mixed, and every other type gets all of the
 * event's classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using MoreLinq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Converter
{
    public class EntryAvailableClassesConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unset input, and anything that is not a SingleEntry, yields null instead of
            // a view.
            if (values[0] == null || values[0] == DependencyProperty.UnsetValue) { return null; }

            if (values[0] is SingleEntry)
            {
                var availableClasses = new List<Class>();
                var Entry = values[0] as SingleEntry;
                if (Entry.Round != null)
                {
                    if (Entry.Type == EntryType.NO)
                    {
                        Entry.Round.Event.EventsClasses.Where(evcl => evcl.Class.FitInCompetitor(Entry.Competitor)).ForEach((evcl) =>
                        {
                            availableClasses.Add(evcl.Class);
                        });
                    }
                    else if (Entry.Type == EntryType.OC)
                    {
                        Entry.Round.Event.EventsClasses.Where(evcl => evcl.Class.Gender == Entry.Competitor.Gender || evcl.Class.Gender == Gender.Mixed).ForEach((evcl) =>
                        {
                            availableClasses.Add(evcl.Class);
                        });
                    }
                    else
                    {
                        Entry.Round.Event.EventsClasses.ToList().ForEach((evcl) =>
                        {
                            availableClasses.Add(evcl.Class);
                        });
                    }
                }
                // The entry's current class is added if the filter dropped it, so the selector can
                // still show the present value. An entry without a round gets a list holding just
                // that class.
                if (Entry.Class != null)
                {
                    if (!availableClasses.Contains(Entry.Class)) { availableClasses.Add(Entry.Class); }
                }
                // A new view is built on each conversion.
                return new ListCollectionView(availableClasses);
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
