/*
 * Maps a Fee to and from its network JSON form. The event class goes out as its ObjId, and on the
 * way back the Serie resolves that id. The optional Value and FeeType are applied only when
 * present, and UpdateNavigation runs last.
 */
using Dradetra.Athletics.Enums;
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonFeeExtension
    {
        public static NetworkJsonFee ToNetworkJsonFee(this Fee f)
        {
            if (f == null)
                return null;
            NetworkJsonFee nf = new NetworkJsonFee
            {
                ObjID = f.ObjId,
                BradatroId = f.BradaTroId,
                GenericJsonStoreContent = f.GenericJsonStoreContent,
                EventsClassID = f.EventClass?.ObjId,
                FeeType = f.Type,
                Value = f.Value
            };

            return nf;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonFee dto, Serie serie)
        {
            var f = serie.GetFee(dto.ObjID);
            dto.SetBaseData(f);
            if (dto.EventsClassID != null)
                f.EventClass = serie.GetEventsClasses(dto.EventsClassID.Value);
            // A missing Value or FeeType keeps the Fee's current value, so a partial DTO never
            // resets them.
            if (dto.Value != null)
                f.Value = dto.Value.Value;
            if (dto.FeeType != null)
                f.Type = dto.FeeType.Value;
                
            f.UpdateNavigation();

            return f;
        }
    }
}
