/*
 * Converts RankingResult to and from JSON with System.Text.Json. Read walks the tokens of one
 * object (or array) at its own depth and stores each known property in an Option, which records
 * whether the property appeared as well as its value. It then enforces the required and
 * non-nullable rules and builds the result through the RankingResult constructor. Write opens an
 * object and hands off to WriteProperties, which runs the same kind of checks before emitting only
 * the properties whose Option is set. Nested values go through JsonSerializer with the caller's
 * options, and the two enum-like fields go through ParticipantTypeValueConverter and
 * MedalTypeValueConverter in both directions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Holds no fields: all per-call state lives in locals of Read, so nothing carries over between
    /// calls.
    /// </summary>
    public class RankingResultJsonConverter : JsonConverter<RankingResult>
    {
        /// <summary>
        /// Deserializes json to <see cref="RankingResult" />
        /// </summary>  
        public override RankingResult Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth is the reference point for the rest of the loop. For an object
            // that starts at depth 0, its own property names sit at depth 1 and its closing brace
            // at depth 0, while the tokens of nested values sit deeper.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array start is accepted here; any scalar token raises
            // JsonException before a single property is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Kept so the loop knows which kind of end token closes the value it began on.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every Option stays default until its property is read. The checks after the loop use
            // IsSet to tell an absent property from one that was present, including one present
            // with a null value.
            Option<string> rank = default;
            Option<string> participantId = default;
            Option<ParticipantType?> participantType = default;
            Option<string> organizationId = default;
            Option<RankingResultNames> names = default;
            Option<string> bib = default;
            Option<string> sportClass = default;
            Option<List<string>> guideParticipantIds = default;
            Option<bool?> rankIsEqual = default;
            Option<int?> rankOrder = default;
            Option<Dictionary<string, int>> otherRankOrder = default;
            Option<MedalType?> medal = default;
            Option<string> result = default;
            Option<string> irm = default;
            Option<string> diff = default;
            Option<string> qualificationMark = default;
            Option<string> potentialQualificationMark = default;
            Option<int?> move = default;
            Option<Dictionary<string, string>> details = default;

            // Stops at the matching end token. If the reader runs out of tokens first, Read
            // returns false and the loop ends with whatever has been collected so far.
            while (utf8JsonReader.Read())
            {
                // The depth comparison matters here: a nested object's EndObject is deeper, so
                // only the outer closing brace ends the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Same rule for an array start; a nested EndArray at a greater depth does not stop
                // the loop.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only top-level property names are handled, meaning those exactly one level below
                // the start. Names inside nested values that the switch has not consumed are
                // skipped this way.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves the reader from the property name onto its value token, which every
                    // case below reads.
                    utf8JsonReader.Read();

                    // Matching is by exact, case-sensitive string; "Rank" would fall through to
                    // default.
                    switch (propertyName)
                    {
                        case "rank":
                            // For a JSON null, GetString returns null, so rank becomes set with a
                            // null value, which the check after the loop rejects. For a number or
                            // bool token, GetString throws.
                            rank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "participantId":
                            participantId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "participantType":
                            // An explicit null leaves participantType unset, so it is treated the
                            // same as an absent property.
                            string participantTypeRawValue = utf8JsonReader.GetString();
                            if (participantTypeRawValue == null)
                                break;
                            // Whatever the converter returns is wrapped. If it carries no value,
                            // the non-nullable check after the loop throws.
                            participantType = new Option<ParticipantType?>(ParticipantTypeValueConverter.FromStringOrDefault(participantTypeRawValue));
                            break;
                        case "organizationId":
                            organizationId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "names":
                            // Deserialize with the reader by ref consumes the whole nested value
                            // and leaves the reader on its end token, so the outer loop resumes
                            // after it.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            names = new Option<RankingResultNames>(JsonSerializer.Deserialize<RankingResultNames>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "bib":
                            bib = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "sportClass":
                            sportClass = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "guideParticipantIds":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            guideParticipantIds = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetBoolean throws for anything other than a true or false token, for
                            // example the string "true".
                            rankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetInt32 throws for non-numeric tokens and for numbers outside Int32
                            // or with fractions, for example 2147483648 or 1.5.
                            rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "otherRankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            otherRankOrder = new Option<Dictionary<string, int>>(JsonSerializer.Deserialize<Dictionary<string, int>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "medal":
                            string medalRawValue = utf8JsonReader.GetString();
                            if (medalRawValue == null)
                                break;
                            // As with participantType, a raw null is skipped, and a converter
                            // result with no value is caught after the loop.
                            medal = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalRawValue));
                            break;
                        case "result":
                            result = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "irm":
                            irm = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "diff":
                            diff = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "qualificationMark":
                            qualificationMark = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "potentialQualificationMark":
                            potentialQualificationMark = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "move":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // A JSON null leaves move unset, so an incoming "move": null is
                            // omitted when the object is written back.
                            move = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "details":
                            // The null test is inverted compared with the other cases, but the
                            // outcome is the same: a JSON null leaves details unset.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                details = new Option<Dictionary<string, string>>(JsonSerializer.Deserialize<Dictionary<string, string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown properties are ignored. If their value is an object or array,
                        // its inner tokens are passed over by the depth test above rather than by
                        // an explicit skip.
                        default:
                            break;
                    }
                }
            }

            // rank is the only required property; an object without it fails even if it is
            // otherwise complete.
            if (!rank.IsSet)
                throw new ArgumentException("Property is required for class RankingResult.", nameof(rank));

            // An explicit "rank": null reaches this point as set with a null value and is
            // rejected.
            if (rank.IsSet && rank.Value == null)
                throw new ArgumentNullException(nameof(rank), "Property is not nullable for class RankingResult.");

            // participantId may be absent but not null, unlike organizationId, bib, result and the
            // other plain strings, which keep a set-but-null value.
            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class RankingResult.");

            if (participantType.IsSet && !participantType.Value.HasValue)
                throw new ArgumentNullException(nameof(participantType), "Property is not nullable for class RankingResult.");

            // These reference-typed checks only fire if Deserialize returns null for a non-null
            // token, because JSON nulls were already skipped.
            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class RankingResult.");

            if (rankIsEqual.IsSet && !rankIsEqual.Value.HasValue)
                throw new ArgumentNullException(nameof(rankIsEqual), "Property is not nullable for class RankingResult.");

            if (rankOrder.IsSet && !rankOrder.Value.HasValue)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class RankingResult.");

            if (otherRankOrder.IsSet && otherRankOrder.Value == null)
                throw new ArgumentNullException(nameof(otherRankOrder), "Property is not nullable for class RankingResult.");

            if (medal.IsSet && !medal.Value.HasValue)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class RankingResult.");

            if (details.IsSet && details.Value == null)
                throw new ArgumentNullException(nameof(details), "Property is not nullable for class RankingResult.");

            // rank is passed unwrapped because it is required. Every other value stays wrapped, so
            // the constructor receives the set or unset state along with the value.
            return new RankingResult(rank.Value, participantId, participantType, organizationId, names, bib, sportClass, guideParticipantIds, rankIsEqual, rankOrder, otherRankOrder, medal, result, irm, diff, qualificationMark, potentialQualificationMark, move, details);
        }

        /// <summary>
        /// Serializes a <see cref="RankingResult" />
        /// </summary>
        public override void Write(Utf8JsonWriter writer, RankingResult rankingResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // The object braces live here so that WriteProperties can also emit these properties
            // into an object a caller has already opened.
            writer.WriteStartObject();

            // Any exception thrown inside WriteProperties leaves the writer with this object still
            // open.
            WriteProperties(writer, rankingResult, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RankingResult" />
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, RankingResult rankingResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // All checks run before the first property is written, so a failed check emits none of
            // this object's properties.
            if (rankingResult.Rank == null)
                throw new ArgumentNullException(nameof(rankingResult.Rank), "Property is required for class RankingResult.");

            // Set-but-null is rejected for the same properties that Read refuses as null. This
            // keeps written output readable by Read.
            if (rankingResult.ParticipantIdOption.IsSet && rankingResult.ParticipantId == null)
                throw new ArgumentNullException(nameof(rankingResult.ParticipantId), "Property is required for class RankingResult.");

            if (rankingResult.GuideParticipantIdsOption.IsSet && rankingResult.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(rankingResult.GuideParticipantIds), "Property is required for class RankingResult.");

            if (rankingResult.OtherRankOrderOption.IsSet && rankingResult.OtherRankOrder == null)
                throw new ArgumentNullException(nameof(rankingResult.OtherRankOrder), "Property is required for class RankingResult.");

            if (rankingResult.DetailsOption.IsSet && rankingResult.Details == null)
                throw new ArgumentNullException(nameof(rankingResult.Details), "Property is required for class RankingResult.");

            // rank is always written, and always first; the other properties follow in a fixed
            // order.
            writer.WriteString("rank", rankingResult.Rank);

            if (rankingResult.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", rankingResult.ParticipantId);

            // The enum value is turned into its JSON string by the converter, the reverse of
            // FromStringOrDefault in Read.
            if (rankingResult.ParticipantTypeOption.IsSet)
            {
                var participantTypeRawValue = ParticipantTypeValueConverter.ToJsonValue(rankingResult.ParticipantType.Value);
                writer.WriteString("participantType", participantTypeRawValue);
            }

            // For nullable strings, set-with-null writes an explicit JSON null and unset writes
            // nothing. Read treats these two cases the same way, so they round-trip.
            if (rankingResult.OrganizationIdOption.IsSet)
            {
                if (rankingResult.OrganizationIdOption.Value != null)
                    writer.WriteString("organizationId", rankingResult.OrganizationId);
                else
                    writer.WriteNull("organizationId");
            }

            // Names is written through JsonSerializer so that any converter registered in the
            // options for RankingResultNames is used.
            if (rankingResult.NamesOption.IsSet)
            {
                if (rankingResult.NamesOption.Value != null)
                {
                    writer.WritePropertyName("names");
                    JsonSerializer.Serialize(writer, rankingResult.Names, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("names");
            }

            if (rankingResult.BibOption.IsSet)
            {
                if (rankingResult.BibOption.Value != null)
                    writer.WriteString("bib", rankingResult.Bib);
                else
                    writer.WriteNull("bib");
            }

            if (rankingResult.SportClassOption.IsSet)
            {
                if (rankingResult.SportClassOption.Value != null)
                    writer.WriteString("sportClass", rankingResult.SportClass);
                else
                    writer.WriteNull("sportClass");
            }

            // There is no null branch here, because a set-but-null list was already rejected
            // above.
            if (rankingResult.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                JsonSerializer.Serialize(writer, rankingResult.GuideParticipantIds, jsonSerializerOptions);
            }

            // The first Value unwraps the Option and the second unwraps the bool?. For example, an
            // Option holding true writes "rankIsEqual": true.
            if (rankingResult.RankIsEqualOption.IsSet)
                writer.WriteBoolean("rankIsEqual", rankingResult.RankIsEqualOption.Value.Value);

            // Same unwrapping as rankIsEqual. An Option holding 3 writes "rankOrder": 3 as a JSON
            // number, not a string.
            if (rankingResult.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", rankingResult.RankOrderOption.Value.Value);

            if (rankingResult.OtherRankOrderOption.IsSet)
            {
                writer.WritePropertyName("otherRankOrder");
                JsonSerializer.Serialize(writer, rankingResult.OtherRankOrder, jsonSerializerOptions);
            }

            // Same conversion as participantType, using the medal converter.
            if (rankingResult.MedalOption.IsSet)
            {
                var medalRawValue = MedalTypeValueConverter.ToJsonValue(rankingResult.Medal.Value);
                writer.WriteString("medal", medalRawValue);
            }

            // The remaining string properties follow the organizationId pattern: set with a value
            // writes a string, set with null writes null, and unset writes nothing.
            if (rankingResult.ResultOption.IsSet)
            {
                if (rankingResult.ResultOption.Value != null)
                    writer.WriteString("result", rankingResult.Result);
                else
                    writer.WriteNull("result");
            }

            if (rankingResult.IrmOption.IsSet)
            {
                if (rankingResult.IrmOption.Value != null)
                    writer.WriteString("irm", rankingResult.Irm);
                else
                    writer.WriteNull("irm");
            }

            if (rankingResult.DiffOption.IsSet)
            {
                if (rankingResult.DiffOption.Value != null)
                    writer.WriteString("diff", rankingResult.Diff);
                else
                    writer.WriteNull("diff");
            }

            if (rankingResult.QualificationMarkOption.IsSet)
            {
                if (rankingResult.QualificationMarkOption.Value != null)
                    writer.WriteString("qualificationMark", rankingResult.QualificationMark);
                else
                    writer.WriteNull("qualificationMark");
            }

            if (rankingResult.PotentialQualificationMarkOption.IsSet)
            {
                if (rankingResult.PotentialQualificationMarkOption.Value != null)
                    writer.WriteString("potentialQualificationMark", rankingResult.PotentialQualificationMark);
                else
                    writer.WriteNull("potentialQualificationMark");
            }

            // move is the only integer with a null branch. A set-but-null move writes "move":
            // null, but Read would load that back as unset.
            if (rankingResult.MoveOption.IsSet)
            {
                if (rankingResult.MoveOption.Value != null)
                    writer.WriteNumber("move", rankingResult.MoveOption.Value.Value);
                else
                    writer.WriteNull("move");
            }

            // details keeps the same order as in Read and has no null branch, since the check
            // above rejects a set-but-null dictionary.
            if (rankingResult.DetailsOption.IsSet)
            {
                writer.WritePropertyName("details");
                JsonSerializer.Serialize(writer, rankingResult.Details, jsonSerializerOptions);
            }
        }
    }
}
