/*
 * Keeps the list of stored event definitions and rebuilds it from a JSON object. BuildObject reads
 * each entry of the "Values" array into a new Event and returns a fresh JsonEvents instance; the
 * instance it is called on is not changed. The read-only filter properties run over Values each
 * time they are read and return a new list. They classify events with the type helpers, sometimes
 * combined with the evaluation type. Because these properties are marked JsonIgnore, only Values
 * is written out by Newtonsoft serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.resources;
using norririo.resources.Helper;
using Newtonsoft.Json.Linq;
using norririo.jsondata;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.competition.Helper;

namespace norririo.jsondata
{
    [Serializable]
    public class JsonEvents : JsonSettings
    {
        public JsonEvents()
        {
            FullTypeSerialization = false;
            Values = new ObservableList<Event>();
        }

        private ObservableList<Event> _values;
        /// <summary>
        /// Assigning a new list raises a change notification for "Values". Adding to or removing
        /// from the existing list does not pass through this setter.
        /// </summary>
        public ObservableList<Event> Values
        {
            get
            {
                return _values;
            }

            set
            {
                _values = value;
                Notify("Values");
            }
        }

        /// <summary>
        /// Expects a "Values" array at the top level of the object. If that key is missing,
        /// Children() is called on null and throws. Type and EvaluationType must hold enum member
        /// names; Enum.Parse throws on a missing or unknown name, and the whole load stops.
        /// </summary>
        public override object BuildObject(JObject o)
        {
            JsonEvents r = new JsonEvents();
            StringBuilder sb = new StringBuilder();

            foreach (var j in o["Values"].Children())
            {
                Event c = new Event();
                c.BradaTroId = (string)j["BradaTroId"];
                c.Shortname = (string)j["Shortname"];
                c.Longname = (string)j["Longname"];
                c.ShortnameInternational = (string)j["ShortnameInternational"];
                c.Type = (EventType)Enum.Parse(typeof(EventType), (string)j["Type"]);
                c.Order = JsonHelper.ParseInt32(j["Order"]);
                c.strTypeMeasure = (string)j["strTypeMeasure"];
                c.RelayMembers = JsonHelper.ParseInt32(j["RelayMembers"]);
                c.IsRelayEvent = JsonHelper.ParseBool(j["IsRelayEvent"]);
                c.EvaluationType = (EvaluationType)Enum.Parse(typeof(EvaluationType), (string)j["EvaluationType"]);
                c.Length = JsonHelper.ParseDouble(j["Length"]);
                c.Wind = JsonHelper.ParseBool(j["Wind"]);
                c.ParentId = (string)j["ParentId"];
                // The JSON keys here are "Tries" and "CountedTries", not the property names, so
                // JSON written from the property names would not fill these two values through
                // this reader.
                c.DefaultTries = JsonHelper.ParseInt32(j["Tries"]);
                c.DefaultCountedTries = JsonHelper.ParseInt32(j["CountedTries"]);
                c.Duration = JsonHelper.ParseNullableTimeSpan(j["Duration"]);
                c.TriesOptions = JsonHelper.ParseIntArray(j["TriesOptions"]);
                c.CountedTriesOptions = JsonHelper.ParseIntArray(j["CountedTriesOptions"]);
                c.ExecutionInfo = (string)j["ExecutionInfo"];

                r.Values.Add(c);

                sb.Append("Created Event ");
                sb.Append(c.Longname);
                sb.Append(Environment.NewLine);
            }
            return r;

        }

        /// <summary>
        /// Replaces the list rather than clearing it. This raises the Values notification, and any
        /// code still holding the old list keeps it.
        /// </summary>
        public override void Init()
        {
            Values = new ObservableList<Event>();
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> SingleEvents
        {
            get
            {
                // Every filter property returns a new List on each read. Adding to or removing
                // from that list leaves Values untouched, but its items are the same Event objects
                // that Values holds.
                return Values.Where(e => EventTypeHelper.isSingleEvent(e.Type)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> SingleEventsWithoutEndurance
        {
            get
            {
                // An event is included only if it counts as a single event and is not an endurance
                // event, so this list is a subset of SingleEvents.
                return Values.Where(e => !EventTypeHelper.isEndurance(e.Type) && EventTypeHelper.isSingleEvent(e.Type) ).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> SingleEventsWithoutKiLa
        {
            get
            {
                // Uses the evaluation type together with the event type, so two events of the same
                // type can fall on different sides of this filter.
                return Values.Where(e => EventAndEvaluationTypeHelper.IsSingleEventWithoutKiLa(e.Type, e.EvaluationType)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> SingleEventsWithoutEnduranceAndKiLa
        {
            get
            {
                return Values.Where(e => !EventTypeHelper.isEndurance(e.Type) && EventAndEvaluationTypeHelper.IsSingleEventWithoutKiLa(e.Type, e.EvaluationType)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> MultiEvents
        {
            get
            {
                // Uses an exact match on EventType.Multi, unlike the helper-based filters.
                return Values.Where(e => e.Type == EventType.Multi).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> TeamEvents
        {
            get
            {
                return Values.Where(e => EventTypeHelper.isTeamEvent(e.Type)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> TeamEventsWithoutKiLa
        {
            get
            {
                return Values.Where(e => EventTypeHelper.isTeamEventWithoutKiLa(e.Type)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> MultiTeamEvents
        {
            get
            {
                // Uses an exact match on EventType.MultiTeam, so it is not affected by the
                // TeamEvents helper check.
                return Values.Where(e => e.Type == EventType.MultiTeam).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> EnduranceEvents
        {
            get
            {
                return Values.Where(e => EventTypeHelper.isEndurance(e.Type)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> KiLaTeamEvents
        {
            get
            {
                return Values.Where(e => EventTypeHelper.isKilaTeamEvent(e.Type)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> KiLaSingleEvents
        {
            get
            {
                // Like KiLaMultiEvents, this filter depends on both Type and EvaluationType.
                return Values.Where(e => EventAndEvaluationTypeHelper.IsKiLaSingleEvent(e.Type, e.EvaluationType)).ToList();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public List<Event> KiLaMultiEvents
        {
            get
            {
                return Values.Where(e => EventAndEvaluationTypeHelper.IsKiLaMultiEvent(e.Type, e.EvaluationType)).ToList();
            }
        }
    }
}
