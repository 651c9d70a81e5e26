/*
 * Stores a weather reading for a Serie: temperature, humidity, pressure and a weather type. The
 * constructor and UpdateNavigation add the instance to the serie's Weathers collection without
 * duplicating it. DeleteNavigations removes it and clears the link. Setters go through the base
 * class's SetProperty.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    [Serializable]
    [Table("Weathers")]
    public class Weather : EntityBase
    {
        /// <summary>
        /// Passes null, so a weather built this way has no serie attached.
        /// </summary>
        public Weather() : this(null)
        {
        }

        public Weather(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.Weathers.AddIfNotExists(this);
            }
        }

        public override bool DeleteNavigations()
        {
            // The instance is removed before Serie is cleared, because the collection is reached
            // through that reference.
            Serie?.Weathers.Remove(this);
            Serie = null;

            return true;
        }

        public override void UpdateNavigation()
        {
            Serie?.Weathers.AddIfNotExists(this);
        }

        private double _temperature;

        public double Temperature
        {
            get => _temperature;
            set => SetProperty(ref _temperature, value);
        }

        private double _humidity;

        public double Humidity
        {
            get => _humidity;
            set => SetProperty(ref _humidity, value);
        }

        private double _pressure;

        public double Pressure
        {
            get => _pressure;
            set => SetProperty(ref _pressure, value);
        }

        private WeatherType _type;

        public WeatherType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }

        public virtual Serie Serie { get; set; }

        public int Id { get; set; }

        public virtual HeatGroup HeatGroup { get; set; }
    }
}
