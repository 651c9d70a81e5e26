/*
 * Carries a Timeslot's name, state, time and round ObjId through JSON, and getEntity applies them
 * to the Serie's Timeslot with the same ObjID.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTimeslot : NetworkJsonEntity
    {
        public NetworkJsonTimeslot()
        {
        }

        public NetworkJsonTimeslot(Timeslot r)
            : base(r)
        {
            if (r.Round != null)
            {
                RoundId = r.Round.ObjId;
            }

            this.Name = r.Name;
            this.State = r.State;

            this.Time = r.Time;
        }

        public Guid? RoundId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// This is nullable on the wire so that getEntity can tell an unset state from a set one.
        /// </summary>
        public RoundState? State { get; set; }
        public TimeSpan? Time { get; set; }


        public override EntityBase getEntity(Serie serie)
        {
            Timeslot e = NetworkJsonCompetition.GetTimeslot(serie, this.ObjID);

            SetBaseData(e);

            if (RoundId != null)
            {
                e.Round = NetworkJsonCompetition.GetRound(serie, RoundId.Value);
            }

            // Time, Name and State are written only when non-null, so nothing sent as null can
            // clear a value here, and the round is handled the same way.
            if (this.Time != null)
            {
                e.Time = this.Time.Value;
            }
            if (this.Name != null)
            {
                e.Name = this.Name;
            }
            if (this.State != null)
            {
                e.State = this.State.Value;
            }
            e.UpdateNavigation();

            return e;

        }
    }
}
