/*
 * Lists pairs of a KiLa team JSON event and one of its JSON event classes that the competition
 * does not yet contain. The event list, the event-class list and the EventsClasses list are picked
 * from the multi-binding values by type. All three must be present, otherwise an empty list is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.JsonHelper;
using norririo.jsondata;
using norririo.resources.Helper;

namespace norririo.Converter
{
    public class PossibleNewKiLaTeamEventsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            List<JsonEventAndEventClassItem> retVal = new List<JsonEventAndEventClassItem>();

            if (values == null)
            {
                return retVal;
            }

            IList<jsondata.Event> events = values.OfType<IList<jsondata.Event>>().FirstOrDefault();
            IList<jsondata.EventClass> classes = values.OfType<IList<jsondata.EventClass>>().FirstOrDefault();
            IList<EventsClasses> competitionEventsClasses = values.OfType<IList<EventsClasses>>().FirstOrDefault();


            if (events != null && classes != null && competitionEventsClasses != null)
            {
                var kiLaJsonEvents = events.Where(je => EventTypeHelper.isKilaTeamEvent(je.Type)).ToList();

                // Entries with a null Event are dropped here, so the later comparison can read
                // cec.Event.Short directly.
                var kiLaCompetitionEventsClasses = competitionEventsClasses.Where(cec => (cec.Event != null)
                    && EventTypeHelper.isKilaTeamEvent(cec.Event.Type)).ToList();

                // Each KiLa team event is paired with every matching class, so one event can
                // produce several items.
                foreach (var kiLaJsonEvent in kiLaJsonEvents)
                {
                    // A pair is skipped only when an existing entry matches both the event short
                    // and the class short. Example: with existing (T1, H10) and JSON classes (T1,
                    // H10) and (T1, D10), only D10 is offered.
                    foreach (var jsonEventClass in classes.Where(jec => kiLaJsonEvent.Shortname == jec.EventCode
                    && !kiLaCompetitionEventsClasses.Any(cec => string.Equals(cec.Event.Short, jec.EventCode, System.StringComparison.Ordinal) 
                        && string.Equals(cec.Class.Short, jec.ClassCode, System.StringComparison.Ordinal))))
                    {
                        retVal.Add(new JsonEventAndEventClassItem()
                        {
                            Event = kiLaJsonEvent,
                            Class = jsonEventClass
                        });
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
