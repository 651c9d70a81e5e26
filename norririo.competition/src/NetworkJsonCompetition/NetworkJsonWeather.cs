/*
 * Carries weather readings for a heat group and applies them onto a Serie. The constructor copies
 * humidity, pressure, temperature and type and reduces the HeatGroup reference to its Guid.
 * getEntity resolves the weather entry by ObjID and re-points it to the heat group when that ID is
 * present. It copies each reading only when it has a value, then calls UpdateNavigation.
 */
using norririo.resources;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonWeather : NetworkJsonEntity
    {
        public NetworkJsonWeather():base()
        {
        }

        public NetworkJsonWeather(Weather w) : base(w)
        {
            this.Humidity = w.Humidity;
            this.Pressure = w.Pressure;
            this.Temperature = w.Temperature;
            this.Type = w.Type;

            if (w.HeatGroup != null)
            {
                this.HeatgroupID = w.HeatGroup.ObjId;
            }
        }

        public System.Nullable<System.Guid> HeatgroupID { get; set; }
        public System.Nullable<System.Double> Humidity { get; set; }
        public System.Nullable<System.Double> Pressure { get; set; }
        public System.Nullable<System.Double> Temperature { get; set; }
        public System.Nullable<WeatherType> Type { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            var w = GetWeather(serie, this.ObjID);

            this.SetBaseData(w);

            if (this.HeatgroupID != null)
            {
                w.HeatGroup = GetHeatGroup(serie, this.HeatgroupID.Value);
            }

            // Example: a payload with Temperature 21.5 and Humidity null sets the temperature and
            // keeps the stored humidity, so a reading cannot be cleared through this path.
            if (this.Humidity != null)
            {
                w.Humidity = this.Humidity.Value;
            }

            if (this.Pressure != null)
            {
                w.Pressure = this.Pressure.Value;
            }

            if (this.Temperature != null)
            {
                w.Temperature = this.Temperature.Value;
            }

            if (this.Type != null)
            {
                w.Type = this.Type.Value;
            }

            w.UpdateNavigation();

            return w;
        }
    }
}
