using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    /// <summary>
    /// Maps weather readings attached to a heat group.
    /// </summary>
    public static class NetworkJsonWeatherExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonWeather dto, Serie serie)
        {
            norririo.competition.Weather entity = NetworkJsonExtensions.GetWeather(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            // Each value is applied only when present, so a partial reading leaves the other
            // measurements unchanged.
            if (dto.HeatgroupID != null)
                entity.HeatGroup = NetworkJsonExtensions.GetHeatGroup(serie, (Guid)dto.HeatgroupID);
            if (dto.Humidity != null)
                entity.Humidity = (Double)dto.Humidity;
            if (dto.Pressure != null)
                entity.Pressure = (Double)dto.Pressure;
            if (dto.Temperature != null)
                entity.Temperature = (Double)dto.Temperature;
            // Type is cast to the athletics WeatherType enum.
            if (dto.Type != null)
                entity.Type = (Dradetra.Athletics.Enums.WeatherType)dto.Type;

            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }


        // mapping an syvoto object to an dto object to serialize with json
        public static NetworkJsonCompetition.NetworkJsonWeather ToNetworkJsonWeather(this Weather w)
        {
            // Returns null for a null reading; the heat group is sent as its id.
            if (w is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonWeather
            {
                ObjID = w.ObjId,
                BradatroId = w.BradaTroId,
                GenericJsonStoreContent=w.GenericJsonStoreContent,

                Humidity = w.Humidity,
                Pressure = w.Pressure,
                Temperature = w.Temperature,
                Type = w.Type,
                HeatgroupID = w.HeatGroup is null ? null : (Guid?)w.HeatGroup.ObjId
            };
            return dto;
        }
    }
}
