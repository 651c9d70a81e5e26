/*
 * Maps a FeeItem to and from its network JSON form. The owning competition is reduced to its ObjId
 * and resolved again through the Serie when the DTO is applied, followed by UpdateNavigation.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonFeeItemExtension
    {
        public static NetworkJsonFeeItem ToNetworkJsonFeeItem(this FeeItem fi)
        {
            if (fi == null)
                return null;
            NetworkJsonFeeItem nfi = new NetworkJsonFeeItem
            {
                ObjID = fi.ObjId,
                BradatroId = fi.BradaTroId,
                GenericJsonStoreContent = fi.GenericJsonStoreContent,
                Value = fi.Value,
                Name = fi.Name,
                FeeItemType = fi.FeeItemType, 
                Competition =  fi.Competition?.ObjId,
            };

            return nfi;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonFeeItem dto, Serie serie)
        {
            var fi = serie.GetFeeItem(dto.ObjID);
            dto.SetBaseData(fi);
            // Value, Name and FeeItemType are overwritten unconditionally, so empty DTO fields
            // replace the existing ones. Only Competition is kept when its id is missing.
            fi.Value = dto.Value;
            fi.Name = dto.Name;
            fi.FeeItemType = dto.FeeItemType;
            if (dto.Competition != null)
                fi.Competition = serie.GetCompetition(dto.Competition.Value);

            fi.UpdateNavigation();           

            return fi;
        }
    }
}
