/*
 * Records which child events make up each multi event for each class, and uses these records to
 * mark event-class pairings or whole multi events as official. BuildObject builds a fresh instance
 * from a JObject's "Values" array, and Init replaces the list with three seeded entries. Both
 * SetOfficial overloads compare the entries' Event names against the short names of the multi
 * event's children. EvaluationEvent.Copy finds a shared event definition by name, copies it into a
 * target event and then sets the target's day.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonEvaluationEvents : norririo.resources.JsonSettings
    {
        public JsonEvaluationEvents() : base()
        {
            FullTypeSerialization = false;
            Values = new norririo.resources.ObservableList<EvaluationEvent>();
        }

        public resources.ObservableList<EvaluationEvent> Values { get; set; }

        public void Copy(competition.EventsClasses evcl)
        {
            
        }

        public override object BuildObject(JObject o)
        {
            JsonEvaluationEvents newJEvents = new JsonEvaluationEvents();
            StringBuilder sb = new StringBuilder();
            // As with the class settings, a missing "Values" property throws here, and missing
            // string properties come back as null.
            foreach (var jo in o["Values"].Children())
            {
                EvaluationEvent ee = new EvaluationEvent()
                {
                    Multi = (string)jo["Multi"],
                    Class = (string)jo["Class"],
                    Event = (string)jo["Event"],
                    MultiEventClass = (string)jo["MultiEventClass"],
                    Day = resources.Helper.JsonHelper.ParseInt32(jo["Day"]),
                    Order = resources.Helper.JsonHelper.ParseInt32(jo["Order"]),
                };
                newJEvents.Values.Add(ee);
                sb.Append("Created EvaluationEvent "); sb.Append(ee.Multi); sb.Append(":"); sb.Append(ee.Class); sb.Append(":"); sb.Append(ee.Event); sb.Append(Environment.NewLine);
            }
            return newJEvents;
        }
        
        public override void Init()
        {
            // Unlike the class settings, Init replaces the list first, so repeated calls do not
            // duplicate the seeds.
            Values = new norririo.resources.ObservableList<EvaluationEvent>();
            Values.Add(new EvaluationEvent()
            {
                Multi = "10-K",
                Class = "M",
                Event = "HOC",
                Order = 1,
                Day = 1
            });
            Values.Add(new EvaluationEvent()
            {
                Multi = "10-K",
                Class = "M",
                Event = "100",
                Order = 2,
                Day = 2
            });
            Values.Add(new EvaluationEvent()
            {
                Multi = "10-K",
                Class = "M15",
                Event = "DIS",
                Order = 3,
                Day = 3
            });
        }

        public void SetOfficial(competition.EventsClasses evcl)
        {
            var q = Values.Where(ee => ee.Multi == evcl.Event.Short && ee.Class == evcl.Class.Short);
            if (q != null && q.Count() > 0)
            {
                // Both name lists are sorted before comparison, so order does not matter but
                // counts do: children HOC, 100 match entries 100, HOC, while a third child or a
                // repeated entry makes the pairing unofficial.
                if (evcl.Event.Children.Select(ik => ik.Child.Short).OrderBy(i => i).SequenceEqual(q.Select(x => x.Event).OrderBy(i => i)))
                {
                    evcl.Official = true;
                    return;
                }
                evcl.Official = false;
                return;
            }
            evcl.Official = false;
        }

        public void SetOfficial(competition.Event multievent)
        {
            var q = Values.Where(ee => ee.Multi == multievent.Short);
            if (q == null)
            {
                multievent.Official = false;
                return;
            }
            List<competition.Class> clss = multievent.Classes;
            foreach (var cls in clss)
            {
                // Each class must have exactly as many entries as the event has children; with the
                // seeds, a "10-K" event with two children fails for class M15, which has only the
                // DIS entry.
                var c = q.Where(ev => ev.Class == cls.Short);
                if (c == null || c.Count() != multievent.Children.Count)
                {
                    multievent.Official = false;
                    return;
                }
                var children = multievent.Children;
                foreach (var ch in c)
                {
                    // The entry must name one of the children; otherwise the whole multi event
                    // becomes unofficial at the first mismatch.
                    if (!children.Select(mc => mc.Child.Short).Contains(ch.Event))
                    {
                        multievent.Official = false;
                        return;
                    }
                }
            }
            multievent.Official = true;
        }
    }

    [Serializable]
    public class EvaluationEvent
    {
        public EvaluationEvent()
        {
            Multi = "";
            MultiEventClass = "";
            Class = "";
            Event = "";
            Order = 1;
            Day = 1;
        }

        public string Multi { get; set; }
        public string Class { get; set; }
        public string Event { get; set; }
        /// <summary>
        /// Order and Day are copied from the JSON but play no part in the official checks.
        /// </summary>
        public int Order { get; set; }
        public int Day { get; set; }
        public string MultiEventClass { get; set; }

        public override string ToString()
        {
            return Multi + " " + Class + " " + Event;
        }

        public void Copy(competition.Event evnew)
        {
            // The definition is looked up by case-insensitive name match, so "hoc" finds "HOC";
            // the first match is used, and the method throws when none is found.
            var e = competition.StaticJsonStore.JEvents.Values.FirstOrDefault(ee => string.Equals(ee.Shortname, Event, StringComparison.OrdinalIgnoreCase));
            if (e != null)
            {
                e.Copy(evnew);
            }
            else
            {
                throw new Exception("Couldn't find Child Event Definition!");
            }
            // Day is set last, so the target ends up with this entry's day whatever the copied
            // definition held.
            evnew.Day = Day;
        }
    }
}
