/*
 * Maps round data between the network JSON round DTO and the Round entity held by a Serie.
 * GetEntity looks up the round by the DTO id and writes the DTO's values into it. It prunes heat
 * groups that the DTO no longer lists, syncs the child id lists and refreshes navigation last. It
 * also sets triggerGenerateSingleRounds on the DTO when the round's event changes.
 * ToNetworkJsonRound goes the other way: it copies the scalars and builds the id lists through
 * chained private helpers that each return the same DTO.
 */
using System;
using norririo.resources;
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonRoundExtension
    {
        /// <summary>
        /// Applies the DTO to the round that serie.GetRound returns for dto.ObjID and returns that
        /// round, so the caller sees the changes on the Serie's object.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonRound dto, Serie serie)
        {
            Round eRound = serie.GetRound(dto.ObjID);
            // Reset first, so the flag only reports an event change made by this call; nothing
            // later sets it back to false.
            dto.triggerGenerateSingleRounds = false;
            dto.SetBaseData(eRound);

            if (dto.EventID != null)
            {
                // Example: the round has event A and the DTO says B, so the flag becomes true;
                // with A again it stays false; a round with no event yet also sets it.
                if (eRound.Event == null || eRound.Event.ObjId != dto.EventID.Value) dto.triggerGenerateSingleRounds = true; 
                eRound.Event = serie.GetEvent(dto.EventID.Value);
            }
            

            // A null in the DTO means "not sent", so these fields keep their current value.
            if (dto.Type != null) eRound.Type = dto.Type.Value;
            if (dto.State != null) eRound.State = dto.State.Value;
            if (dto.Date != null)
            {
                // The date is only written when it differs from the stored one.
                if (dto.Date.Value != eRound.Date) eRound.Date = dto.Date.Value;
            }
            if (dto.Tries != null) eRound.Tries = dto.Tries.Value;
            if (dto.CountedTries != null) eRound.CountedTries = dto.CountedTries.Value;
            if (dto.Fastest != null) eRound.Fastest = dto.Fastest.Value;
            if (dto.BestOfHeat != null) eRound.BestofHeat = dto.BestOfHeat.Value;
            if (dto.SetMode != null) eRound.SetSetModeFromNetwork(dto.SetMode.Value);
            if (dto.MinCompetitors != null) eRound.MinCompetitors = dto.MinCompetitors.Value;
            if (dto.MinValue != null) eRound.MinValue = dto.MinValue.Value;

            // Unlike the nullable fields above, Time, EndTime and Name are always overwritten, so
            // a null in the DTO clears them.
            eRound.Time = dto.Time;
            eRound.EndTime = dto.EndTime;
            eRound.Name = dto.Name;

            // A null HeatGroups list removes nothing; a non-null one, even empty, marks every heat
            // group whose id it lacks for removal.
            if (dto.HeatGroups != null)
            {
                // Enumerable.Reverse buffers the items before yielding them, so the loop walks a
                // snapshot of HeatGroups.
                foreach (HeatGroup heatGroup in eRound.HeatGroups.Reverse())
                {
                    if (!dto.HeatGroups.Contains(heatGroup.ObjId))
                    {
                        // A missing group tied to a squad survives only while that squad's round
                        // squad for this round is InProgress; with no round squad it is deleted.
                        if (heatGroup.Squad != null)
                        {
                            RoundSquad roundSquad = heatGroup.Squad.RoundSquadForRound(eRound);
                            if (roundSquad == null || roundSquad.State != Dradetra.Athletics.Enums.RoundState.InProgress) { heatGroup.DeleteNavigations(); }
                        }
                        else if (heatGroup.Timeslot != null)
                        {
                            // A timeslot-bound group is likewise kept only while its timeslot is
                            // InProgress; groups with neither squad nor timeslot are always
                            // deleted.
                            if (heatGroup.Timeslot.State != Dradetra.Athletics.Enums.RoundState.InProgress) { heatGroup.DeleteNavigations(); }
                        }
                        else 
                        {
                            heatGroup.DeleteNavigations();
                        }
                    }
                }
            }

            // Round squads and timeslots are synced to the DTO's id lists after the heat groups
            // have been pruned.
            eRound.RoundSquads.SyncChildCollection(dto.RoundSquads);
            eRound.Timeslots.SyncChildCollection(dto.Timeslots);

            eRound.CurrentClient = dto.ClientGuid;
            // Runs after all references and children are set, so navigation sees the final state.
            eRound.UpdateNavigation();

            return eRound;
        }

        /// <summary>
        /// Returns null for a null round. The four id lists start empty and are filled by the
        /// chained helpers, so a round without children still gives empty lists, not null.
        /// </summary>
        public static NetworkJsonCompetition.NetworkJsonRound ToNetworkJsonRound(this Round r)
        {
            if (r == null) return null;
            return new NetworkJsonCompetition.NetworkJsonRound()
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent = r.GenericJsonStoreContent,

                EventID = r.Event == null ? (Guid?)null : r.Event.ObjId,
                HeatGroups = new List<Guid>(),
                Timeslots = new List<Guid>(),
                RoundSquads = new List<Guid>(),
                Entries = new List<Guid>(),

                ClientGuid = r.CurrentClient,

                Name = r.Name,
                Tries = r.Tries,
                CountedTries = r.CountedTries,
                Type = r.Type,
                State = r.State,
                Date = r.Date,
                Time = r.Time,
                EndTime = r.EndTime,
                BestOfHeat = r.BestofHeat,
                Fastest = r.Fastest,
                MinCompetitors = r.MinCompetitors,
                MinValue = r.MinValue,
                SetMode = r.SetMode == null ? (Dradetra.Athletics.Enums.SetMode?)null : r.SetMode.Value,
            }
            .SetDtoHeatGroups(r)
            .SetDtoTimeslots(r)
            .SetDtoRoundSquads(r)
            .SetDtoEntries(r)
            ;
        }
        /// <summary>
        /// Each helper appends the ObjId of every related entity and returns the same DTO for
        /// chaining; a null or empty source leaves the list empty.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonRound SetDtoHeatGroups(this NetworkJsonCompetition.NetworkJsonRound round, Round relC) { if (relC.HeatGroups != null && relC.HeatGroups.Count > 0) { foreach (var rel in relC.HeatGroups) { round.HeatGroups.Add(rel.ObjId); } }; return round; }
        private static NetworkJsonCompetition.NetworkJsonRound SetDtoTimeslots(this NetworkJsonCompetition.NetworkJsonRound round, Round relC) { if (relC.Timeslots != null && relC.Timeslots.Count > 0) { foreach (var rel in relC.Timeslots) { round.Timeslots.Add(rel.ObjId); } }; return round; }
        private static NetworkJsonCompetition.NetworkJsonRound SetDtoRoundSquads(this NetworkJsonCompetition.NetworkJsonRound round, Round relC) { if (relC.RoundSquads != null && relC.RoundSquads.Count > 0) { foreach (var rel in relC.RoundSquads) { round.RoundSquads.Add(rel.ObjId); } }; return round; }
        /// <summary>
        /// Entries is tested with Any() rather than Count, so it only has to be enumerable.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonRound SetDtoEntries(this NetworkJsonCompetition.NetworkJsonRound round, Round relC) { if (relC.Entries != null && relC.Entries.Any() == true) { foreach (var rel in relC.Entries) { round.Entries.Add(rel.ObjId); } }; return round; }
    }
}
