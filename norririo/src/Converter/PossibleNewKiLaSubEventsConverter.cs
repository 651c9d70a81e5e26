/*
 * Lists the KiLa single events that could still be added as sub-events of a KiLa team event. From
 * the multi-binding values it takes the first JSON event list, the first JSON event-class list,
 * and the first competition Event whose type is a KiLa team event. It then offers each JSON event
 * class of the team event's first class whose event code is not yet among the team event's
 * children and whose JSON event is a KiLa single event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.Helper;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class PossibleNewKiLaSubEventsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            List<JsonEventAndEventClassItem> retVal = new List<JsonEventAndEventClassItem>();

            // The result is never null, and missing inputs produce an empty list.
            if (values == null)
            {                
                return retVal;
            }

            // OfType selects by runtime type, so the order of the bindings does not matter. The
            // first match of each type wins.
            IList<jsondata.Event> events = values.OfType<IList<jsondata.Event>>().FirstOrDefault();
            IList<jsondata.EventClass> classes = values.OfType<IList<jsondata.EventClass>>().FirstOrDefault();
            competition.Event kiLaCompetitionTeamEvent = values.OfType<competition.Event>().FirstOrDefault(e => EventTypeHelper.isKilaTeamEvent(e.Type));
            // Only the team event's first class is considered.
            competition.Class kiLaClass = kiLaCompetitionTeamEvent?.Classes?.FirstOrDefault();

            if (events != null && classes != null)
            {
                // The list stays empty when the team event has no Children list or no class.
                if (kiLaCompetitionTeamEvent?.Children != null && kiLaClass != null)
                {
                    var kiLaEvents = events.Where(je => EventAndEvaluationTypeHelper.IsKiLaSingleEvent(je.Type, je.EvaluationType)).ToList();

                    var existingSubEvents = kiLaCompetitionTeamEvent.Children
                        .Select(ese => ese.Child)
                        .Where(ev => EventAndEvaluationTypeHelper.IsKiLaSingleEvent(ev.Type, ev.EvaluationType))
                        .ToList();

                    // The Where runs lazily inside the foreach, so the retVal check sees items
                    // already added. Example: two matching classes with EventCode "X" give one
                    // item, provided the first finds its JSON event.
                    foreach (var jsonEventClass in classes.Where(jec => string.Equals(jec.ClassCode, kiLaClass.Short, System.StringComparison.Ordinal) 
                        && !existingSubEvents.Any(ev => string.Equals(ev.Short, jec.EventCode, System.StringComparison.Ordinal))
                        && retVal.All(item => !string.Equals(item.Event?.Shortname, jec.EventCode, System.StringComparison.Ordinal))))
                    {
                        // Classes whose code has no KiLa single JSON event are dropped.
                        var jsonEvent = kiLaEvents.FirstOrDefault(jse => string.Equals(jse.Shortname, jsonEventClass.EventCode, System.StringComparison.Ordinal));
                        if (jsonEvent != null)
                        {
                            retVal.Add(new JsonEventAndEventClassItem()
                            {
                                Event = jsonEvent,
                                Class = jsonEventClass
                            });
                        }
                    }
                }
            }
            return retVal;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
