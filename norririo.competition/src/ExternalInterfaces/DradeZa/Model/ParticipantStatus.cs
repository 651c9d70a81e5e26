/*
 * Maps ParticipantStatus members to and from the JSON strings "Undefined", "Active", "Historical"
 * and "Cancelled". The static value converter does exact string matching, and the plain and
 * nullable JsonConverter classes read through its FromStringOrDefault and write the member name.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines ParticipantStatus
    /// </summary>
    [JsonConverter(typeof(ParticipantStatusJsonConverter))]
    public enum ParticipantStatus
    {
        /// <summary>
        /// Enum Undefined for value: Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Active for value: Active
        /// </summary>
        Active = 2,

        /// <summary>
        /// Enum Historical for value: Historical
        /// </summary>
        Historical = 3,

        /// <summary>
        /// Enum Cancelled for value: Cancelled
        /// </summary>
        Cancelled = 4
    }

    /// <summary>
    /// Members are numbered from 1, so default(ParticipantStatus), which is 0, is not handled by
    /// any method here.
    /// </summary>
    public static class ParticipantStatusValueConverter
    {
        /// <summary>
        /// Equals here is ordinal and case-sensitive: "Active" maps, "active" throws
        /// NotImplementedException, and a null value throws NullReferenceException.
        /// </summary>
        public static ParticipantStatus FromString(string value)
        {
            if (value.Equals("Undefined"))
                return ParticipantStatus.Undefined;
            if (value.Equals("Active"))
                return ParticipantStatus.Active;
            if (value.Equals("Historical"))
                return ParticipantStatus.Historical;
            if (value.Equals("Cancelled"))
                return ParticipantStatus.Cancelled;

            throw new NotImplementedException("Could not convert value to type ParticipantStatus: '" + value + "'");
        }

        /// <summary>
        /// Returns null instead of throwing for unknown text such as "Pending". Null input still
        /// throws, as in FromString.
        /// </summary>
        public static ParticipantStatus? FromStringOrDefault(string value)
        {
            if (value.Equals("Undefined"))
                return ParticipantStatus.Undefined;
            if (value.Equals("Active"))
                return ParticipantStatus.Active;
            if (value.Equals("Historical"))
                return ParticipantStatus.Historical;
            if (value.Equals("Cancelled"))
                return ParticipantStatus.Cancelled;
            return null;
        }

        /// <summary>
        /// Throws NotImplementedException for any value outside the four members, for example
        /// (ParticipantStatus)0.
        /// </summary>
        public static string ToJsonValue(ParticipantStatus value)
        {
            if (value == ParticipantStatus.Undefined)
                return "Undefined";
            if (value == ParticipantStatus.Active)
                return "Active";
            if (value == ParticipantStatus.Historical)
                return "Historical";
            if (value == ParticipantStatus.Cancelled)
                return "Cancelled";

            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    public class ParticipantStatusJsonConverter : JsonConverter<ParticipantStatus>
    {
        public override ParticipantStatus Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString yields null for a JSON null and throws InvalidOperationException for a
            // non-string token such as a number.
            string rawValue = reader.GetString();
            ParticipantStatus? value = rawValue == null ? default : ParticipantStatusValueConverter.FromStringOrDefault(rawValue);
            // Null and unrecognised text both end in JsonException, so Read returns only the four
            // named members.
            if (value != null)
                return value.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, ParticipantStatus participantStatus, JsonSerializerOptions options)
        {
            // ToString gives the member name, which matches the text Read expects. A numeric value
            // with no member, such as 0, would be written as "0".
            writer.WriteStringValue(participantStatus.ToString());
        }
    }

    public class ParticipantStatusNullableJsonConverter : JsonConverter<ParticipantStatus?>
    {
        public override ParticipantStatus? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string rawValue = reader.GetString();
            ParticipantStatus? value = rawValue == null ? default : ParticipantStatusValueConverter.FromStringOrDefault(rawValue);
            if (value != null)
                return value.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, ParticipantStatus? participantStatus, JsonSerializerOptions options)
        {
            // Null is written as the quoted string "null", which Read rejects because it matches
            // no member.
            writer.WriteStringValue((participantStatus?.ToString() ?? "null"));
        }
    }
}
