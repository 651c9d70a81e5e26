/*
 * Imports one relay member: finds or creates the RelayMember keyed by id, links it to the
 * competitor whose BradaTroIds contain aid, and sets its order from pos.
 */
using System;
using System.Linq;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class AthletexMember : AthletexObject
    {
        public string aid { get; set; }
        public string pos { get; set; }

        public AthletexMember() : base() { }

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, setStatusDelegate setStatus = null)
        {
            var rm = comp.Serie.Relaymembers.FirstOrDefault(x => x.BradaTroIds.Contains(this.id));
            if (rm == null)
            {
                rm = new RelayMember(comp.Serie);
                rm.BradaTroIds.AddIfNotExists(this.id);
                rm.UpdateNavigation();
            }
            if (!String.IsNullOrEmpty(this.aid))
            {
                // An aid without a matching competitor sets Competitor to null.
                rm.Competitor = comp.Competitors.FirstOrDefault(c => c.BradaTroIds.Contains(this.aid));
            }
            if (!String.IsNullOrEmpty(this.pos))
            {
                // pos must be integer text such as "2"; int.Parse throws on anything else.
                rm.Order = int.Parse(this.pos);
            }
            rm.UpdateNavigation();
            return rm;
        }
    }
}
