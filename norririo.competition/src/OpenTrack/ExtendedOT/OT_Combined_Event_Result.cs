/*
 * Exports a combined event with its multi-event entries, each converted to an OT_MultiEntry in the
 * order ev.MultiEntries yields them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using norririo.resources.Helper;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Combined_Event_Result : OT_Combined_Event
    {


        public List<OT_MultiEntry> Entries { get; set; }


        /// <summary>
        /// The getter returns the current tick count on every read and the setter discards input,
        /// so the value reflects serialization time.
        /// </summary>
        [XmlAttribute(AttributeName = "GenerationDt")]
        public string GenerationDt { get { return DateTime.Now.Ticks.ToString(); } set { } }

        public OT_Combined_Event_Result()
        {

        }

        public OT_Combined_Event_Result(Event ev) : base(ev)
        {
            this.Entries = new List<OT_MultiEntry>();

            foreach (var multientry in ev.MultiEntries)
            {
                this.Entries.Add(new OT_MultiEntry(multientry));
            }
        }
    }
}
