/*
 * Serializes a Session's name, order, start and end dates and times, and its competition ObjId.
 * getEntity writes them back to the Serie's Session with the same ObjID before calling
 * UpdateNavigation.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSession : NetworkJsonEntity
    {
        public NetworkJsonSession()
        {
        }

        public NetworkJsonSession(Session e)
            : base(e)
        {
            if (e.Competition != null)
            {
                this.CompetitionID = e.Competition.ObjId;
            }

            this.Name = e.Name;
            this.Order = e.Order;

            this.StartTime = e.StartTime;
            this.EndTime = e.EndTime;
            this.StartDate = e.StartDate;
            this.EndDate = e.EndDate;
        }

        public Guid? CompetitionID { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// These are nullable on the wire so that getEntity can skip values that were not set.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }


        public override EntityBase getEntity(Serie serie)
        {
            Session e = null;
            e = NetworkJsonCompetition.GetSession(serie, this.ObjID);

            SetBaseData(e);

            // A null CompetitionID leaves the current competition in place.
            if (CompetitionID != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, this.CompetitionID.Value);
            }

            // Name and Order are always copied, so a null Name clears the name. Each date and time
            // below is applied only when it has a value, so those values cannot be cleared through
            // this path.
            e.Name = this.Name;
            e.Order = this.Order;
            if (this.StartTime != null)
            {
                e.StartTime = this.StartTime.Value;
            }
            if (this.EndTime != null)
            {
                e.EndTime = this.EndTime.Value;
            }
            if (this.StartDate != null)
            {
                e.StartDate = this.StartDate.Value;
            }
            if (this.EndDate != null)
            {
                e.EndDate = this.EndDate.Value;
            }

            e.UpdateNavigation();

            return e;

        }
    }
}
