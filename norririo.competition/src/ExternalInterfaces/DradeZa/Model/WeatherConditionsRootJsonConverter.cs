/*
 * Converts WeatherConditionsRoot to and from JSON with System.Text.Json, using Option wrappers to
 * tell a property missing from the payload apart from one that was present. Write emits only the
 * properties whose Option is set, turning the enum into text with DocumentKeyTypeValueConverter
 * and handing the weather point list to the serializer. Read walks the tokens one level below its
 * starting depth, stores each known property in an Option, rejects set values that came out null,
 * and then builds the model through its constructor.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;

using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="WeatherConditionsRoot" />
    /// </summary>
    public class WeatherConditionsRootJsonConverter : JsonConverter<WeatherConditionsRoot>
    {
        /// <summary>
        /// Serializes a given instance of WeatherConditionsRoot to the <see cref="Utf8JsonWriter" />.
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        /// <param name="weatherConditionsRoot">The value.</param>
        /// <param name="jsonSerializerOptions">The JsonSerializer.Options using during (de)serialization.</param>
        public override void Write(Utf8JsonWriter writer, WeatherConditionsRoot weatherConditionsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // WriteProperties writes bare properties without an enclosing object, so the start and
            // end calls here supply that object around them.
            writer.WriteStartObject();

            WriteProperties(writer, weatherConditionsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }
        /// <summary>
        /// Serializes the properties of WeatherConditionsRoot
        /// </summary>
        /// <param name="writer">The JSON writer.</param>
        /// <param name="weatherConditionsRoot">The value.</param>
        /// <param name="jsonSerializerOptions">The JsonSerializer.Options using during (de)serialization.</param>
        public void WriteProperties(Utf8JsonWriter writer, WeatherConditionsRoot weatherConditionsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // The enum can not be null for class WeatherConditionsRoot and property DocumentKeyType (not set for null value), because it does not have the Nullable attribute.
            if (weatherConditionsRoot.WeatherPointsOption.IsSet && weatherConditionsRoot.WeatherPoints == null)
                throw new ArgumentNullException("WeatherPoints", "Property is required for class WeatherConditionsRoot.");
        
            // documentKey is nullable, so a set option holding null writes an explicit JSON null,
            // while an unset option writes nothing.
            if (weatherConditionsRoot.DocumentKeyOption.IsSet)
            {
                if (weatherConditionsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", weatherConditionsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");
            }
        
            if (weatherConditionsRoot.DocumentKeyTypeOption.IsSet)
            {
                // The null-forgiving access relies on a set option carrying a value, and Read
                // enforces this by throwing when the option is set to null.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(weatherConditionsRoot.DocumentKeyType!.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (weatherConditionsRoot.WeatherPointsOption.IsSet)
            {
                writer.WritePropertyName("weatherPoints");
                // The list is serialized with the same options, so converters registered there
                // also apply to each WeatherCondition element.
                JsonSerializer.Serialize(writer, weatherConditionsRoot.WeatherPoints, jsonSerializerOptions);
            }
        }

        /// <summary>
        /// Deserializes json to <see cref="WeatherConditionsRoot" />
        /// </summary>
        /// <param name="utf8JsonReader">The JSON reader.</param>
        /// <param name="typeToConvert">The type to convert.</param>
        /// <param name="jsonSerializerOptions">The JsonSerializer.Options using during (de)serialization.</param>
        /// <returns></returns>
        public override WeatherConditionsRoot Read(
            ref Utf8JsonReader utf8JsonReader,
            Type typeToConvert,
            JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth is recorded so that only this object's own properties and closing token
            // are acted on. For example, with the root at depth 0 its property names are at depth
            // 1, and a property at depth 2 inside a weather point is ignored.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // An array start is also accepted, and in that case the loop ends at the matching
            // EndArray.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // A default Option is unset, so a property missing from the JSON stays distinguishable
            // from one given as null.
            Option<string?> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<List<WeatherCondition>?> weatherPoints = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();
                    // This moves the reader from the property name onto its value token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString yields null for a JSON null token, so an explicit null
                            // still marks documentKey as set.
                            documentKey = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            var documentKeyTypeRawValue = utf8JsonReader.GetString();
                            // A JSON null leaves the option unset. The check after the loop
                            // therefore fires only when the converter returns null for the given
                            // text.
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "weatherPoints":
                            // A null token leaves weatherPoints unset. Deserialize consumes the
                            // whole array, so the next Read moves past it.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                weatherPoints = new Option<List<WeatherCondition>?>(JsonSerializer.Deserialize<List<WeatherCondition>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown properties are ignored. If their value is an object or an array,
                        // its tokens are skipped by the depth test on later iterations.
                        default:
                            break;
                    }
                }
            }

            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException("documentKeyType", "Property is not nullable for class WeatherConditionsRoot.");

            if (weatherPoints.IsSet && weatherPoints.Value == null)
                throw new ArgumentNullException("weatherPoints", "Property is not nullable for class WeatherConditionsRoot.");

            // The model receives the Options themselves, so Write can later emit only the
            // properties that were present.
            return new WeatherConditionsRoot(documentKey, documentKeyType, weatherPoints);
        }
    }
}
