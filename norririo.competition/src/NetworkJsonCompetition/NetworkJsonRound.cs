/*
 * Converts a Round into a record that holds ids for its event, heat groups, timeslots, round
 * squads and entries, and applies such a record back to the round found by ObjID in a Serie.
 * getEntity records an event change in triggerGenerateSingleRounds and copies the scalars that
 * arrived with a value. It detaches local heat groups, round squads and timeslots whose ids are
 * absent from the incoming lists. A heat group tied to a squad round or timeslot in the Started
 * state is kept even when its id is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRound : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonRound() : base()
        {
        }

        public NetworkJsonRound(Round r) : base(r)
        {
            if (r.Event != null) EventID = r.Event.ObjId;
            HeatGroups = new List<Guid>();
            if (r.HeatGroups != null && r.HeatGroups.Count > 0)
            {
                foreach (HeatGroup hg in r.HeatGroups)
                {
                    HeatGroups.Add(hg.ObjId);
                }
            }

            Timeslots = new List<Guid>();
            if (r.Timeslots != null && r.Timeslots.Count > 0)
            {
                foreach (Timeslot t in r.Timeslots)
                {
                    Timeslots.Add(t.ObjId);
                }
            }
            RoundSquads = new List<Guid>();
            if (r.RoundSquads != null && r.RoundSquads.Count > 0)
            {
                foreach (RoundSquad t in r.RoundSquads)
                {
                    RoundSquads.Add(t.ObjId);
                }
            }
            Entries = new List<Guid>();
            if (r.Entries != null && r.Entries.Any())
            {
                foreach (var e in r.Entries)
                {
                    Entries.Add(e.ObjId);
                }
            }

            // CurrentClient is always written back in getEntity, so the record overrides whichever
            // client the round held.
            ClientGuid = r.CurrentClient;
            Name = r.Name;

            Tries = r.Tries;
            CountedTries = r.CountedTries;
            Type = r.Type;
            State = r.State;
            Date = r.Date;
            Time = r.Time;
            EndTime = r.EndTime;
            BestOfHeat = r.BestofHeat;
            Fastest = r.Fastest;
            MinCompetitors = r.MinCompetitors;
            MinValue = r.MinValue;
        }
        #endregion

        #region Properties
        public Guid ClientGuid { get; set; }
        public List<Guid> HeatGroups { get; set; }
        public List<Guid> Timeslots { get; set; }
        public List<Guid> RoundSquads { get; set; }
        public List<Guid> Entries { get; set; }

        public Guid? EventID { get; set; }
        public RoundType? Type { get; set; }
        public RoundState? State { get; set; }
        public DateTime? Date { get; set; }
        public TimeSpan Time { get; set; }
        public TimeSpan EndTime { get; set; }
        public int? BestOfHeat { get; set; }
        public int? Fastest { get; set; }
        public int? MinCompetitors { get; set; }
        public double? MinValue { get; set; }
        public string Name { get; set; }
        public int? Tries { get; set; }
        public int? CountedTries { get; set; }
        /// <summary>
        /// This is an output of getEntity, not transferred data. It is reset to false on each call
        /// and set when the incoming event id differs from the round's current event, or when the
        /// round had no event.
        /// </summary>
        public bool triggerGenerateSingleRounds { get; set; }
        #endregion

        public override EntityBase getEntity(Serie serie)
        {
            var r = GetRound(serie, ObjID);
            triggerGenerateSingleRounds = false;
            SetBaseData(r);
            if (EventID.HasValue)
            {
                // Example: a round linked to event E1 and a record naming E2 sets the flag to
                // true; a record naming E1 leaves it false. The comparison has to run before
                // r.Event is reassigned.
                if (r.Event == null || r.Event.ObjId != EventID.Value)
                {
                    triggerGenerateSingleRounds = true;
                }
                r.Event = GetEvent(serie, EventID.Value);
            }
            if (Type.HasValue) r.Type = Type.Value;
            if (State.HasValue) r.State = State.Value;
            if (Date.HasValue)
            {
                // Date is assigned only when it differs, so an unchanged date does not go through
                // the Date setter.
                if (Date.Value != r.Date) r.Date = Date.Value;
            }
            if (Tries.HasValue) r.Tries = Tries.Value;
            if (CountedTries.HasValue) r.CountedTries = CountedTries.Value;
            if (Fastest.HasValue) r.Fastest = Fastest.Value;
            if (BestOfHeat.HasValue) r.BestofHeat = BestOfHeat.Value;
            if (MinCompetitors.HasValue) r.MinCompetitors = MinCompetitors.Value;
            if (MinValue.HasValue) r.MinValue = MinValue.Value;
            if (Time != null) r.Time = Time;
            if (EndTime != null) r.EndTime = EndTime;
            // Name is copied even when null, unlike the nullable scalars above.
            r.Name = Name;

            // Example: incoming [A] against local A and B. B is detached unless it belongs to a
            // squad whose round squad for this round is Started, or, when it has no squad, to a
            // timeslot in the Started state. A heat group with neither link is always detached.
            if (HeatGroups != null)
            {
                foreach (HeatGroup hg in r.HeatGroups.Reverse())
                {
                    if (!HeatGroups.Contains(hg.ObjId))
                    {
                        // The squad takes precedence: when a heat group has a squad, its timeslot
                        // state is not checked.
                        if (hg.Squad != null)
                        {
                            var squadRound = hg.Squad.RoundSquadForRound(r);
                            if (squadRound == null || squadRound.State != RoundState.Started)
                            {
                                hg.DeleteNavigations();
                            }
                        }
                        else if (hg.Timeslot != null)
                        {
                            if (hg.Timeslot.State != RoundState.Started)
                            {
                                hg.DeleteNavigations();
                            }
                        }
                        else
                        {
                            hg.DeleteNavigations();
                        }
                    }
                }
            }
            // A null list skips this step, while an empty list detaches every round squad, or
            // every timeslot in the next block. The constructor always sends a list, so a record
            // it built names all current children.
            if (RoundSquads != null)
            {
                foreach (RoundSquad rs in r.RoundSquads.Reverse())
                {
                    if (!RoundSquads.Contains(rs.ObjId))
                    {
                        rs.DeleteNavigations();
                    }
                }
            }
            if (Timeslots != null)
            {
                foreach (Timeslot t in r.Timeslots.Reverse())
                {
                    if (!Timeslots.Contains(t.ObjId))
                    {
                        t.DeleteNavigations();
                    }
                }
            }
            r.CurrentClient = ClientGuid;
            r.UpdateNavigation();

            return r;
        }
    }
}
