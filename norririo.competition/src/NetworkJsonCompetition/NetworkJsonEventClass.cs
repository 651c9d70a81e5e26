/*
 * Carries the link between an event and a class, with its per-class limits, and applies it back
 * onto a Serie. The constructor flattens the Competition, Event and Class references to Guids.
 * getEntity resolves the local link by ObjID and re-points each reference whose ID is present.
 * When the event changes, it moves the link off its previous event. It copies the nullable values
 * only when they are set and ends with UpdateNavigation.
 */
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonEventClass : NetworkJsonEntity
    {
        public NetworkJsonEventClass():base()
        {
        }

        public NetworkJsonEventClass(EventsClasses c) : base(c)
        {
            if (c.Competition != null)
            {
                this.CompetitionID = c.Competition.ObjId;
            }
            if (c.Event != null)
            {
                this.EventID = c.Event.ObjId;
            }
            if (c.Class != null)
            {
                this.ClassID = c.Class.ObjId;
            }
            this.Best = c.Best;
            this.Worst = c.Worst;
            this.MinValue = c.MinValue;

            this.Weight = c.Weight;
            this.Height = c.Height;
            this.Wind = c.Wind;
        }

        public System.Nullable<System.Guid> CompetitionID { get; set; }
        public System.Nullable<System.Guid> EventID { get; set; }
        public System.Nullable<System.Guid> ClassID { get; set; }
        public System.Nullable<System.Double> Best { get; set; }
        public System.Nullable<System.Double> Worst { get; set; }
        public System.Nullable<System.Double> MinValue { get; set; }

        public System.Nullable<System.Decimal> Weight { get; set; }
        public System.Nullable<System.Decimal> Height { get; set; }
        public System.Nullable<System.Boolean> Wind { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            var c = GetEventsClasses(serie, this.ObjID);

            this.SetBaseData(c);

            if (this.CompetitionID != null)
            {
                c.Competition = GetCompetition(serie, this.CompetitionID.Value);
            }

            if (this.ClassID != null)
            {
                c.Class = GetClass(serie, this.ClassID.Value);
            }

            // Example: link L sits in event A's EventsClasses and the payload names event B. L is
            // removed from A's list before its Event becomes B, so A no longer lists it. If the
            // payload names A again, nothing is removed.
            if (this.EventID != null)
            {
                var xxx = GetEvent(serie, this.EventID.Value);

                if (c.Event != null && c.Event != xxx)
                {
                    c.Event.EventsClasses?.Remove(c);
                }
                c.Event = GetEvent(serie, this.EventID.Value); 
            }

            // Best, Worst, MinValue, Weight, Height and Wind follow one rule: a null in the
            // payload keeps the local value.
            if (this.Best != null)
            {
                c.Best = this.Best.Value;
            }

            if (this.Worst != null)
            {
                c.Worst = this.Worst.Value;
            }

            if (this.MinValue != null)
            {
                c.MinValue = this.MinValue.Value;
            }

            if (this.Weight != null)
            {
                c.Weight = this.Weight.Value;
            }

            if (this.Height != null)
            {
                c.Height = this.Height.Value;
            }

            if (this.Wind != null)
            {
                c.Wind = this.Wind.Value;
            }

            c.UpdateNavigation();

            return c;
        }
    }
}
