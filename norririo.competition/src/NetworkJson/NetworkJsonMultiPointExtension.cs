/*
 * Converts multi-points between the domain model and network JSON. GetEntity finds the point in
 * the serie by ObjID, applies the base data and the three optional entry links, then always
 * overwrites Points and calls UpdateNavigation. ToNetworkJsonMultiPoint turns each link into its
 * ObjId, or null when unset.
 */
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonMultiPointExtension
    {
        public static norririo.resources.EntityBase GetEntity(this NetworkJsonMultiPoint dto, Serie serie)
        {
            MultiPoint multiPoint = serie.GetMultiPoint(dto.ObjID);
            dto.SetBaseData(multiPoint);

            // Each link is set only when its ID is present, so a missing ID keeps the current
            // link. MultiEntry and MultiEntryChild are both resolved through GetMultiEntry.
            if (dto.MultiEntryId != null) { multiPoint.MultiEntry = serie.GetMultiEntry(dto.MultiEntryId.Value); }
            if (dto.SingleEntryId != null) { multiPoint.SingleEntry = serie.GetSingleEntry(dto.SingleEntryId.Value); }
            if (dto.MultiEntryChildId != null) { multiPoint.MultiEntryChild = serie.GetMultiEntry(dto.MultiEntryChildId.Value); }
            multiPoint.Points = dto.Points;

            multiPoint.UpdateNavigation();

            return multiPoint;
        }

        public static NetworkJsonMultiPoint ToNetworkJsonMultiPoint(this MultiPoint m) 
        {
            // A null point gives a null DTO.
            if (m == null) {return null;}
            var dto = new NetworkJsonMultiPoint()
            {
                ObjID = m.ObjId,
                BradatroId = m.BradaTroId,
                GenericJsonStoreContent = m.GenericJsonStoreContent,

                MultiEntryId = m.MultiEntry?.ObjId,
                SingleEntryId = m.SingleEntry?.ObjId,
                MultiEntryChildId = m.MultiEntryChild?.ObjId,
                Points = m.Points
            };

            return dto;
        }

    }
}
