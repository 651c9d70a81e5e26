using System;
using System.Text;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts <see cref="MedalType"/> values to and from their JSON strings
    /// </summary>
    public static class MedalTypeValueConverter
    {
            /// <summary>
        /// Converts a raw string value to the corresponding <see cref="MedalType"/> enum value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The corresponding <see cref="MedalType"/> enum value.</returns>
        /// <exception cref="NotImplementedException"></exception>
        public static MedalType FromString(string value) {
            // Matching is ordinal and case-sensitive: "gold" is not accepted, and a null value
            // throws NullReferenceException rather than returning a result.
            if (value.Equals("None"))
                return MedalType.None;
            
            if (value.Equals("Gold"))
                return MedalType.Gold;
            
            if (value.Equals("Silver"))
                return MedalType.Silver;
            
            if (value.Equals("Bronze"))
                return MedalType.Bronze;

            // Unknown strings throw NotImplementedException rather than JsonException, so callers
            // that only catch JSON errors will not catch this.
            throw new NotImplementedException($"Could not convert value to type MedalType: '{value}'");
        }
            
        /// <summary>
        /// Converts a raw string value to the corresponding <see cref="MedalType"/> enum value or returns null.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The corresponding <see cref="MedalType"/> enum value or null.</returns>
        public static MedalType? FromStringOrDefault(string value) {
            // Same mapping as FromString, but unknown strings give null so callers can decide
            // whether that is an error.
            if (value.Equals("None"))
                return MedalType.None;
            
            if (value.Equals("Gold"))
                return MedalType.Gold;
            
            if (value.Equals("Silver"))
                return MedalType.Silver;
            
            if (value.Equals("Bronze"))
                return MedalType.Bronze;

            return null;
        }

        /// <summary>
        /// Converts a <see cref="MedalType"/> enum value to its JSON string.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The JSON string of the <see cref="MedalType"/> enum value.</returns>
        public static string ToJsonValue(MedalType value) {
            if (value == MedalType.None)
                return "None";
            
            if (value == MedalType.Gold)
                return "Gold";
            
            if (value == MedalType.Silver)
                return "Silver";
            
            if (value == MedalType.Bronze)
                return "Bronze";
            
            // Reached only for numeric values cast into the enum that match none of the four named
            // members.
            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    /// <summary>
        /// A Json converter for type <see cref="MedalType"/>
        /// </summary>
        public class MedalTypeJsonConverter : JsonConverter<MedalType>
        {
        /// <summary>
        /// Returns a <see cref="MedalType"/> from the Json object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns>A <see cref="MedalType"/></returns>
        /// <exception cref="JsonException"></exception>
        public override MedalType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws InvalidOperationException if the token is not a string or null, for
            // example a number.
            string? rawValue = reader.GetString();
            MedalType? result = rawValue == null
                ? null
                : MedalTypeValueConverter.FromStringOrDefault(rawValue);

            if (result != null)
                return result.Value;

            // A JSON null or an unknown medal string both end here as JsonException.
            throw new JsonException();
        }

        /// <summary>
        /// Writes the <see cref="MedalType"/> as a json object
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="medalType"></param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, MedalType medalType, JsonSerializerOptions options)
        {
            // Writes the enum member name; this matches what FromString accepts only while each
            // member name equals its JSON string.
            writer.WriteStringValue(medalType.ToString());
        }
    }

    /// <summary>
        /// A Json converter for type <see cref="MedalType"/>
        /// </summary>
        public class MedalTypeNullableJsonConverter : JsonConverter<MedalType?>
            {
        /// <summary>
        /// Returns a <see cref="MedalType"/> from the Json object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns>A <see cref="MedalType"/></returns>
        /// <exception cref="JsonException"></exception>
        public override MedalType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Because a JSON null yields a null rawValue and then throws, this nullable converter
            // never returns null on read.
            string? rawValue = reader.GetString();
            MedalType? result = rawValue == null
                ? null
                : MedalTypeValueConverter.FromStringOrDefault(rawValue);

            if (result != null)
                return result.Value;

            throw new JsonException();
        }

        /// <summary>
        /// Writes the <see cref="MedalType"/> as a json object
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="medalType"></param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, MedalType? medalType, JsonSerializerOptions options)
        {
            // A null value is written as the string "null", not a JSON null, and the reader would
            // reject that string as an unknown medal.
            writer.WriteStringValue(medalType?.ToString() ?? "null");
        }
    }
}
