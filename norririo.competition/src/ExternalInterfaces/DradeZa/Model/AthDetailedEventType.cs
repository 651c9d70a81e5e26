/*
 * Defines nine detailed event kinds, numbered 1 to 9, and converts them to and from JSON strings
 * that match the member names exactly. The value converter offers three mappings: a lookup that
 * throws on a miss, a lookup that returns null on a miss, and the reverse mapping. Both JSON
 * converters read through the null-returning lookup and turn a miss into a JsonException. When
 * writing, both converters use the enum's ToString, which gives the mapped string for each defined
 * member.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Defines AthDetailedEventType
    /// </summary>
    [JsonConverter(typeof(AthDetailedEventTypeJsonConverter))]
    public enum AthDetailedEventType
    {
        /// <summary>
        /// Enum Undefined for Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Track for Track
        /// </summary>
        Track = 2,

        /// <summary>
        /// Enum Throw for Throw
        /// </summary>
        Throw = 3,

        /// <summary>
        /// Enum VerticalJump for VerticalJump
        /// </summary>
        VerticalJump = 4,

        /// <summary>
        /// Enum TrackRelay for TrackRelay
        /// </summary>
        TrackRelay = 5,

        /// <summary>
        /// Enum Combined for Combined
        /// </summary>
        Combined = 6,

        /// <summary>
        /// Enum Road for Road
        /// </summary>
        Road = 7,

        /// <summary>
        /// Enum HorizontalJump for HorizontalJump
        /// </summary>
        HorizontalJump = 8,

        /// <summary>
        /// Enum ShotPut for ShotPut
        /// </summary>
        ShotPut = 9
    }

    /// <summary>
    /// Converts the <see cref="AthDetailedEventType" /> enum.
    /// </summary>
    public static class AthDetailedEventTypeValueConverter
    {
        /// <summary>
        /// Returns the <see cref="AthDetailedEventType" /> enum from its string presentation.
        /// </summary>
        public static AthDetailedEventType FromString(string value)
        {
            // String.Equals compares ordinally and case-sensitively, so "track" matches nothing.
            // The value must not be null, because Equals is called on it.
            if (value.Equals("Undefined"))
                return AthDetailedEventType.Undefined;

            if (value.Equals("Track"))
                return AthDetailedEventType.Track;

            if (value.Equals("Throw"))
                return AthDetailedEventType.Throw;

            if (value.Equals("VerticalJump"))
                return AthDetailedEventType.VerticalJump;

            if (value.Equals("TrackRelay"))
                return AthDetailedEventType.TrackRelay;

            if (value.Equals("Combined"))
                return AthDetailedEventType.Combined;

            if (value.Equals("Road"))
                return AthDetailedEventType.Road;

            if (value.Equals("HorizontalJump"))
                return AthDetailedEventType.HorizontalJump;

            if (value.Equals("ShotPut"))
                return AthDetailedEventType.ShotPut;

            // An unrecognised string throws NotImplementedException instead of falling back to a
            // default member.
            throw new NotImplementedException("Could not convert value to type AthDetailedEventType: '" + value + "'");
        }

        /// <summary>
        /// Returns the <see cref="AthDetailedEventType" /> enum from its string presentation or null if it is not valid.
        /// </summary>
        public static AthDetailedEventType? FromStringOrDefault(string value)
        {
            // The comparisons are the same as in FromString, but a miss returns null; both JSON
            // converters rely on this to raise their own exception.
            if (value.Equals("Undefined"))
                return AthDetailedEventType.Undefined;

            if (value.Equals("Track"))
                return AthDetailedEventType.Track;

            if (value.Equals("Throw"))
                return AthDetailedEventType.Throw;

            if (value.Equals("VerticalJump"))
                return AthDetailedEventType.VerticalJump;

            if (value.Equals("TrackRelay"))
                return AthDetailedEventType.TrackRelay;

            if (value.Equals("Combined"))
                return AthDetailedEventType.Combined;

            if (value.Equals("Road"))
                return AthDetailedEventType.Road;

            if (value.Equals("HorizontalJump"))
                return AthDetailedEventType.HorizontalJump;

            if (value.Equals("ShotPut"))
                return AthDetailedEventType.ShotPut;

            return null;
        }

        /// <summary>
        /// Returns the <see cref="AthDetailedEventType" /> enum from its string presentation.
        /// </summary>
        public static string ToJsonValue(AthDetailedEventType value)
        {
            // This is the reverse of FromString. A number cast to the enum outside 1 to 9 matches
            // no branch and reaches the throw.
            if (value == AthDetailedEventType.Undefined)
                return "Undefined";

            if (value == AthDetailedEventType.Track)
                return "Track";

            if (value == AthDetailedEventType.Throw)
                return "Throw";

            if (value == AthDetailedEventType.VerticalJump)
                return "VerticalJump";

            if (value == AthDetailedEventType.TrackRelay)
                return "TrackRelay";

            if (value == AthDetailedEventType.Combined)
                return "Combined";

            if (value == AthDetailedEventType.Road)
                return "Road";

            if (value == AthDetailedEventType.HorizontalJump)
                return "HorizontalJump";

            if (value == AthDetailedEventType.ShotPut)
                return "ShotPut";

            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }
    /// <summary>
    /// The attribute on the enum attaches this converter.
    /// </summary>
    public class AthDetailedEventTypeJsonConverter : JsonConverter<AthDetailedEventType>
    {
        public override AthDetailedEventType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws for non-string tokens and returns null for a JSON null. The ternary
            // keeps FromStringOrDefault from being called on null, so both null and unknown names
            // end in JsonException.
            string value = reader.GetString();
            AthDetailedEventType? result = value == null ? default(AthDetailedEventType?) : AthDetailedEventTypeValueConverter.FromStringOrDefault(value);

            if (result == null)
                throw new JsonException();

            return result.Value;
        }

        public override void Write(Utf8JsonWriter writer, AthDetailedEventType athDetailedEventType, JsonSerializerOptions options)
        {
            // For each defined member, ToString gives the member name, which equals ToJsonValue's
            // result; an undefined numeric value is written as its digits.
            writer.WriteStringValue(athDetailedEventType.ToString());
        }
  }
    /// <summary>
    /// Read has the same body as the non-nullable converter, so a null string from GetString raises
    /// JsonException instead of returning null.
    /// </summary>
    public class AthDetailedEventTypeNullableJsonConverter : JsonConverter<AthDetailedEventType?>
    {
        public override AthDetailedEventType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string value = reader.GetString();
            AthDetailedEventType? result = value == null ? default(AthDetailedEventType?) : AthDetailedEventTypeValueConverter.FromStringOrDefault(value);

            if (result == null)
                throw new JsonException();

            return result.Value;
        }

        public override void Write(Utf8JsonWriter writer, AthDetailedEventType? athDetailedEventType, JsonSerializerOptions options)
        {
            // A null value is written as the JSON string "null", not as a JSON null token.
            writer.WriteStringValue(athDetailedEventType?.ToString() ?? "null");
        }
  }
}
