/*
 * Carries a RoundSquad's round and squad references as ObjId Guids, together with its state, time
 * and date override. getEntity applies them back to the Serie's RoundSquad with the same ObjID.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRoundSquad : NetworkJsonEntity
    {
        public NetworkJsonRoundSquad()
        {
        }

        public NetworkJsonRoundSquad(RoundSquad r)
            : base(r)
        {
            if (r.Round != null)
            {
                RoundId = r.Round.ObjId;
            }

            if (r.SquadStart != null)
            {
                this.SquadId = r.SquadStart.ObjId;
            }

            this.State = r.State;

            this.Time = r.Time;
            this.DateOverride = r.DateOverride;
        }

        public Guid? RoundId { get; set; }
        public Guid? SquadId { get; set; }
        /// <summary>
        /// These are nullable here so that getEntity can tell an absent value apart from a set one.
        /// </summary>
        public RoundState? State { get; set; }
        public TimeSpan? Time { get; set; }
        public DateTime? DateOverride { get; set; }


        public override EntityBase getEntity(Serie serie)
        {
            RoundSquad e = NetworkJsonCompetition.GetRoundSquad(serie, this.ObjID);

            SetBaseData(e);

            if (RoundId != null)
            {
                e.Round = NetworkJsonCompetition.GetRound(serie, RoundId.Value);
            }
            if (SquadId != null)
            {
                e.SquadStart = NetworkJsonCompetition.GetSquad(serie, SquadId.Value);
            }

            // State and Time are applied only when non-null, so a null keeps the entity's value.
            // DateOverride, by contrast, is always copied, so a null clears it.
            if (this.Time != null)
            {
                e.Time = this.Time.Value;
            }
            e.DateOverride = this.DateOverride;
            if (this.State != null)
            {
                e.State = this.State.Value;
            }
            e.UpdateNavigation();

            return e;
        }
    }
}
