/*
 * Copies a HeatGroup's number, name, ID, state and time into a flat object. It also builds a
 * readable full name from the parent round and event.
 */
using System;

namespace norririo.competition.OpenTrack.ExtendedOT
{
    public class OT_Heat
    {
        public string Name { get; set; }
        public int Heatnumber { get; set; }
        public Guid ID { get; set; }
        public string HeatState { get; set; }
        public string Time { get; set; }
        public string Fullname { get; set; }


        public OT_Heat()
        {

        }
        public OT_Heat(HeatGroup hg)
        {
            Heatnumber = hg.HeatNr;
            Name = hg.Name;
            ID = hg.ObjId;
            HeatState = hg.State.ToString();
            Time = hg.Time.ToString("hh\\:mm");
            // For example, event "100m" with classes "M", round order 1 and heat 2 gives "100m M
            // Round 1 Heat 2".
            string fullname = "";
            // Reading Round.Event throws if the heat has no round or the round has no event.
            fullname+=hg.Round.Event.Name;
            fullname += " " + hg.Round.Event.getClassesString(false, false, true);
            fullname += " Round " + hg.Round.Order.ToString();
            fullname += " Heat " + hg.HeatNr.ToString();
            Fullname = fullname;
        }
    }
}
