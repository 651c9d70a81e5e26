/*
 * Maps ParticipantType members to and from the JSON strings "Undefined", "Athlete", "Team" and
 * "Organization". ParticipantTypeValueConverter matches those exact texts, and the two
 * JsonConverter classes, one for the enum and one for its nullable form, read through its
 * FromStringOrDefault and write the member name from ToString.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines ParticipantType
    /// </summary>
    [JsonConverter(typeof(ParticipantTypeJsonConverter))]
    public enum ParticipantType
    {
        /// <summary>
        /// Enum Undefined for value: Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Athlete for value: Athlete
        /// </summary>
        Athlete = 2,

        /// <summary>
        /// Enum Team for value: Team
        /// </summary>
        Team = 3,

        /// <summary>
        /// Enum Organization for value: Organization
        /// </summary>
        Organization = 4
    }

    /// <summary>
    /// Numbering starts at 1, so default(ParticipantType), which is 0, matches none of the branches
    /// below.
    /// </summary>
    public static class ParticipantTypeValueConverter
    {
        /// <summary>
        /// Matching is ordinal and case-sensitive, so "team" is rejected with
        /// NotImplementedException, and a null value throws NullReferenceException on the first
        /// Equals.
        /// </summary>
        public static ParticipantType FromString(string value)
        {
            if (value.Equals("Undefined"))
                return ParticipantType.Undefined;
            if (value.Equals("Athlete"))
                return ParticipantType.Athlete;
            if (value.Equals("Team"))
                return ParticipantType.Team;
            if (value.Equals("Organization"))
                return ParticipantType.Organization;

            throw new NotImplementedException("Could not convert value to type ParticipantType: '" + value + "'");
        }

        /// <summary>
        /// Does the same checks as FromString, but unknown text such as "Club" returns null. A null
        /// argument still throws.
        /// </summary>
        public static ParticipantType? FromStringOrDefault(string value)
        {
            if (value.Equals("Undefined"))
                return ParticipantType.Undefined;
            if (value.Equals("Athlete"))
                return ParticipantType.Athlete;
            if (value.Equals("Team"))
                return ParticipantType.Team;
            if (value.Equals("Organization"))
                return ParticipantType.Organization;
            return null;
        }

        /// <summary>
        /// Any value outside the four members, such as (ParticipantType)0, reaches the
        /// NotImplementedException.
        /// </summary>
        public static string ToJsonValue(ParticipantType value)
        {
            if (value == ParticipantType.Undefined)
                return "Undefined";
            if (value == ParticipantType.Athlete)
                return "Athlete";
            if (value == ParticipantType.Team)
                return "Team";
            if (value == ParticipantType.Organization)
                return "Organization";

            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    public class ParticipantTypeJsonConverter : JsonConverter<ParticipantType>
    {
        public override ParticipantType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString returns null for a JSON null token and throws InvalidOperationException
            // for a number or other non-string token.
            string rawValue = reader.GetString();
            ParticipantType? value = rawValue == null ? default : ParticipantTypeValueConverter.FromStringOrDefault(rawValue);
            // A JSON null and an unrecognised string both arrive here as null and end in
            // JsonException, so Read never returns a value outside the four members.
            if (value != null)
                return value.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, ParticipantType participantType, JsonSerializerOptions options)
        {
            // The member name is the same text Read accepts. An unnamed value such as 5 would be
            // written as "5".
            writer.WriteStringValue(participantType.ToString());
        }
    }

    public class ParticipantTypeNullableJsonConverter : JsonConverter<ParticipantType?>
    {
        public override ParticipantType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string rawValue = reader.GetString();
            ParticipantType? value = rawValue == null ? default : ParticipantTypeValueConverter.FromStringOrDefault(rawValue);
            if (value != null)
                return value.Value;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, ParticipantType? participantType, JsonSerializerOptions options)
        {
            // A null value becomes the quoted string "null", not a JSON null literal, and Read
            // maps that text to no member.
            writer.WriteStringValue((participantType?.ToString() ?? "null"));
        }
    }
}
