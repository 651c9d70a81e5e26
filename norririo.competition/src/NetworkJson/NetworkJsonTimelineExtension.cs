/*
 * Maps timeline records between the Timeline entity and its network JSON DTO. GetEntity finds the
 * entity in the serie by ObjID and copies base data. It resolves IntermediateTime, SingleEntry and
 * Competitor from Guid IDs, overwrites the timing and ranking values, then refreshes navigation.
 * ToNetworkJsonTimeline does the reverse and turns references into IDs.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonTimelineExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonTimeline dto, Serie serie)
        {
            norririo.competition.Timeline entity = NetworkJsonExtensions.GetTimeline(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            if (dto.IntermediateTime != null)
                entity.IntermediateTime = NetworkJsonExtensions.GetIntermediateTime(serie, (Guid)dto.IntermediateTime);
            // Unlike the references, these scalar values are assigned without a null check, so
            // whatever the DTO carries replaces the entity's value, including null where the types
            // allow it.
            entity.AbsoluteDateTime = dto.AbsoluteDateTime;
            entity.PrecisionDateTime = dto.PrecisionDateTime;
            entity.TimeValue = dto.TimeValue;
            entity.Order = dto.Order;
            entity.TimelineType = dto.TimelineType;
            entity.Rank = dto.Rank;
            entity.Gap = dto.Gap;
            entity.RankMoveToPreviousIntermediate
                = dto.RankMoveToPreviousIntermediate;
            entity.DiffToPreviousIntermediate = dto.DiffToPreviousIntermediate;
            if (dto.SingleEntry != null)
                entity.SingleEntry = NetworkJsonExtensions.GetSingleEntry(serie, (Guid)dto.SingleEntry);
            // Lapped is copied unconditionally like the timing values above, while Competitor
            // keeps the rule that null means unchanged.
            entity.Lapped = dto.Lapped;
            if (dto.Competitor != null)
                entity.Competitor = NetworkJsonExtensions.GetCompetitor(serie, (Guid)dto.Competitor);

            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }

        public static NetworkJsonCompetition.NetworkJsonTimeline ToNetworkJsonTimeline(this Timeline tl)
        {
            if (tl is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonTimeline
            {
                ObjID = tl.ObjId,
                BradatroId = tl.BradaTroId,
                GenericJsonStoreContent=tl.GenericJsonStoreContent,

                AbsoluteDateTime = tl.AbsoluteDateTime,
                TimeValue = tl.TimeValue,
                Order = tl.Order,
                TimelineType = tl.TimelineType,
                PrecisionDateTime = tl.PrecisionDateTime,
                Gap = tl.Gap,
                Rank = tl.Rank,
                RankMoveToPreviousIntermediate = tl.RankMoveToPreviousIntermediate,
                DiffToPreviousIntermediate = tl.DiffToPreviousIntermediate,
                SingleEntry = tl.SingleEntry is null ? null : (Guid?)tl.SingleEntry.ObjId,
                IntermediateTime = tl.IntermediateTime is null ? null : (Guid?)tl.IntermediateTime.ObjId,
                Lapped = tl.Lapped,
                Competitor = tl.Competitor is null ? null : (Guid?)tl.Competitor.ObjId,
            };
            return dto;
        }
    }
}
