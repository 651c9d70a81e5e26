/*
 * Converts RaceIntermediate to and from JSON with System.Text.Json, token by token. Read walks one
 * object, matches only property names one level below the starting depth and collects each known
 * field into a local Option. It then checks that rank is present and not null, and passes all the
 * Options to the RaceIntermediate constructor so that set and unset states carry over. Write opens
 * an object and delegates to WriteProperties, which always emits rank and emits every other field
 * only when its Option is set. Nullable fields that were set to null come out as an explicit JSON
 * null.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="RaceIntermediate" />
    /// </summary>
    public class RaceIntermediateJsonConverter : JsonConverter<RaceIntermediate>
    {
        /// <summary>
        /// Returns a <see cref="RaceIntermediate" /> from the Json object
        /// </summary>
        public override RaceIntermediate Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The loop uses this depth both to stop at the matching EndObject and to accept only
            // property names one level deeper. Example: with the reader on the object's
            // StartObject at depth 0, its own names sit at depth 1 and names inside raceMembers
            // entries at depth 3. Only the depth-1 names are matched, and the EndObject back at
            // depth 0 ends the loop.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader may be on the object's StartObject or on the property name that holds the
            // object. Any other token, such as a bare string or an array, throws JsonException
            // before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.PropertyName)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every local starts as a default, unset Option. A field stays unset when its property
            // is absent, and the int and bool fields also stay unset when their JSON value is
            // null.
            Option<string> rank = default;
            Option<int?> number = default;
            Option<RaceIntermediateType?> type = default;
            Option<bool?> rankIsEqual = default;
            Option<int?> rankOrder = default;
            Option<string> time = default;
            Option<string> points = default;
            Option<string> lapTime = default;
            Option<string> lapTimeOfficial = default;
            Option<string> diff = default;
            Option<int?> move = default;
            Option<int?> moveOfficial = default;
            Option<bool?> isPhoto = default;
            Option<bool?> isUnconfirmed = default;
            Option<string> memberId = default;
            Option<List<RaceMember>> raceMembers = default;

            while (utf8JsonReader.Read())
            {
                // Both break tests end the loop on the EndObject at the starting depth. For a
                // PropertyName start, that is the end of the property's object value, because that
                // value's StartObject and EndObject share the property name's depth.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.PropertyName && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the name to its value so that each case below reads the value
                    // token directly.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        // GetString returns null for a JSON null, so "rank": null yields a set
                        // Option holding null, which the check after the loop rejects. A
                        // non-string token such as a number makes the reader throw
                        // InvalidOperationException.
                        case "rank":
                            rank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // A JSON null leaves number unset rather than set to null. GetInt32 throws
                        // FormatException for numbers outside the Int32 range or with a fraction,
                        // such as 3000000000 or 1.5, and InvalidOperationException for non-number
                        // tokens.
                        case "number":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                number = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "type":
                            // A null string leaves type unset. Any other string is mapped to the
                            // enum by RaceIntermediateTypeValueConverter.FromStringOrDefault, and
                            // a null result from that mapping is rejected after the loop.
                            string typeRawValue = utf8JsonReader.GetString();
                            if (typeRawValue == null)
                                break;
                            type = new Option<RaceIntermediateType?>(RaceIntermediateTypeValueConverter.FromStringOrDefault(typeRawValue));
                            break;
                        case "rankIsEqual":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        // The string fields keep a JSON null as a set Option holding null, so
                        // WriteProperties later emits "time": null again instead of dropping it.
                        case "time":
                            time = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "points":
                            points = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "lapTime":
                            lapTime = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "lapTimeOfficial":
                            lapTimeOfficial = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "diff":
                            diff = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unlike the string fields, a JSON null here is dropped, so writing the
                        // object back omits move instead of writing null.
                        case "move":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                move = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "moveOfficial":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                moveOfficial = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        // GetBoolean accepts only true and false tokens and throws
                        // InvalidOperationException for anything else, such as the string "true".
                        case "isPhoto":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isPhoto = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isUnconfirmed":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isUnconfirmed = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "memberId":
                            memberId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Deserialize leaves the reader on the list's closing EndArray, so the
                        // next Read continues with the following property. The same options are
                        // passed so that any converter registered for RaceMember applies.
                        case "raceMembers":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                raceMembers = new Option<List<RaceMember>>(JsonSerializer.Deserialize<List<RaceMember>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown names are ignored without skipping their value. If that value is
                        // an object or array, the loop walks through its tokens, and the depth
                        // test keeps the nested names from matching any case above.
                        default:
                            break;
                    }
                }
            }

            // Rank is the only required property: when it is absent, ArgumentException is thrown,
            // and when it is present as null, ArgumentNullException is thrown.
            if (!rank.IsSet)
                throw new ArgumentException("Property is required for class RaceIntermediate.", nameof(rank));

            if (rank.IsSet && rank.Value == null)
                throw new ArgumentNullException(nameof(rank), "Property is not nullable for class RaceIntermediate.");

            if (number.IsSet && number.Value == null)
                throw new ArgumentNullException(nameof(number), "Property is not nullable for class RaceIntermediate.");

            if (type.IsSet && type.Value == null)
                throw new ArgumentNullException(nameof(type), "Property is not nullable for class RaceIntermediate.");

            if (rankIsEqual.IsSet && rankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(rankIsEqual), "Property is not nullable for class RaceIntermediate.");

            if (rankOrder.IsSet && rankOrder.Value == null)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class RaceIntermediate.");

            // Rank is unwrapped to a plain string because the constructor takes it that way. The
            // other Options are passed unchanged, so fields that were absent stay unset on the
            // instance.
            return new RaceIntermediate(rank.Value, number, type, rankIsEqual, rankOrder, time, points, lapTime, lapTimeOfficial, diff, move, moveOfficial, isPhoto, isUnconfirmed, memberId, raceMembers);
        }

        /// <summary>
        /// Serializes a <see cref="RaceIntermediate" />
        /// </summary>
        public override void Write(Utf8JsonWriter writer, RaceIntermediate raceIntermediate, JsonSerializerOptions jsonSerializerOptions)
        {
            // Opens and closes the object around WriteProperties, which a caller can also use on
            // its own to add these properties to an object already started on the writer.
            writer.WriteStartObject();

            WriteProperties(writer, raceIntermediate, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RaceIntermediate" />
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, RaceIntermediate raceIntermediate, JsonSerializerOptions jsonSerializerOptions)
        {
            // The null check comes first, so a null Rank throws before any property is written.
            if (raceIntermediate.Rank == null)
                throw new ArgumentNullException(nameof(raceIntermediate.Rank), "Property is required for class RaceIntermediate.");

            writer.WriteString("rank", raceIntermediate.Rank);

            // Number, type, rankIsEqual and rankOrder are written only when set and have no null
            // branch. Read never returns an instance holding a set null in any of these four.
            if (raceIntermediate.NumberOption.IsSet)
                writer.WriteNumber("number", raceIntermediate.NumberOption.Value.Value);

            if (raceIntermediate.TypeOption.IsSet)
            {
                // The enum is turned into its JSON text by
                // RaceIntermediateTypeValueConverter.ToJsonValue.
                var typeRawValue = RaceIntermediateTypeValueConverter.ToJsonValue(raceIntermediate.Type.Value);
                writer.WriteString("type", typeRawValue);
            }

            if (raceIntermediate.RankIsEqualOption.IsSet)
                writer.WriteBoolean("rankIsEqual", raceIntermediate.RankIsEqualOption.Value.Value);

            if (raceIntermediate.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", raceIntermediate.RankOrderOption.Value.Value);

            // For the string fields, move, moveOfficial, the two flags and memberId, a set Option
            // holding null is written as an explicit null, while an unset Option writes nothing.
            // Example: setting Time = null gives "time": null.
            if (raceIntermediate.TimeOption.IsSet)
                if (raceIntermediate.TimeOption.Value != null)
                    writer.WriteString("time", raceIntermediate.Time);
                else
                    writer.WriteNull("time");

            if (raceIntermediate.PointsOption.IsSet)
                if (raceIntermediate.PointsOption.Value != null)
                    writer.WriteString("points", raceIntermediate.Points);
                else
                    writer.WriteNull("points");

            if (raceIntermediate.LapTimeOption.IsSet)
                if (raceIntermediate.LapTimeOption.Value != null)
                    writer.WriteString("lapTime", raceIntermediate.LapTime);
                else
                    writer.WriteNull("lapTime");

            if (raceIntermediate.LapTimeOfficialOption.IsSet)
                if (raceIntermediate.LapTimeOfficialOption.Value != null)
                    writer.WriteString("lapTimeOfficial", raceIntermediate.LapTimeOfficial);
                else
                    writer.WriteNull("lapTimeOfficial");

            if (raceIntermediate.DiffOption.IsSet)
                if (raceIntermediate.DiffOption.Value != null)
                    writer.WriteString("diff", raceIntermediate.Diff);
                else
                    writer.WriteNull("diff");

            if (raceIntermediate.MoveOption.IsSet)
                if (raceIntermediate.MoveOption.Value != null)
                    writer.WriteNumber("move", raceIntermediate.MoveOption.Value.Value);
                else
                    writer.WriteNull("move");

            if (raceIntermediate.MoveOfficialOption.IsSet)
                if (raceIntermediate.MoveOfficialOption.Value != null)
                    writer.WriteNumber("moveOfficial", raceIntermediate.MoveOfficialOption.Value.Value);
                else
                    writer.WriteNull("moveOfficial");

            if (raceIntermediate.IsPhotoOption.IsSet)
                if (raceIntermediate.IsPhotoOption.Value != null)
                    writer.WriteBoolean("isPhoto", raceIntermediate.IsPhotoOption.Value.Value);
                else
                    writer.WriteNull("isPhoto");

            if (raceIntermediate.IsUnconfirmedOption.IsSet)
                if (raceIntermediate.IsUnconfirmedOption.Value != null)
                    writer.WriteBoolean("isUnconfirmed", raceIntermediate.IsUnconfirmedOption.Value.Value);
                else
                    writer.WriteNull("isUnconfirmed");

            if (raceIntermediate.MemberIdOption.IsSet)
                if (raceIntermediate.MemberIdOption.Value != null)
                    writer.WriteString("memberId", raceIntermediate.MemberId);
                else
                    writer.WriteNull("memberId");

            if (raceIntermediate.RaceMembersOption.IsSet)
            {
                if (raceIntermediate.RaceMembersOption.Value != null)
                {
                    // The name is written separately because the serializer then writes the list
                    // as the value, using the same options.
                    writer.WritePropertyName("raceMembers");
                    JsonSerializer.Serialize(writer, raceIntermediate.RaceMembers, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("raceMembers");
            }
        }
    }
}
