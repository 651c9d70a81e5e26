/*
 * Converts squad starts between the SquadStart entity and its network JSON DTO, in both
 * directions. GetEntity looks the entity up in the serie by ObjID and applies base data. It then
 * overwrites only the fields the DTO carries, syncs round squads and prunes the entry collections
 * before refreshing navigation. ToNetworkJsonSquadStart turns references into Guid IDs. A null DTO
 * field keeps the current value, and a null ID list leaves that collection untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonSquadStartExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonSquadStart dto, Serie serie)
        {
            norririo.competition.SquadStart entity = NetworkJsonExtensions.GetSquad(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            if (dto.CompetitionID != null)
                entity.Competition = NetworkJsonExtensions.GetCompetition(serie, (Guid)dto.CompetitionID);
            if (dto.Count != null)
                entity.Count = dto.Count;
            if (dto.Name != null)
                entity.Name = dto.Name;
            if (dto.Number != null)
                entity.Number = (Int32)dto.Number;
            
            NetworkJsonExtensions.SyncChildCollection(entity.RoundSquads, dto.RoundSquads);

            if (dto.MultiEntryIDs != null)
            {
                // Reverse() here is the LINQ extension, which buffers the sequence before
                // yielding, so removing items inside the loop does not disturb the enumeration.
                foreach (var no in entity.MultiEntries.Reverse())
                {
                    // An entry is removed only when its ID is missing from the DTO and its Squad
                    // is not this entity, and no entries are added. Example: IDs [A] with entries
                    // A, B (Squad is this entity) and C (Squad is another) keeps A and B and
                    // removes C. An empty list removes every entry that does not point at this
                    // entity.
                    if (!dto.MultiEntryIDs.Contains(no.ObjId) && no.Squad != entity)
                        entity.MultiEntries.Remove(no);
                }
            }
            if (dto.SingleEntryIDs != null)
            {
                foreach (var no in entity.SingleEntries.Reverse())
                {
                    if (!dto.SingleEntryIDs.Contains(no.ObjId) && no.Squad != entity)
                        entity.SingleEntries.Remove(no);
                }
            }
            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }

        public static NetworkJsonCompetition.NetworkJsonSquadStart ToNetworkJsonSquadStart(this SquadStart s)
        {
            if (s is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonSquadStart
            {
                ObjID = s.ObjId,
                BradatroId = s.BradaTroId,
                GenericJsonStoreContent=s.GenericJsonStoreContent,

                CompetitionID = s.Competition is null ? null : (Guid?)s.Competition.ObjId,
                Count = s.Count,
                Name = s.Name,
                Number = s.Number,

                RoundSquads = new List<Guid>()
            };
            if (s.RoundSquads != null && s.RoundSquads.Count > 0)
            {
                foreach ( var no in s.RoundSquads)
                {
                    dto.RoundSquads.Add(no.ObjId);
                }
            }

            // The ID lists are always created, empty when there are no children, so GetEntity on
            // the receiving side prunes instead of skipping. A null CompetitionID, by contrast, is
            // read there as no change.
            dto.SingleEntryIDs = new List<Guid>();
            if (s.SingleEntries != null && s.SingleEntries.Count > 0)
            {
                foreach (var no in s.SingleEntries)
                {
                    dto.SingleEntryIDs.Add(no.ObjId);
                }
            }

            dto.MultiEntryIDs = new List<Guid>();
            if (s.MultiEntries != null && s.MultiEntries.Count > 0)
            {
                foreach (var no in s.MultiEntries)
                {
                    dto.MultiEntryIDs.Add(no.ObjId);
                }
            }
            return dto;
        }
    }
}
