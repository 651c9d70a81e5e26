/*
 * Maps timeslots between the Timeslot entity and its network JSON DTO. GetEntity finds the entity
 * in the serie by ObjID, copies base data and then only the non-null DTO fields, resolving Round
 * from its Guid ID. ToNetworkJsonTimeslot reduces Round to its ObjId.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonTimeslotExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonTimeslot dto, Serie serie)
        {
            norririo.competition.Timeslot entity = NetworkJsonExtensions.GetTimeslot(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            if (dto.RoundId != null)
                entity.Round = NetworkJsonExtensions.GetRound(serie, (Guid)dto.RoundId);
            // Time and State are nullable in the DTO and are cast to TimeSpan and to the
            // RoundState enum only when present, so absent values keep the entity's current ones.
            if (dto.Time != null)
                entity.Time = (TimeSpan)dto.Time;
            if (dto.Name != null)
                entity.Name = dto.Name;
            if (dto.State != null)
                entity.State = (Dradetra.Athletics.Enums.RoundState)dto.State;

            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }

        public static NetworkJsonCompetition.NetworkJsonTimeslot ToNetworkJsonTimeslot(this Timeslot r)
        {
            if (r is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonTimeslot
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent=r.GenericJsonStoreContent,

                RoundId = r.Round is null ? null : (Guid?)r.Round.ObjId,
                Name = r.Name,
                State = r.State,
                Time = r.Time == null ? null : (TimeSpan?)r.Time,
            };
            return dto;
        }
    }
}
