/*
 * Records humidity, pressure, temperature and a weather type for one heat group, each of them
 * optional.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonWeather : NetworkJsonEntity
    {
        public Guid? HeatgroupID { get; set; }
        public double? Humidity { get; set; }
        public double? Pressure { get; set; }
        public double? Temperature { get; set; }
        public WeatherType? Type { get; set; }
    }
}
