/*
 * Imports the INFORMATION block by handing the TRACK and each CONTACTS entry the competition
 * itself as target entity; getEntity returns null because everything is written onto the
 * competition.
 */
using System.Collections.Generic;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexInformation : AthletexObject
    {
        public AthletexTrack TRACK { get; set; }
        public List<AthletexContact> CONTACTS { get; set; }

        public AthletexInformation() : base() { }

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, setStatusDelegate setStatus = null)
        {
            this.TRACK.getEntity(comp, comp);
            foreach(var c in this.CONTACTS)
            {
                c.getEntity(comp, comp);
            }
            return null;
        }
    }
}
