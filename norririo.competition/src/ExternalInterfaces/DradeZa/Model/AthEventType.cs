using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Defines AthEventType
    /// </summary>
    [JsonConverter(typeof(AthEventTypeJsonConverter))]
    public enum AthEventType
    {
        /// <summary>
        /// Enum Undefined for Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Race for Race
        /// </summary>
        Race = 2,

        /// <summary>
        /// Enum ThrowLong for ThrowLong
        /// </summary>
        ThrowLong = 3,

        /// <summary>
        /// Enum Height for Height
        /// </summary>
        Height = 4,

        /// <summary>
        /// Enum Relay for Relay
        /// </summary>
        Relay = 5,

        /// <summary>
        /// Enum Combined for Combined
        /// </summary>
        Combined = 6
    }

    /// <summary>
    /// Converts the <see cref="AthEventType" /> enum.
    /// </summary>
    public static class AthEventTypeValueConverter
    {
        /// <summary>
        /// Returns the <see cref="AthEventType" /> enum from its string presentation.
        /// </summary>
        public static AthEventType FromString(string value)
        {
            // The match is exact and case-sensitive. A null value throws NullReferenceException
            // here.
            if (value.Equals("Undefined"))
                return AthEventType.Undefined;

            if (value.Equals("Race"))
                return AthEventType.Race;

            if (value.Equals("ThrowLong"))
                return AthEventType.ThrowLong;

            if (value.Equals("Height"))
                return AthEventType.Height;

            if (value.Equals("Relay"))
                return AthEventType.Relay;

            if (value.Equals("Combined"))
                return AthEventType.Combined;

            // Unrecognised names throw, while FromStringOrDefault returns null for the same input.
            throw new NotImplementedException("Could not convert value to type AthEventType: '" + value + "'");
        }

        /// <summary>
        /// Returns the <see cref="AthEventType" /> enum from its string presentation or null if it is not valid.
        /// </summary>
        public static AthEventType? FromStringOrDefault(string value)
        {
            if (value.Equals("Undefined"))
                return AthEventType.Undefined;

            if (value.Equals("Race"))
                return AthEventType.Race;

            if (value.Equals("ThrowLong"))
                return AthEventType.ThrowLong;

            if (value.Equals("Height"))
                return AthEventType.Height;

            if (value.Equals("Relay"))
                return AthEventType.Relay;

            if (value.Equals("Combined"))
                return AthEventType.Combined;

            // Null here makes AthEventTypeJsonConverter raise JsonException.
            return null;
        }

        /// <summary>
        /// Returns the <see cref="AthEventType" /> enum from its string presentation.
        /// </summary>
        public static string ToJsonValue(AthEventType value)
        {
            // Returned names must match the enum member names, because Write uses ToString and
            // Read parses through FromStringOrDefault.
            if (value == AthEventType.Undefined)
                return "Undefined";

            if (value == AthEventType.Race)
                return "Race";

            if (value == AthEventType.ThrowLong)
                return "ThrowLong";

            if (value == AthEventType.Height)
                return "Height";

            if (value == AthEventType.Relay)
                return "Relay";

            if (value == AthEventType.Combined)
                return "Combined";

            // Reached only for a numeric value cast outside the defined members 1 to 6.
            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }
    /// <summary>
    /// A null or unknown string fails with JsonException. Only the six member names are read back.
    /// </summary>
    public class AthEventTypeJsonConverter : JsonConverter<AthEventType>
    {
        public override AthEventType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Throws for non-string tokens, so numeric enum values are not accepted.
            string value = reader.GetString();
            AthEventType? result = value == null ? default(AthEventType?) : AthEventTypeValueConverter.FromStringOrDefault(value);

            if (result == null)
                throw new JsonException();

            return result.Value;
        }

        public override void Write(Utf8JsonWriter writer, AthEventType athEventType, JsonSerializerOptions options)
        {
            // Writes the member name, which pairs with the strings Read accepts. An undefined
            // numeric value would write digits that cannot be read back.
            writer.WriteStringValue(athEventType.ToString());
        }
  }
}
