/*
 * Copies a Round's name, state, ID and combined date and time into a flat object, along with one
 * OT_Heat per heat group.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Round
    {
        public string Name { get; set; }
        public string RoundState { get; set; }
        public string DateTime { get; set; }
        public List<OT_Heat> Heats { get; set; }
        public Guid ID { get; set; }
        public OT_Round()
            : base()
        {
            // The Round constructor chains here, so the list exists before heats are added.
            Heats = new List<OT_Heat>();
        }
        public OT_Round(Round rd)
            : this()
        {
            // Heats are added sorted by HeatNr, whatever order the source collection holds them
            // in.
            foreach (var hg in rd.HeatGroups.OrderBy(h => h.HeatNr)){
                Heats.Add(new OT_Heat(hg));
            }
            // The date format ends with a space, which separates the date from the time.
            DateTime = rd.Date.ToString("dd.MM.yyyy ") + rd.Time.ToString("hh\\:mm");
            RoundState = rd.State.ToString();
            Name = rd.Name;
            ID = rd.ObjId;
        }

    }
}
