/*
 * Maps a competitor fee item, the record of one fee item charged to one competitor with its
 * payment state, to and from its network JSON DTO. GetEntity fetches the record by ObjID through
 * the serie and links the competitor and fee item by id. ToNetworkJsonCompetitorFeeItem writes
 * those links back as ObjIds.
 */
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonCompetitorFeeItemExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonCompetitorFeeItem dto, Serie serie)
        {
            CompetitorFeeItem e =
                serie.GetCompetitorFeeItem(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            if (dto.CompetitorID != null)
            {
                // The record itself is fetched with true, but both references are looked up with
                // false. What the flag changes is decided inside Serie.
                e.Competitor = serie.GetCompetitor(dto.CompetitorID.Value, false);
            }
            if (dto.FeeItemID != null)
            {
                e.FeeItem = serie.GetFeeItem(dto.FeeItemID.Value, false);
            }

            // Payment fields are always overwritten from the DTO, with no null check.
            e.AmountPayed = dto.AmountPayed;
            e.IsPayed = dto.IsPayed;
           
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonCompetitorFeeItem ToNetworkJsonCompetitorFeeItem(this CompetitorFeeItem cfi)
        {
            if (cfi == null) return null;

            NetworkJsonCompetition.NetworkJsonCompetitorFeeItem dto = new NetworkJsonCompetition.NetworkJsonCompetitorFeeItem()
            {
                ObjID = cfi.ObjId,
                BradatroId = cfi.BradaTroId,
                GenericJsonStoreContent = cfi.GenericJsonStoreContent,
            };

            // A missing competitor or fee item leaves the matching id unset in the DTO.
            if (cfi.Competitor != null)
            {
                dto.CompetitorID = cfi.Competitor.ObjId;
            }
            if (cfi.FeeItem != null)
            {
                dto.FeeItemID = cfi.FeeItem.ObjId;
            }

            dto.AmountPayed = cfi.AmountPayed;
            dto.IsPayed = cfi.IsPayed;
            
            return dto;
        }
    }
}
