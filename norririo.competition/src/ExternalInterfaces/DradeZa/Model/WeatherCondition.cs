using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.ExternalInterfaces.DradeZa.Model;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Weather reading from the timing provider; every measurement is kept as text, so numeric
    /// values are not parsed or range-checked here.
    /// </summary>
    public class WeatherCondition : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeatherCondition" /> class.
        /// </summary>
        /// <param name="venueCode">Venue Code. (required).</param>
        /// <param name="weatherTime">Weather time. (required).</param>
        /// <param name="weatherPoint">Weather Point. .</param>
        /// <param name="conditionsCode">Conditions Code. .</param>
        /// <param name="conditionsDescription">Conditions Description. .</param>
        /// <param name="temperature">Temperature in degrees Centigrade. .</param>
        /// <param name="wbgt">Wet bulb globe temperature in degrees Centigrade. .</param>
        /// <param name="humidity">Humidity in percent. .</param>
        /// <param name="windSpeed">Wind Speed in metres/second following the point where the reading was taken. .</param>
        /// <param name="windDirection">Wind direction at the point where the reading was taken but specified in degrees, so that north is 0 degrees, east is 90 degrees, etc. .</param>
        [JsonConstructorAttribute]
        public WeatherCondition(Option<string> venueCode = default, Option<string> weatherTime = default, Option<string> weatherPoint = default, Option<string> conditionsCode = default, Option<string> conditionsDescription = default, Option<string> temperature = default, Option<string> wbgt = default, Option<string> humidity = default, Option<string> windSpeed = default, Option<string> windDirection = default)
        {
            // Each Option records whether the field was supplied at all, so an absent field stays
            // distinct from one given as null.
            VenueCodeOption = venueCode;
            WeatherTimeOption = weatherTime;
            WeatherPointOption = weatherPoint;
            ConditionsCodeOption = conditionsCode;
            ConditionsDescriptionOption = conditionsDescription;
            // Temperature, humidity, wind and the like stay as strings; callers must parse them
            // and handle empty or non-numeric text.
            TemperatureOption = temperature;
            WbgtOption = wbgt;
            HumidityOption = humidity;
            WindSpeedOption = windSpeed;
            WindDirectionOption = windDirection;
        }
        

        /// <summary>
        /// Used to track the state of VenueCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> VenueCodeOption { get; private set; }

        /// <summary>
        /// Venue Code.
        /// </summary>
        [JsonPropertyName("venueCode")]
        public string VenueCode { get { return this.VenueCodeOption; } set { this.VenueCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of WeatherTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WeatherTimeOption { get; private set; }

        /// <summary>
        /// Weather time.
        /// </summary>
        [JsonPropertyName("weatherTime")]
        public string WeatherTime { get { return this.WeatherTimeOption; } set { this.WeatherTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of WeatherPoint
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WeatherPointOption { get; private set; }

        /// <summary>
        /// Weather Point.
        /// </summary>
        [JsonPropertyName("weatherPoint")]
        public string WeatherPoint { get { return this.WeatherPointOption; } set { this.WeatherPointOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of ConditionsCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ConditionsCodeOption { get; private set; }

        /// <summary>
        /// Conditions Code.
        /// </summary>
        [JsonPropertyName("conditionsCode")]
        public string ConditionsCode { get { return this.ConditionsCodeOption; } set { this.ConditionsCodeOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of ConditionsDescription
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ConditionsDescriptionOption { get; private set; }

        /// <summary>
        /// Conditions Description.
        /// </summary>
        [JsonPropertyName("conditionsDescription")]
        public string ConditionsDescription { get { return this.ConditionsDescriptionOption; } set { this.ConditionsDescriptionOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Temperature
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> TemperatureOption { get; private set; }

        /// <summary>
        /// Temperature in degrees Centigrade.
        /// </summary>
        [JsonPropertyName("temperature")]
        public string Temperature { get { return this.TemperatureOption; } set { this.TemperatureOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Wbgt
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WbgtOption { get; private set; }

        /// <summary>
        /// Wet bulb globe temperature in degrees Centigrade.
        /// </summary>
        [JsonPropertyName("wbgt")]
        public string Wbgt { get { return this.WbgtOption; } set { this.WbgtOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Humidity
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> HumidityOption { get; private set; }

        /// <summary>
        /// Humidity in percent.
        /// </summary>
        [JsonPropertyName("humidity")]
        public string Humidity { get { return this.HumidityOption; } set { this.HumidityOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of WindSpeed
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WindSpeedOption { get; private set; }

        /// <summary>
        /// Wind Speed in metres/second following the point where the reading was taken.
        /// </summary>
        [JsonPropertyName("windSpeed")]
        public string WindSpeed { get { return this.WindSpeedOption; } set { this.WindSpeedOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of WindDirection
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WindDirectionOption { get; private set; }

        /// <summary>
        /// Wind direction at the point where the reading was taken but specified in degrees, so that north is 0 degrees, east is 90 degrees, etc.
        /// </summary>
        [JsonPropertyName("windDirection")]
        public string WindDirection { get { return this.WindDirectionOption; } set { this.WindDirectionOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null properties append nothing, so an unset field and a null field print the same
            // empty value.
            var sb = new StringBuilder();
            sb.Append("class WeatherCondition {\n");
            sb.Append("  VenueCode: ").Append(VenueCode).Append("\n");
            sb.Append("  WeatherTime: ").Append(WeatherTime).Append("\n");
            sb.Append("  WeatherPoint: ").Append(WeatherPoint).Append("\n");
            sb.Append("  ConditionsCode: ").Append(ConditionsCode).Append("\n");
            sb.Append("  ConditionsDescription: ").Append(ConditionsDescription).Append("\n");
            sb.Append("  Temperature: ").Append(Temperature).Append("\n");
            sb.Append("  Wbgt: ").Append(Wbgt).Append("\n");
            sb.Append("  Humidity: ").Append(Humidity).Append("\n");
            sb.Append("  WindSpeed: ").Append(WindSpeed).Append("\n");
            sb.Append("  WindDirection: ").Append(WindDirection).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked; even the fields documented as required pass validation when
            // absent or null.
            yield break;
        }
    }
}
