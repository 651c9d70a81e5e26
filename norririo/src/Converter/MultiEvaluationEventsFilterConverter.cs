/*
 * Filters the event list in values[0] down to multi events. If the third value is an
 * AlternativeEvaluation, only multi events whose Short code appears among the stored evaluation
 * events for that evaluation's Code are kept; all multi events are kept when none are stored. Any
 * other third value gives null. With two or fewer values, every multi event is returned as a list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using MoreLinq;
using norririo.competition;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using Event = norririo.competition.Event;

namespace norririo.Converter
{
    public class MultiEvaluationEventsFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(v => v == System.Windows.DependencyProperty.UnsetValue))
            {
                return null;
            }
            if (values.Count() > 2)
            {
                if (values[2] is AlternativeEvaluation)
                {
                    AlternativeEvaluation ae = values[2] as AlternativeEvaluation;

                    // DistinctBy keeps one evaluation event per Event code. Both queries are
                    // deferred, so the store is read again each time they are enumerated,
                    // including by Count().
                    IEnumerable<EvaluationEvent> multichilds = StaticJsonStore.JEvaluationEvents.Values
                        .Where(jee => jee.Multi == ae.Code)
                        .DistinctBy(jee => jee.Event);

                    IEnumerable < Event > allEvents = ((ObservableList<Event>) values[0])
                        .Where(e => e.Type == EventType.Multi);
                    if (multichilds.Count() == 0)
                    {
                        return allEvents;
                    }
                    return allEvents.Where(e => multichilds
                        .Select(mc => mc.Event)
                        .Contains(e.Short));
                }
                return null;
            }
            return ((ObservableList<Event>)values[0]).Where(e => e.Type == EventType.Multi).ToList();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
