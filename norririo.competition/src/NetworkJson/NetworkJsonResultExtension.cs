/*
 * Converts results between the domain model and network JSON. GetEntity asks the serie for the
 * result using the whole DTO and stops with null if none comes back. Otherwise it applies base
 * data, the entry and height links and the value fields, then calls UpdateNavigation.
 * ToNetworkJsonResult writes the same fields back, with entry and height as ObjIds.
 */
using System;
using System.Linq;
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonResultExtension
    {

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonResult dto, Serie serie)
        {
            Result result = serie.GetResult(dto);
            // In this case no base data or fields are applied, and the caller gets null instead of
            // an entity.
            if (result is null) { return null; }

            dto.SetBaseData(result);
            
            if (dto.EntryID != null)
            {
                // Entry and height pass false as a second argument to their lookups. Each link is
                // only changed when its ID is present.
                result.Entry = serie.GetSingleEntry(dto.EntryID.Value, false);   
            }

            if (dto.HeightID != null)
            {
                result.Height = serie.GetHeight(dto.HeightID.Value, false);   
            }
            // Value, Resolution, Order and Type keep their local values when the DTO holds null.
            // Highjumptries and Wind are always overwritten.
            if (dto.Value != null) { result.Value = dto.Value.Value; }
            result.Highjumptries = dto.Highjumptries;
            if (dto.Resolution != null) { result.Resolution = dto.Resolution.Value; }
            if (dto.Order != null) { result.Order = dto.Order.Value; }
            result.Wind = dto.Wind;
            if (dto.Type != null) { result.Type = dto.Type.Value; }

            result.UpdateNavigation();

            return result;
        }

        public static NetworkJsonResult ToNetworkJsonResult(this Result r) 
        {
            // A null result gives a null DTO.
            if (r == null) {return null;}
            var dto = new NetworkJsonResult()
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent = r.GenericJsonStoreContent,

                EntryID = r.Entry?.ObjId,
                HeightID = r.Height?.ObjId,
                Value = r.Value,
                Highjumptries = r.Highjumptries,
                Resolution = r.Resolution,
                Order = r.Order,
                Wind = r.Wind,
                Type = r.Type
            };

            return dto;
        }

    }
}
