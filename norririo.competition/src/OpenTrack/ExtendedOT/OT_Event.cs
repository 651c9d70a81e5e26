/*
 * Copies an Event's name, event code, object ID and class text into a flat object with settable
 * properties.
 */
using System;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Event
    {
        public string Name { get; set; }
        public string GMS_ID { get; set; }
        public Guid ID { get; set; }
        public string Class { get; set; }
        public OT_Event()
        {

        }
        public OT_Event(Event ev)
        {
            Name = ev.Name;
            GMS_ID = ev.EventCode;
            ID = ev.ObjId;
            // OT_Heat uses the same arguments, so the class text matches between events and heat
            // full names.
            Class = ev.getClassesString(false,false,true);
               
        }
    }
}
