/*
 * Carries a subevent, the ordered link from a parent event to a child event, and applies it onto a
 * Serie. The constructor reduces Competition, Parent and Child to Guids. getEntity resolves the
 * subevent by ObjID, re-points each reference whose ID is present, copies Order when it is set,
 * then calls UpdateNavigation.
 */
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSubevent : NetworkJsonEntity
    {
        public NetworkJsonSubevent()
            : base()
        {
        }

        public NetworkJsonSubevent(Subevent sev)
            : base(sev)
        {
            if (sev.Competition != null)
            {
                this.CompetitionID = sev.Competition.ObjId;
            }
            if (sev.Child != null)
            {
                this.ChildEventID = sev.Child.ObjId;
            }
            if (sev.Parent != null)
            {
                this.ParentEventID = sev.Parent.ObjId;
            }
            this.Order = sev.Order;
        }

        public System.Nullable<System.Guid> CompetitionID { get; set; }
        public System.Nullable<System.Guid> ParentEventID { get; set; }
        public System.Nullable<System.Guid> ChildEventID { get; set; }
        public System.Nullable<System.Int32> Order { get; set; }

        /// <summary>
        /// A null ID or Order leaves the corresponding local value in place, so this payload never
        /// unsets the parent or child link. Removal goes through the event side, where
        /// NetworkJsonEvent detaches subevents missing from its lists.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            var e = GetSubevent(serie, this.ObjID);

            this.SetBaseData(e);

            if (this.CompetitionID != null)
            {
                e.Competition = GetCompetition(serie,
                    this.CompetitionID.Value);
            }

            if (this.ParentEventID != null)
            {
                e.Parent = GetEvent(serie, this.ParentEventID.Value);
            }

            if (this.ChildEventID != null)
            {
                e.Child = GetEvent(serie, this.ChildEventID.Value);
            }

            if (this.Order != null)
            {
                e.Order = this.Order.Value;
            }

            e.UpdateNavigation();

            return e;
        }
    }
}
