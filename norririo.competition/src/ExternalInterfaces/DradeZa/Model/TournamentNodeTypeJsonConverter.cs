/*
 * Maps TournamentNodeType to and from the JSON strings "Competition" through "Cup", and plugs that
 * mapping into System.Text.Json through two converters: one for the plain enum and one for its
 * nullable form. Both converters read the token's string and pass it to FromStringOrDefault. A
 * null token or an unmatched string becomes a JsonException. Writing uses the enum's own ToString
 * rather than ToJsonValue. FromString and ToJsonValue are not called by the converters here, and
 * they throw NotImplementedException on an unknown value where FromStringOrDefault returns null.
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
    /// Converts TournamentNodeType enums
    /// </summary>
    public static class TournamentNodeTypeValueConverter
    {
        public static TournamentNodeType FromString(string value)
        {
            // string.Equals(string) compares ordinally, so matching is case-sensitive:
            // "competition" or "Cup " match nothing and fall through to the throw. A null value
            // throws NullReferenceException at this first call.
            if (value.Equals("Competition"))
                return TournamentNodeType.Competition;

            if (value.Equals("Discipline"))
                return TournamentNodeType.Discipline;

            if (value.Equals("Gender"))
                return TournamentNodeType.Gender;

            if (value.Equals("Event"))
                return TournamentNodeType.Event;

            if (value.Equals("Phase"))
                return TournamentNodeType.Phase;

            if (value.Equals("Unit"))
                return TournamentNodeType.Unit;

            if (value.Equals("Session"))
                return TournamentNodeType.Session;

            if (value.Equals("Season"))
                return TournamentNodeType.Season;

            if (value.Equals("Cup"))
                return TournamentNodeType.Cup;

            // Reached for any string outside the nine names, including the empty string.
            throw new NotImplementedException($"Could not convert value to type TournamentNodeType: '{value}'");
        }

        /// <summary>
        /// Runs the same nine checks as FromString, but an unknown string yields null instead of
        /// throwing; both converters below turn that null into a JsonException.
        /// </summary>
        public static TournamentNodeType? FromStringOrDefault(string value)
        {
            if (value.Equals("Competition"))
                return TournamentNodeType.Competition;

            if (value.Equals("Discipline"))
                return TournamentNodeType.Discipline;

            if (value.Equals("Gender"))
                return TournamentNodeType.Gender;

            if (value.Equals("Event"))
                return TournamentNodeType.Event;

            if (value.Equals("Phase"))
                return TournamentNodeType.Phase;

            if (value.Equals("Unit"))
                return TournamentNodeType.Unit;

            if (value.Equals("Session"))
                return TournamentNodeType.Session;

            if (value.Equals("Season"))
                return TournamentNodeType.Season;

            if (value.Equals("Cup"))
                return TournamentNodeType.Cup;

            return null;
        }

        public static string ToJsonValue(TournamentNodeType value)
        {
            if (value == TournamentNodeType.Competition)
                return "Competition";

            if (value == TournamentNodeType.Discipline)
                return "Discipline";

            if (value == TournamentNodeType.Gender)
                return "Gender";

            if (value == TournamentNodeType.Event)
                return "Event";

            if (value == TournamentNodeType.Phase)
                return "Phase";

            if (value == TournamentNodeType.Unit)
                return "Unit";

            if (value == TournamentNodeType.Session)
                return "Session";

            if (value == TournamentNodeType.Season)
                return "Season";

            if (value == TournamentNodeType.Cup)
                return "Cup";

            // Reached only for an enum value outside the nine listed, such as an integer cast to
            // TournamentNodeType.
            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    /// <summary>
    /// A Json converter for type TournamentNodeType
    /// </summary>
    public class TournamentNodeTypeJsonConverter : JsonConverter<TournamentNodeType>
    {
        /// <summary>
        /// Returns a TournamentNodeType from the Json object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public override TournamentNodeType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString returns null for a JSON null token and throws InvalidOperationException
            // for tokens that are not strings, such as numbers or booleans.
            var enumString = reader.GetString();

            // Null is checked before the call because FromStringOrDefault calls Equals on its
            // argument.
            var result = enumString == null ? null : TournamentNodeTypeValueConverter.FromStringOrDefault(enumString);
            
            // Example: "Phase" yields TournamentNodeType.Phase, while "Round" and a JSON null both
            // leave result null and end here.
            if (result == null)
                throw new JsonException();

            return (TournamentNodeType)result;
        }

        /// <summary>
        /// Writes the TournamentNodeType to the json writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="tournamentNodeType"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public override void Write(Utf8JsonWriter writer, TournamentNodeType tournamentNodeType, JsonSerializerOptions options)
        {
            // ToString gives the member name, so Cup becomes "Cup"; a value with no named member
            // is written as its number.
            writer.WriteStringValue(tournamentNodeType.ToString());
        }
    }

    /// <summary>
    /// A Json converter for type TournamentNodeType?
    /// </summary>
    public class TournamentNodeTypeNullableJsonConverter : JsonConverter<TournamentNodeType?>
    {
        /// <summary>
        /// Returns a TournamentNodeType? from the Json object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public override TournamentNodeType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Uses the same read path as the non-nullable converter: a JSON null token is not
            // mapped to a null result but raises JsonException at the check below.
            var enumString = reader.GetString();

            var result = enumString == null ? null : TournamentNodeTypeValueConverter.FromStringOrDefault(enumString);

            if (result == null)
                throw new JsonException();

            return (TournamentNodeType)result;
        }

        /// <summary>
        /// Writes the TournamentNodeType? to the json writer
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="tournamentNodeType"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public override void Write(Utf8JsonWriter writer, TournamentNodeType? tournamentNodeType, JsonSerializerOptions options)
        {
            // A null value is written as the JSON string "null", not as a JSON null token.
            writer.WriteStringValue(tournamentNodeType == null ? "null" : tournamentNodeType.ToString());
        }
    }
}
