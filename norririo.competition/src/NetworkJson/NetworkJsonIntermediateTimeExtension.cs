/*
 * Maps an IntermediateTime to and from its network JSON form. Its event travels as an ObjId, while
 * Round is copied as a value rather than as an id. Applying a DTO updates the IntermediateTime the
 * Serie returns for its ObjID and ends with UpdateNavigation.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonIntermediateTimeExtension
    {
        public static NetworkJsonIntermediateTime ToNetworkJsonIntermediateTime(this IntermediateTime t)
        {
            if (t == null)
                return null;
            NetworkJsonIntermediateTime nt = new NetworkJsonIntermediateTime
            {
                ObjID = t.ObjId,
                BradatroId = t.BradaTroId,
                GenericJsonStoreContent = t.GenericJsonStoreContent,
                EventID = t.Event?.ObjId,
                Channel = t.Channel,
                Name = t.Name,
                Order = t.Order,
                Round = t.Round,
                TimeStops = t.TimeStops,
                Type = t.Type,
                Distance = t.Distance,
                IsKilometer = t.IsKilometer,
                IsLap = t.IsLap,
                IsFinish = t.IsFinish,
                IsOfficial = t.IsOfficial,
                DecoderChannel = t.DecoderChannel,
                PrintRaceAnalysis = t.PrintRaceAnalysis
            };

            return nt;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonIntermediateTime dto, Serie serie)
        {
            var it = serie.GetIntermediateTime(dto.ObjID);
            dto.SetBaseData(it);
            if (dto.EventID != null)
                it.Event = serie.GetEvent(dto.EventID.Value);
            // Event, Channel, Name, Order, Round and TimeStops are applied only when present, so a
            // missing value keeps the current one.
            if (dto.Channel != null)
                it.Channel = dto.Channel;
            if (dto.Name != null)
                it.Name = dto.Name;
            if (dto.Order != null)
                it.Order = dto.Order.Value;            
            if (dto.Round != null)
                it.Round = dto.Round.Value;
            if (dto.TimeStops != null)
                it.TimeStops = dto.TimeStops.Value;
            // From here on each field is overwritten unconditionally. A DTO that leaves Type,
            // Distance, the flags or DecoderChannel empty or at their defaults replaces the stored
            // values with those.
            it.Type = dto.Type;
            it.Distance = dto.Distance;
            it.IsLap = dto.IsLap;
            it.IsKilometer = dto.IsKilometer;
            it.IsFinish = dto.IsFinish;
            it.IsOfficial = dto.IsOfficial;
            it.DecoderChannel = dto.DecoderChannel;
            it.PrintRaceAnalysis = dto.PrintRaceAnalysis;

            it.UpdateNavigation();

            return it;
        }
    }
}
