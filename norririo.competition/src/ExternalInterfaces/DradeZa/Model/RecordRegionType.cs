/*
 * Defines the seven record region values and maps them to and from their exact uppercase JSON
 * strings. RecordRegionTypeValueConverter holds the string-to-enum lookups, one throwing and one
 * returning null on an unknown string, plus the enum-to-string lookup. The two JSON converters
 * read through FromStringOrDefault and turn a miss into JsonException. They write with the enum's
 * ToString, which gives the same member names.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines RecordRegionType
    /// </summary>
    [JsonConverter(typeof(RecordRegionTypeJsonConverter))]
    public enum RecordRegionType
    {
        /// <summary>
        /// Enum WORLD for value: WORLD
        /// </summary>
        WORLD = 1,

        /// <summary>
        /// Enum NATIONAL for value: NATIONAL
        /// </summary>
        NATIONAL = 2,

        /// <summary>
        /// Enum AREA for value: AREA
        /// </summary>
        AREA = 3,

        /// <summary>
        /// Enum EUROPE for value: EUROPE
        /// </summary>
        EUROPE = 4,

        /// <summary>
        /// Enum MEETING for value: MEETING
        /// </summary>
        MEETING = 5,

        /// <summary>
        /// Enum STADIUM for value: STADIUM
        /// </summary>
        STADIUM = 6,

        /// <summary>
        /// Enum PERSONAL for value: PERSONAL
        /// </summary>
        PERSONAL = 7
    }

    public static class RecordRegionTypeValueConverter
    {
        /// <summary>
        /// Uses string.Equals, which is ordinal and case-sensitive, so "world" or " WORLD" match
        /// nothing. An unknown string throws NotImplementedException instead of returning a value,
        /// and a null value throws on the first Equals call.
        /// </summary>
        public static RecordRegionType FromString(string value)
        {
            if (value.Equals("WORLD"))
                return RecordRegionType.WORLD;

            if (value.Equals("NATIONAL"))
                return RecordRegionType.NATIONAL;

            if (value.Equals("AREA"))
                return RecordRegionType.AREA;

            if (value.Equals("EUROPE"))
                return RecordRegionType.EUROPE;

            if (value.Equals("MEETING"))
                return RecordRegionType.MEETING;

            if (value.Equals("STADIUM"))
                return RecordRegionType.STADIUM;

            if (value.Equals("PERSONAL"))
                return RecordRegionType.PERSONAL;

            throw new NotImplementedException($"Could not convert value to type RecordRegionType: '{value}'");
        }

        /// <summary>
        /// Same lookup as FromString, but an unknown string returns null, so the caller decides how
        /// to report the miss.
        /// </summary>
        public static RecordRegionType? FromStringOrDefault(string value)
        {
            if (value.Equals("WORLD"))
                return RecordRegionType.WORLD;

            if (value.Equals("NATIONAL"))
                return RecordRegionType.NATIONAL;

            if (value.Equals("AREA"))
                return RecordRegionType.AREA;

            if (value.Equals("EUROPE"))
                return RecordRegionType.EUROPE;

            if (value.Equals("MEETING"))
                return RecordRegionType.MEETING;

            if (value.Equals("STADIUM"))
                return RecordRegionType.STADIUM;

            if (value.Equals("PERSONAL"))
                return RecordRegionType.PERSONAL;

            return null;
        }

        /// <summary>
        /// Numbers with no named member, including default(RecordRegionType), which is 0 because
        /// the members run from 1 to 7, reach the throw at the end.
        /// </summary>
        public static string ToJsonValue(RecordRegionType value)
        {
            if (value == RecordRegionType.WORLD)
                return "WORLD";

            if (value == RecordRegionType.NATIONAL)
                return "NATIONAL";

            if (value == RecordRegionType.AREA)
                return "AREA";

            if (value == RecordRegionType.EUROPE)
                return "EUROPE";

            if (value == RecordRegionType.MEETING)
                return "MEETING";

            if (value == RecordRegionType.STADIUM)
                return "STADIUM";

            if (value == RecordRegionType.PERSONAL)
                return "PERSONAL";

            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    public class RecordRegionTypeJsonConverter : JsonConverter<RecordRegionType>
    {
        public override RecordRegionType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString returns null for a JSON null token and throws InvalidOperationException
            // for non-string tokens such as numbers.
            string? value = reader.GetString();

            // Null text skips the lookup and leaves result null, so a JSON null and an unknown
            // string both end in JsonException.
            var result = value != null ? RecordRegionTypeValueConverter.FromStringOrDefault(value) : default;

            if (result != null)
                return result.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, RecordRegionType recordRegionType, JsonSerializerOptions options)
        {
            // ToString returns the member name, so MEETING is written as "MEETING", the same text
            // FromStringOrDefault maps back. A value with no named member, such as 0, is written
            // as its digits.
            writer.WriteStringValue(recordRegionType.ToString());
        }
    }

    public class RecordRegionTypeNullableJsonConverter : JsonConverter<RecordRegionType?>
    {
        /// <summary>
        /// Reads exactly like the non-nullable converter, so this method never returns null itself;
        /// a JSON null or an unknown string throws.
        /// </summary>
        public override RecordRegionType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string? value = reader.GetString();

            var result = value != null ? RecordRegionTypeValueConverter.FromStringOrDefault(value) : default;

            if (result != null)
                return result.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, RecordRegionType? recordRegionType, JsonSerializerOptions options)
        {
            // A null value is written as the string "null", not as a JSON null token.
            writer.WriteStringValue(recordRegionType?.ToString() ?? "null");
        }
    }
}
