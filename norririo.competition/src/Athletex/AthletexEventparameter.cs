/*
 * Converts an EventsClasses entry to and from its Athletex parameter form. The constructor copies
 * the class id, weight and height outward, and getEntity finds or creates the matching
 * EventsClasses in the competition's serie and writes those values back.
 */
using System;
using System.Linq;
using norririo.resources;

namespace norririo.competition.Athletex
{
    public class AthletexEventparameter : AthletexObject
    {
        public string agegroupid { get; set; }
        public double? weight { get; set; }
        public double? height { get; set; }

        public AthletexEventparameter() : base() { }

        public AthletexEventparameter(EventsClasses e, resources.Helper.setStatusDelegate setStatus = null) : base(e)
        {
            if (setStatus != null) setStatus("Creating AthletexEventparameter " + e, 5);
            this.agegroupid = e.Class.ObjId.ToString();
            this.weight = (double)e.Weight;
            this.height = (double)e.Height;
        }

        public override EntityBase getEntity(Competition comp, EntityBase eb = null, resources.Helper.setStatusDelegate setStatus = null)
        {
            // Matching is by lanetid against BradaTroIds; a new entry is registered under that id
            // so later imports find it again.
            var ec = comp.Serie.EventsClasses.FirstOrDefault(x => x.BradaTroIds.Contains(this.lanetid));
            if (ec == null)
            {
                ec = new EventsClasses(comp.Serie);
                ec.Competition=comp;
                ec.BradaTroIds.AddIfNotExists(this.lanetid);
                ec.UpdateNavigation();
            }
            // A class whose BradaTroIds lack agegroupid leaves Class null.
            ec.Class = comp.Classes.FirstOrDefault(c => c.BradaTroIds.Contains(this.agegroupid));
            if (this.height != null)
                ec.Height = decimal.Parse(this.height.Value.ToString(defaultNfi), defaultNfi);
            if (this.weight != null)
                ec.Weight = decimal.Parse(this.weight.Value.ToString(defaultNfi), defaultNfi);
            return ec;
        }
    }
}
