/*
 * Maps an IntermediateTimeValue to and from its network JSON form. Its entry, heat group and
 * intermediate time are carried as ObjIds and resolved through the Serie when a DTO is applied,
 * followed by UpdateNavigation.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonIntermediateTimeValueExtension
    {
        public static NetworkJsonIntermediateTimeValue ToNetworkJsonIntermediateTimeValue(this IntermediateTimeValue t)
        {
            if (t == null)
                return null;
            NetworkJsonIntermediateTimeValue ntv = new NetworkJsonIntermediateTimeValue
            {
                ObjID = t.ObjId,
                BradatroId = t.BradaTroId,
                GenericJsonStoreContent = t.GenericJsonStoreContent,
                EntryID = t.Entry?.ObjId,
                HeatgroupID = t.HeatGroup?.ObjId,
                IntermediateTimeID = t.IntermediateTime?.ObjId,
                TimeValue = t.TimeValue
            };

            return ntv;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonIntermediateTimeValue dto, Serie serie)
        {
            var tv = serie.GetIntermediateTimeValue(dto.ObjID);
            dto.SetBaseData(tv);
            // Entry is the only reference here that is cleared when its id is null. HeatGroup and
            // IntermediateTime keep their current values in that case.
            if (dto.EntryID != null)
                tv.Entry =serie.GetSingleEntry(dto.EntryID.Value, false);
            else
                tv.Entry = null;
            if (dto.HeatgroupID != null)
                tv.HeatGroup = serie.GetHeatGroup(dto.HeatgroupID.Value, false);
            if (dto.IntermediateTimeID != null)
                tv.IntermediateTime = serie.GetIntermediateTime(dto.IntermediateTimeID.Value);
            // A missing TimeValue keeps the stored time.
            if (dto.TimeValue != null)
                tv.TimeValue = dto.TimeValue.Value;

            tv.UpdateNavigation();

            return tv;
        }
    }
}
