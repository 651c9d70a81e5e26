/*
 * Builds the timetable export of a competition: single events, each with its rounds, and combined
 * events, both ordered by their event Order. GenerationDt yields the current tick count at each
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Timetable
    {
        [XmlAttribute(AttributeName = "GenerationDt")]
        public string GenerationDt { get { return DateTime.Now.Ticks.ToString(); } set { } }


        public List<OT_Single_Event> Events { get; set; }

        public List<OT_Combined_Event> Combined { get; set; }

        /// <summary>
        /// The parameterless constructor also starts with empty lists, so a hand-built timetable
        /// has empty rather than null collections.
        /// </summary>
        public OT_Timetable()
        {
            this.Events = new List<OT_Single_Event>();
            this.Combined = new List<OT_Combined_Event>();
        }

        public OT_Timetable(Competition comp)
        {
            this.Events = new List<OT_Single_Event>();

            foreach(var e in comp.Events.Where(e => resources.Helper.EventTypeHelper.isSingleEvent(e.Type)).OrderBy(e => e.Order))
            {
                this.Events.Add(new OT_Single_Event(e));
            }

            this.Combined = new List<OT_Combined_Event>();

            // Combined events are only those of type Multi; each carries just the base event data,
            // since OT_Combined_Event adds no members.
            foreach(var e in comp.Events.Where(e => e.Type == Dradetra.Athletics.Enums.EventType.Multi).OrderBy(e => e.Order))
            {
                this.Combined.Add(new OT_Combined_Event(e));
            }
        }
    }

    public class OT_Combined_Event : OT_Event
    {
        public OT_Combined_Event()
        {

        }

        public OT_Combined_Event(Event ev) : base(ev)
        {


        }


    }

    public class OT_Single_Event : OT_Event
    {
        public List<OT_Round> Rounds
        {
            get; set;
        }


        public OT_Single_Event()
        {
            this.Rounds = new List<OT_Round>();
        }


        public OT_Single_Event(Event ev) : base(ev)
        {
            this.Rounds = new List<OT_Round>();

            // Rounds are ordered by date, then by time within the same day.
            foreach(var r in ev.Rounds.OrderBy(r => r.Date).ThenBy(r => r.Time))
            {
                this.Rounds.Add(new OT_Round(r));
            }
        }
    }
}
