/*
 * Maps subevents between the Subevent entity and its network JSON DTO. GetEntity looks the entity
 * up in the serie by ObjID, copies base data and then only the non-null DTO fields, resolving
 * Competition, Parent and Child from their Guid IDs. ToNetworkJsonSubevent turns those references
 * back into IDs, which are null when unset.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonSubeventExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonSubevent dto, Serie serie)
        {
            norririo.competition.Subevent entity = NetworkJsonExtensions.GetSubevent(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            if (dto.CompetitionID != null)
                entity.Competition = NetworkJsonExtensions.GetCompetition(serie, (Guid)dto.CompetitionID);
            // Parent and Child are both resolved through GetEvent against the same serie.
            if (dto.ParentEventID != null)
                entity.Parent = NetworkJsonExtensions.GetEvent(serie, (Guid)dto.ParentEventID);
            if (dto.ChildEventID != null)
                entity.Child = NetworkJsonExtensions.GetEvent(serie, (Guid)dto.ChildEventID);
            // Order is cast to Int32 only when present, so a missing Order keeps the entity's
            // current value.
            if (dto.Order != null)
                entity.Order = (Int32)dto.Order;

            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }

        public static NetworkJsonCompetition.NetworkJsonSubevent ToNetworkJsonSubevent(this Subevent sev)
        {
            if (sev is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonSubevent
            {
                ObjID = sev.ObjId,
                BradatroId = sev.BradaTroId,
                GenericJsonStoreContent=sev.GenericJsonStoreContent,

                CompetitionID = sev.Competition is null ? null : (Guid?)sev.Competition.ObjId,
                ChildEventID = sev.Child is null ? null : (Guid?)sev.Child.ObjId,
                ParentEventID = sev.Parent is null ? null : (Guid?)sev.Parent.ObjId,
                Order = sev.Order,
            };
            return dto;
        }
    }
}
