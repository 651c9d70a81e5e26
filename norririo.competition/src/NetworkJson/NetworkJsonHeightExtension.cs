/*
 * Maps a Height to and from its network JSON form, with its heat group carried as an ObjId. When a
 * DTO is applied to the Height the Serie returns for its ObjID, each field, the heat group
 * included, is changed only when the DTO supplies it. A partial DTO therefore leaves the rest
 * untouched, and UpdateNavigation runs last.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonHeightExtension
    {
        public static NetworkJsonHeight ToNetworkJsonHeight(this Height h)
        {
            if (h == null)
                return null;
            NetworkJsonHeight nh = new NetworkJsonHeight
            {
                ObjID = h.ObjId,
                BradatroId = h.BradaTroId,
                GenericJsonStoreContent = h.GenericJsonStoreContent,                
                HeatgroupID = h.HeatGroup?.ObjId,
                Value = h.Value,
                Order = h.Order,
                IsJumpOff = h.IsJumpOff
            };

            return nh;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonHeight dto, Serie serie)
        {
            var h = serie.GetHeight(dto.ObjID);
            dto.SetBaseData(h);
            // A null HeatgroupID does not detach the height from its current heat group.
            if (dto.HeatgroupID != null)
                h.HeatGroup = serie.GetHeatGroup(dto.HeatgroupID.Value);
            if (dto.Value != null)
                h.Value = dto.Value.Value;
            if (dto.Order != null) 
                h.Order = dto.Order.Value;
            if (dto.IsJumpOff != null)
                h.IsJumpOff = dto.IsJumpOff.Value;

            h.UpdateNavigation();

            return h;
        }
    }
}
