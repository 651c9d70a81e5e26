using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Model;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="RaceIntermediateType" />
    /// </summary>
    public class RaceIntermediateTypeJsonConverter : JsonConverter<RaceIntermediateType>
    {
        /// <summary>
        /// Returns the <see cref="RaceIntermediateType"/> value from the Json value
        /// </summary>
        public override RaceIntermediateType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null or an unknown name both end in JsonException, so this converter never
            // yields a default member.
            string rawValue = reader.GetString();
            RaceIntermediateType? value = rawValue == null
                ? null
                : RaceIntermediateTypeValueConverter.FromStringOrDefault(rawValue);

            if (value != null)
                return (RaceIntermediateType)value;

            throw new JsonException();
        }

        /// <summary>
        /// Writes the <see cref="RaceIntermediateType" /> value as Json 
        /// </summary>
        public override void Write(Utf8JsonWriter writer, RaceIntermediateType raceIntermediateType, JsonSerializerOptions options)
        {
            // Relies on the enum member names being the same as the JSON strings, e.g. Finish
            // gives "Finish". Values outside the members would write a number as text.
            writer.WriteStringValue(raceIntermediateType.ToString());
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="RaceIntermediateType" />
    /// </summary>
    public class RaceIntermediateTypeNullableJsonConverter : JsonConverter<RaceIntermediateType?>
    {
        /// <summary>
        /// Returns the <see cref="RaceIntermediateType"/> value from the Json value
        /// </summary>
        public override RaceIntermediateType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A null value still throws here, so this nullable converter never returns null from
            // Read.
            string rawValue = reader.GetString();
            RaceIntermediateType? value = rawValue == null
                ? null
                : RaceIntermediateTypeValueConverter.FromStringOrDefault(rawValue);

            if (value != null)
                return value;

            throw new JsonException();
        }

        /// <summary>
        /// Writes the <see cref="RaceIntermediateType" /> value as Json 
        /// </summary>
        public override void Write(Utf8JsonWriter writer, RaceIntermediateType? raceIntermediateType, JsonSerializerOptions options)
        {
            // A null value is written as the string "null", not as JSON null.
            writer.WriteStringValue(raceIntermediateType?.ToString() ?? "null");
        }
    }
}
