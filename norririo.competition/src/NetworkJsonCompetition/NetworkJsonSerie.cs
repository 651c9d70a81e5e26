/*
 * Carries a Serie's identity, name and communication IDs, and applies them onto a Serie, creating
 * a new one when none is given. On apply, the Communications list is the authoritative membership:
 * local communications whose IDs are missing are detached, and nothing is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSerie : NetworkJsonEntity
    {
        public NetworkJsonSerie()
            : base()
        {
        }

        public NetworkJsonSerie(Serie s)
            : base(s)
        {
            this.Name = s.Name;
            this.Communications = new System.Collections.Generic.List<System.Guid>();
            if (s.Communications != null && s.Communications.Count > 0)
            {
                foreach (var c in s.Communications)
                {
                    this.Communications.Add(c.ObjId);
                }
            }
        }

       
        public System.Nullable<System.Guid> SerieID { get; set; }
        public System.String Name { get; set; }
        public System.Collections.Generic.List<System.Guid> Communications { get; set; }
        /// <summary>
        /// Unlike the other payloads, this one works on the serie argument itself. ObjId is set
        /// from the payload after SetBaseData, so the serie takes the payload's identity. A null
        /// Communications list skips pruning; an empty one detaches all.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            if (serie == null)
            {
                serie = new Serie();
            }

            this.SetBaseData(serie);

            serie.ObjId = this.ObjID;
            serie.Name = this.Name;

            if (this.Communications != null)
            {
                foreach (var c in serie.Communications.Reverse())
                {
                    if (!this.Communications.Contains(c.ObjId))
                    {
                        c.DeleteNavigations();
                    }
                }
            }

            return serie;
        }
    }
}
