/*
 * Turns WeatherCondition to and from JSON by hand with Utf8JsonReader and Utf8JsonWriter. Read
 * walks the tokens of one object and collects the ten string properties into Option values, so
 * absent properties stay distinct from ones given as null. It then rejects a null venueCode or
 * weatherTime and passes everything to the WeatherCondition constructor. Write opens an object and
 * hands off to WriteProperties, which checks the same two properties and emits only the properties
 * whose Option is set. A round trip therefore keeps absent properties absent and keeps explicit
 * nulls as JSON null for the other eight properties.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// A Json converter for type WeatherCondition
    /// </summary>
    public class WeatherConditionJsonConverter : JsonConverter<WeatherCondition>
    {
        /// <summary>
        /// Returns a WeatherCondition from the Json object
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override WeatherCondition Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token marks this object's level: the loop ends on the
            // closing token at this same depth, and only property names one level deeper belong to
            // this object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Reading must start on the opening token; an array opener is also accepted, and its
            // closing bracket then ends the loop.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();
            
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each starts at default, so a property missing from the JSON reaches the constructor
            // unset rather than set to null.
            Option<string> venueCode = default;
            Option<string> weatherTime = default;
            Option<string> weatherPoint = default;
            Option<string> conditionsCode = default;
            Option<string> conditionsDescription = default;
            Option<string> temperature = default;
            Option<string> wbgt = default;
            Option<string> humidity = default;
            Option<string> windSpeed = default;
            Option<string> windDirection = default;

            while (utf8JsonReader.Read())
            {
                // Example: starting at depth 0, a nested object's closing brace sits at depth 1 or
                // deeper and does not stop the loop; only the final closing brace at depth 0 does.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Names at deeper levels belong to nested values and are skipped here. This depth
                // check is also how an unknown property holding an object or array is passed over
                // token by token.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();

                    // Moves from the property name onto its value token. GetString below then
                    // returns null for a JSON null and throws InvalidOperationException for a
                    // number, boolean, object or array.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        // Each match wraps the value in a new Option even when the value is null,
                        // and a repeated property overwrites the earlier one.
                        case "venueCode":
                            venueCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "weatherTime":
                            weatherTime = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "weatherPoint":
                            weatherPoint = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "conditionsCode":
                            conditionsCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "conditionsDescription":
                            conditionsDescription = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "temperature":
                            temperature = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "wbgt":
                            wbgt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "humidity":
                            humidity = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "windSpeed":
                            windSpeed = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "windDirection":
                            windDirection = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unknown names are ignored. A scalar value is consumed by the loop's next
                        // Read, and a nested value is passed over by the depth check above.
                        default:
                            break;
                    }
                }
            }

            // venueCode and weatherTime may be missing but not null: {"venueCode":null} throws
            // here, while omitting venueCode altogether passes.
            if (venueCode.IsSet && venueCode.Value == null)
                throw new ArgumentNullException(nameof(venueCode), "Property is not nullable for class WeatherCondition.");

            if (weatherTime.IsSet && weatherTime.Value == null)
                throw new ArgumentNullException(nameof(weatherTime), "Property is not nullable for class WeatherCondition.");

            // The constructor receives the Options exactly as read, keeping the set-versus-unset
            // state of each property.
            return new WeatherCondition(venueCode, weatherTime, weatherPoint, conditionsCode, conditionsDescription, temperature, wbgt, humidity, windSpeed, windDirection);
        }

        /// <summary>
        /// Serializes a WeatherCondition
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="weatherCondition"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, WeatherCondition weatherCondition, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write owns the braces; WriteProperties writes only name/value pairs into an object
            // already open on the writer.
            writer.WriteStartObject();
            
            WriteProperties(writer, weatherCondition, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of WeatherCondition
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="weatherCondition"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, WeatherCondition weatherCondition, JsonSerializerOptions jsonSerializerOptions)
        {
            // Both required checks run before any property is written, so a null VenueCode or
            // WeatherTime throws before WriteProperties has emitted anything.
            if (weatherCondition.VenueCodeOption.IsSet && weatherCondition.VenueCode == null)
                throw new ArgumentNullException(nameof(weatherCondition.VenueCode), "Property is required for class WeatherCondition.");


            if (weatherCondition.WeatherTimeOption.IsSet && weatherCondition.WeatherTime == null)
                throw new ArgumentNullException(nameof(weatherCondition.WeatherTime), "Property is required for class WeatherCondition.");


            // Unset properties are omitted entirely. A set property is written with its value,
            // which the checks above have shown to be non-null.
            if (weatherCondition.VenueCodeOption.IsSet)
                writer.WriteString("venueCode", weatherCondition.VenueCode);

            if (weatherCondition.WeatherTimeOption.IsSet)
                writer.WriteString("weatherTime", weatherCondition.WeatherTime);

            // The eight optional properties follow one pattern: set with a value writes a string,
            // set with null writes a JSON null, and unset writes nothing. Example: a set Option
            // holding null gives "weatherPoint":null, while an unset one leaves the name out.
            if (weatherCondition.WeatherPointOption.IsSet)
                if (weatherCondition.WeatherPointOption.Value != null)
                    writer.WriteString("weatherPoint", weatherCondition.WeatherPoint);
                else
                    writer.WriteNull("weatherPoint");

            if (weatherCondition.ConditionsCodeOption.IsSet)
                if (weatherCondition.ConditionsCodeOption.Value != null)
                    writer.WriteString("conditionsCode", weatherCondition.ConditionsCode);
                else
                    writer.WriteNull("conditionsCode");

            if (weatherCondition.ConditionsDescriptionOption.IsSet)
                if (weatherCondition.ConditionsDescriptionOption.Value != null)
                    writer.WriteString("conditionsDescription", weatherCondition.ConditionsDescription);
                else
                    writer.WriteNull("conditionsDescription");

            if (weatherCondition.TemperatureOption.IsSet)
                if (weatherCondition.TemperatureOption.Value != null)
                    writer.WriteString("temperature", weatherCondition.Temperature);
                else
                    writer.WriteNull("temperature");

            if (weatherCondition.WbgtOption.IsSet)
                if (weatherCondition.WbgtOption.Value != null)
                    writer.WriteString("wbgt", weatherCondition.Wbgt);
                else
                    writer.WriteNull("wbgt");

            if (weatherCondition.HumidityOption.IsSet)
                if (weatherCondition.HumidityOption.Value != null)
                    writer.WriteString("humidity", weatherCondition.Humidity);
                else
                    writer.WriteNull("humidity");

            if (weatherCondition.WindSpeedOption.IsSet)
                if (weatherCondition.WindSpeedOption.Value != null)
                    writer.WriteString("windSpeed", weatherCondition.WindSpeed);
                else
                    writer.WriteNull("windSpeed");

            // Property order in the output follows this method, not the order in which the
            // properties were read.
            if (weatherCondition.WindDirectionOption.IsSet)
                if (weatherCondition.WindDirectionOption.Value != null)
                    writer.WriteString("windDirection", weatherCondition.WindDirection);
                else
                    writer.WriteNull("windDirection");
        }
    }
}
