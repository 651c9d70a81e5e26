/*
 * Converts CombinedResult values to and from JSON with System.Text.Json, and tracks for every
 * property whether it was present, so a missing property is kept apart from one sent as null. Read
 * walks the tokens of one object and fills an Option for each known property. Enum-like strings go
 * through the value converters, and nested lists, dictionaries and objects go to JsonSerializer
 * with the same options. It then rejects a set-but-null value for the properties that must not be
 * null, and builds the result. Write opens an object and calls WriteProperties, which repeats
 * those checks and then writes only the set properties, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Registered as the System.Text.Json converter for CombinedResult. It has no fields, so each
    /// call works only on its arguments.
    /// </summary>
    public class CombinedResultJsonConverter : JsonConverter<CombinedResult>
    {
        /// <summary>
        /// Expects the reader on the token that opens the value, and returns with the reader on the
        /// matching end token, which is where System.Text.Json requires a converter to leave it.
        /// Example: reading {"bib":"7","rank":"1"} from depth 0 puts both names at depth 1, so bib
        /// and rank become set and every other Option stays unset.
        /// </summary>
        public override CombinedResult Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. This object's own property names sit one level deeper,
            // and its closing token returns to this depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other start token, such as a bare string, number or null, fails with
            // JsonException, which the serializer reports as a deserialization error.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Kept so that the loop stops only at an end token of the same kind as the opening
            // token.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts unset and becomes set only when its name is met. This is how an
            // absent property stays apart from one sent as null, both here and when written back.
            Option<string?> participantId = default;
            Option<ParticipantType?> participantType = default;
            Option<string> bib = default;
            Option<string?> sportClass = default;
            Option<List<string>?> guideParticipantIds = default;
            Option<string?> startPosition = default;
            Option<int?> startOrder = default;
            Option<string?> startUnit = default;
            Option<CardType?> previousCard = default;
            Option<string> rank = default;
            Option<bool?> rankIsEqual = default;
            Option<int?> rankOrder = default;
            Option<string?> unitRank = default;
            Option<bool?> unitRankIsEqual = default;
            Option<Dictionary<string, int>> otherRankOrder = default;
            Option<MedalType?> medal = default;
            Option<string?> result = default;
            Option<string?> irm = default;
            Option<string?> diff = default;
            Option<string?> dqRule = default;
            Option<string?> dqDescription = default;
            Option<CardType?> card = default;
            Option<bool?> underProtest = default;
            Option<CombinedResultRelatedRankings> relatedRankings = default;
            Option<string?> qualificationMark = default;
            Option<string?> potentialQualificationMark = default;
            Option<string?> qualificationPhase = default;
            Option<string?> recordFlags = default;
            Option<List<RecordData>?> recordData = default;
            Option<string?> previousPhase = default;
            Option<string?> previousPersonalBest = default;
            Option<string?> previousSeasonBest = default;
            Option<string?> worldRank = default;
            Option<List<SubResult>?> subEventResults = default;

            // Reads token by token. Tokens inside the nested values of unknown properties are
            // visited too, but nothing happens to them, because their property names are deeper
            // than the depth test below allows.
            while (utf8JsonReader.Read())
            {
                // Depth is compared so that the closing brace of a nested object does not end the
                // read early. Without it, the first nested object's end would stop parsing partway
                // through this object.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names that belong directly to this object are handled. A nested object
                // holding its own property called rank at depth 2 does not overwrite this object's
                // rank.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token, so each case below reads the value that belongs
                    // to the name.
                    utf8JsonReader.Read();

                    // Matching is an exact, case-sensitive string switch, so the options'
                    // case-insensitivity setting has no effect on these names. If a name appears
                    // twice, the later value overwrites the earlier one, because each case simply
                    // assigns.
                    switch (propertyName)
                    {
                        case "participantId":
                            // A JSON null still sets the Option, with a null value, so the check
                            // after the loop can reject it. A number or other non-string token
                            // makes GetString throw InvalidOperationException.
                            participantId = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "participantType":
                            // A JSON null makes this break before assigning, so participantType
                            // stays unset, and null and absence read the same way for this
                            // property. A string is mapped through the value converter.
                            var participantTypeRawValue = utf8JsonReader.GetString();
                            if (participantTypeRawValue == null)
                                break;
                            participantType = new Option<ParticipantType?>(ParticipantTypeValueConverter.FromStringOrDefault(participantTypeRawValue));
                            break;
                        case "bib":
                            bib = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "sportClass":
                            // Nullable string: a JSON null sets the Option with a null value. This
                            // is allowed and is written back later as an explicit null.
                            sportClass = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "guideParticipantIds":
                            // Null is skipped before deserializing, so the list stays unset rather
                            // than being set to null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing bracket, so the outer loop carries on with the next
                            // property.
                            guideParticipantIds = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "startPosition":
                            startPosition = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "startOrder":
                            // Null leaves startOrder unset. A document carrying "startOrder": null
                            // therefore comes out of Write without the property, not with a null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetInt32 throws InvalidOperationException for a non-number token,
                            // and FormatException for a number that is not an Int32, such as
                            // 3000000000 or 1.5.
                            startOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startUnit":
                            startUnit = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "previousCard":
                            var previousCardRawValue = utf8JsonReader.GetString();
                            if (previousCardRawValue == null)
                                break;
                            previousCard = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(previousCardRawValue));
                            break;
                        case "rank":
                            rank = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "rankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetBoolean accepts only true and false tokens. A string such as
                            // "true" throws InvalidOperationException.
                            rankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "unitRank":
                            unitRank = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "unitRankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            unitRankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "otherRankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Deserialized by the serializer with the same options. Keys come from
                            // the JSON property names, and each value must be a number that fits
                            // Int32.
                            otherRankOrder = new Option<Dictionary<string, int>>(JsonSerializer.Deserialize<Dictionary<string, int>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "medal":
                            var medalRawValue = utf8JsonReader.GetString();
                            if (medalRawValue == null)
                                break;
                            // A non-null string is mapped to a MedalType through the value
                            // converter. A JSON null leaves medal unset.
                            medal = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalRawValue));
                            break;
                        case "result":
                            result = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "irm":
                            irm = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "diff":
                            diff = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "dqRule":
                            dqRule = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "dqDescription":
                            dqDescription = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "card":
                            var cardRawValue = utf8JsonReader.GetString();
                            if (cardRawValue == null)
                                break;
                            // Uses the same CardTypeValueConverter as previousCard, so both
                            // properties map strings to CardType the same way.
                            card = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(cardRawValue));
                            break;
                        case "underProtest":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            underProtest = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "relatedRankings":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The nested object is handed to the serializer, which picks the
                            // handling for CombinedResultRelatedRankings from the same options.
                            relatedRankings = new Option<CombinedResultRelatedRankings>(JsonSerializer.Deserialize<CombinedResultRelatedRankings>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "qualificationMark":
                            qualificationMark = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "potentialQualificationMark":
                            potentialQualificationMark = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "qualificationPhase":
                            qualificationPhase = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "recordFlags":
                            recordFlags = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "recordData":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Each array element is deserialized as RecordData. The reader ends on
                            // the array's closing bracket.
                            recordData = new Option<List<RecordData>?>(JsonSerializer.Deserialize<List<RecordData>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "previousPhase":
                            previousPhase = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "previousPersonalBest":
                            previousPersonalBest = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "previousSeasonBest":
                            previousSeasonBest = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "worldRank":
                            worldRank = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "subEventResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Each array element is deserialized as SubResult, so nested results
                            // can carry their own structure.
                            subEventResults = new Option<List<SubResult>?>(JsonSerializer.Deserialize<List<SubResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        default:
                            // Unknown names are ignored. Their value is not skipped explicitly;
                            // for an object or array value, the loop walks through its contents
                            // without matching anything, because of the depth test.
                            break;
                    }
                }
            }

            // These checks cover only the properties that must not be null, and fire for a set
            // Option holding null. Example: {"rank": null} sets rank to null and throws below,
            // while leaving rank out passes.
            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class CombinedResult.");

            // participantType is set only from a non-null string, so this throws only if the
            // converter's result is null.
            if (participantType.IsSet && participantType.Value == null)
                throw new ArgumentNullException(nameof(participantType), "Property is not nullable for class CombinedResult.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class CombinedResult.");

            // A JSON null breaks before assignment, so this throws only if the deserializer itself
            // returns null for a non-null token.
            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class CombinedResult.");

            if (previousCard.IsSet && previousCard.Value == null)
                throw new ArgumentNullException(nameof(previousCard), "Property is not nullable for class CombinedResult.");

            if (rank.IsSet && rank.Value == null)
                throw new ArgumentNullException(nameof(rank), "Property is not nullable for class CombinedResult.");

            if (rankIsEqual.IsSet && rankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(rankIsEqual), "Property is not nullable for class CombinedResult.");

            if (rankOrder.IsSet && rankOrder.Value == null)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class CombinedResult.");

            if (otherRankOrder.IsSet && otherRankOrder.Value == null)
                throw new ArgumentNullException(nameof(otherRankOrder), "Property is not nullable for class CombinedResult.");

            if (medal.IsSet && medal.Value == null)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class CombinedResult.");

            if (card.IsSet && card.Value == null)
                throw new ArgumentNullException(nameof(card), "Property is not nullable for class CombinedResult.");

            if (relatedRankings.IsSet && relatedRankings.Value == null)
                throw new ArgumentNullException(nameof(relatedRankings), "Property is not nullable for class CombinedResult.");

            if (recordData.IsSet && recordData.Value == null)
                throw new ArgumentNullException(nameof(recordData), "Property is not nullable for class CombinedResult.");

            if (subEventResults.IsSet && subEventResults.Value == null)
                throw new ArgumentNullException(nameof(subEventResults), "Property is not nullable for class CombinedResult.");

            // Passes every Option, set or not, in the constructor's positional order. Many
            // neighbouring arguments share the type Option<string?>, so reordering them would
            // still compile but would silently swap properties.
            return new CombinedResult(participantId, participantType, bib, sportClass, guideParticipantIds, startPosition, startOrder, startUnit, previousCard, rank, rankIsEqual, rankOrder, unitRank, unitRankIsEqual, otherRankOrder, medal, result, irm, diff, dqRule, dqDescription, card, underProtest, relatedRankings, qualificationMark, potentialQualificationMark, qualificationPhase, recordFlags, recordData, previousPhase, previousPersonalBest, previousSeasonBest, worldRank, subEventResults);
        }

        /// <summary>
        /// The braces are written here and the members in WriteProperties, so the member writer can
        /// also be used where the caller has already opened an object.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, CombinedResult combinedResult, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, combinedResult, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Validates first, then writes each set property in a fixed order that does not depend on
        /// the order in which properties were read. Unset properties are omitted. Nullable ones
        /// that are set with null are written as an explicit null, which gives three distinct
        /// outputs: missing, null and value.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, CombinedResult combinedResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // Mirrors the read-side checks for reference-typed properties. They run before any
            // member is written, so a failure leaves in the writer only what the caller already
            // put there, such as the opening brace from Write.
            if (combinedResult.ParticipantIdOption.IsSet && combinedResult.ParticipantId == null)
                throw new ArgumentNullException(nameof(combinedResult.ParticipantId), "Property is required for class CombinedResult.");

            if (combinedResult.BibOption.IsSet && combinedResult.Bib == null)
                throw new ArgumentNullException(nameof(combinedResult.Bib), "Property is required for class CombinedResult.");

            if (combinedResult.GuideParticipantIdsOption.IsSet && combinedResult.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(combinedResult.GuideParticipantIds), "Property is required for class CombinedResult.");

            if (combinedResult.RankOption.IsSet && combinedResult.Rank == null)
                throw new ArgumentNullException(nameof(combinedResult.Rank), "Property is required for class CombinedResult.");

            if (combinedResult.OtherRankOrderOption.IsSet && combinedResult.OtherRankOrder == null)
                throw new ArgumentNullException(nameof(combinedResult.OtherRankOrder), "Property is required for class CombinedResult.");

            if (combinedResult.RelatedRankingsOption.IsSet && combinedResult.RelatedRankings == null)
                throw new ArgumentNullException(nameof(combinedResult.RelatedRankings), "Property is required for class CombinedResult.");

            if (combinedResult.RecordDataOption.IsSet && combinedResult.RecordData == null)
                throw new ArgumentNullException(nameof(combinedResult.RecordData), "Property is required for class CombinedResult.");

            if (combinedResult.SubEventResultsOption.IsSet && combinedResult.SubEventResults == null)
                throw new ArgumentNullException(nameof(combinedResult.SubEventResults), "Property is required for class CombinedResult.");

            // ParticipantId is known to be non-null here because of the check above.
            if (combinedResult.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", combinedResult.ParticipantId);

            if (combinedResult.ParticipantTypeOption.IsSet)
            {
                // Relies on a set ParticipantType holding a value. The enum is turned into its
                // JSON string by the value converter, the reverse of the mapping in Read.
                var participantTypeRawValue = ParticipantTypeValueConverter.ToJsonValue(combinedResult.ParticipantType!.Value);
                writer.WriteString("participantType", participantTypeRawValue);
            }

            if (combinedResult.BibOption.IsSet)
                writer.WriteString("bib", combinedResult.Bib);

            if (combinedResult.SportClassOption.IsSet)
            {
                // A set Option holding text writes "sportClass": "text", a set Option holding null
                // writes "sportClass": null, and an unset Option writes nothing. The other
                // nullable strings below follow this same pattern.
                if (combinedResult.SportClassOption.Value != null)
                    writer.WriteString("sportClass", combinedResult.SportClass);
                else
                    writer.WriteNull("sportClass");
            }

            if (combinedResult.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                // Serialized with the same options, so the naming policy and converters apply to
                // the list. No null branch is needed, because a set-but-null list was rejected
                // above.
                JsonSerializer.Serialize(writer, combinedResult.GuideParticipantIds, jsonSerializerOptions);
            }

            if (combinedResult.StartPositionOption.IsSet)
            {
                if (combinedResult.StartPositionOption.Value != null)
                    writer.WriteString("startPosition", combinedResult.StartPosition);
                else
                    writer.WriteNull("startPosition");
            }

            if (combinedResult.StartOrderOption.IsSet)
            {
                // Writes the int from the Option. For example, 4 gives "startOrder": 4.
                if (combinedResult.StartOrderOption.Value != null)
                    writer.WriteNumber("startOrder", combinedResult.StartOrderOption.Value.Value);
                else
                    writer.WriteNull("startOrder");
            }

            if (combinedResult.StartUnitOption.IsSet)
            {
                if (combinedResult.StartUnitOption.Value != null)
                    writer.WriteString("startUnit", combinedResult.StartUnit);
                else
                    writer.WriteNull("startUnit");
            }

            if (combinedResult.PreviousCardOption.IsSet)
            {
                // A set previousCard must hold a value, or Nullable.Value throws
                // InvalidOperationException. The enum is written as the string the converter
                // returns.
                var previousCardRawValue = CardTypeValueConverter.ToJsonValue(combinedResult.PreviousCard!.Value);
                writer.WriteString("previousCard", previousCardRawValue);
            }

            if (combinedResult.RankOption.IsSet)
                writer.WriteString("rank", combinedResult.Rank);

            // Unlike unitRankIsEqual, this has no null branch. A set rankIsEqual must hold a
            // value, or Value throws InvalidOperationException. Read never produces such a value,
            // because a null token breaks before assignment.
            if (combinedResult.RankIsEqualOption.IsSet)
                writer.WriteBoolean("rankIsEqual", combinedResult.RankIsEqualOption.Value!.Value);

            // Same rule as rankIsEqual: a set rankOrder is written as a number and must hold a
            // value.
            if (combinedResult.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", combinedResult.RankOrderOption.Value!.Value);

            if (combinedResult.UnitRankOption.IsSet)
            {
                if (combinedResult.UnitRankOption.Value != null)
                    writer.WriteString("unitRank", combinedResult.UnitRank);
                else
                    writer.WriteNull("unitRank");
            }

            if (combinedResult.UnitRankIsEqualOption.IsSet)
            {
                // Keeps the explicit-null branch. Values produced by Read never reach it, because
                // a null token leaves unitRankIsEqual unset.
                if (combinedResult.UnitRankIsEqualOption.Value != null)
                    writer.WriteBoolean("unitRankIsEqual", combinedResult.UnitRankIsEqualOption.Value.Value);
                else
                    writer.WriteNull("unitRankIsEqual");
            }

            if (combinedResult.OtherRankOrderOption.IsSet)
            {
                writer.WritePropertyName("otherRankOrder");
                // Dictionary keys are written as property names and the values as numbers, through
                // the same options.
                JsonSerializer.Serialize(writer, combinedResult.OtherRankOrder, jsonSerializerOptions);
            }

            if (combinedResult.MedalOption.IsSet)
            {
                // A set medal must hold a value. The enum is mapped back to its JSON string by
                // MedalTypeValueConverter.
                var medalRawValue = MedalTypeValueConverter.ToJsonValue(combinedResult.Medal!.Value);
                writer.WriteString("medal", medalRawValue);
            }

            if (combinedResult.ResultOption.IsSet)
            {
                if (combinedResult.ResultOption.Value != null)
                    writer.WriteString("result", combinedResult.Result);
                else
                    writer.WriteNull("result");
            }

            if (combinedResult.IrmOption.IsSet)
            {
                if (combinedResult.IrmOption.Value != null)
                    writer.WriteString("irm", combinedResult.Irm);
                else
                    writer.WriteNull("irm");
            }

            if (combinedResult.DiffOption.IsSet)
            {
                if (combinedResult.DiffOption.Value != null)
                    writer.WriteString("diff", combinedResult.Diff);
                else
                    writer.WriteNull("diff");
            }

            if (combinedResult.DqRuleOption.IsSet)
            {
                if (combinedResult.DqRuleOption.Value != null)
                    writer.WriteString("dqRule", combinedResult.DqRule);
                else
                    writer.WriteNull("dqRule");
            }

            if (combinedResult.DqDescriptionOption.IsSet)
            {
                if (combinedResult.DqDescriptionOption.Value != null)
                    writer.WriteString("dqDescription", combinedResult.DqDescription);
                else
                    writer.WriteNull("dqDescription");
            }

            if (combinedResult.CardOption.IsSet)
            {
                // Uses the same card mapping as previousCard, so both round-trip through the same
                // strings.
                var cardRawValue = CardTypeValueConverter.ToJsonValue(combinedResult.Card!.Value);
                writer.WriteString("card", cardRawValue);
            }

            if (combinedResult.UnderProtestOption.IsSet)
            {
                if (combinedResult.UnderProtestOption.Value != null)
                    writer.WriteBoolean("underProtest", combinedResult.UnderProtestOption.Value.Value);
                else
                    writer.WriteNull("underProtest");
            }

            if (combinedResult.RelatedRankingsOption.IsSet)
            {
                writer.WritePropertyName("relatedRankings");
                // Written through the serializer. Whatever handles CombinedResultRelatedRankings
                // in the options decides its shape.
                JsonSerializer.Serialize(writer, combinedResult.RelatedRankings, jsonSerializerOptions);
            }

            if (combinedResult.QualificationMarkOption.IsSet)
            {
                if (combinedResult.QualificationMarkOption.Value != null)
                    writer.WriteString("qualificationMark", combinedResult.QualificationMark);
                else
                    writer.WriteNull("qualificationMark");
            }

            if (combinedResult.PotentialQualificationMarkOption.IsSet)
            {
                if (combinedResult.PotentialQualificationMarkOption.Value != null)
                    writer.WriteString("potentialQualificationMark", combinedResult.PotentialQualificationMark);
                else
                    writer.WriteNull("potentialQualificationMark");
            }

            if (combinedResult.QualificationPhaseOption.IsSet)
            {
                if (combinedResult.QualificationPhaseOption.Value != null)
                    writer.WriteString("qualificationPhase", combinedResult.QualificationPhase);
                else
                    writer.WriteNull("qualificationPhase");
            }

            if (combinedResult.RecordFlagsOption.IsSet)
            {
                if (combinedResult.RecordFlagsOption.Value != null)
                    writer.WriteString("recordFlags", combinedResult.RecordFlags);
                else
                    writer.WriteNull("recordFlags");
            }

            if (combinedResult.RecordDataOption.IsSet)
            {
                writer.WritePropertyName("recordData");
                // Each element of the list is serialized as RecordData. A null list was rejected
                // above.
                JsonSerializer.Serialize(writer, combinedResult.RecordData, jsonSerializerOptions);
            }

            if (combinedResult.PreviousPhaseOption.IsSet)
            {
                if (combinedResult.PreviousPhaseOption.Value != null)
                    writer.WriteString("previousPhase", combinedResult.PreviousPhase);
                else
                    writer.WriteNull("previousPhase");
            }

            if (combinedResult.PreviousPersonalBestOption.IsSet)
            {
                if (combinedResult.PreviousPersonalBestOption.Value != null)
                    writer.WriteString("previousPersonalBest", combinedResult.PreviousPersonalBest);
                else
                    writer.WriteNull("previousPersonalBest");
            }

            if (combinedResult.PreviousSeasonBestOption.IsSet)
            {
                if (combinedResult.PreviousSeasonBestOption.Value != null)
                    writer.WriteString("previousSeasonBest", combinedResult.PreviousSeasonBest);
                else
                    writer.WriteNull("previousSeasonBest");
            }

            if (combinedResult.WorldRankOption.IsSet)
            {
                if (combinedResult.WorldRankOption.Value != null)
                    writer.WriteString("worldRank", combinedResult.WorldRank);
                else
                    writer.WriteNull("worldRank");
            }

            if (combinedResult.SubEventResultsOption.IsSet)
            {
                writer.WritePropertyName("subEventResults");
                // Written last, so the nested sub-results always follow the flat fields in the
                // output.
                JsonSerializer.Serialize(writer, combinedResult.SubEventResults, jsonSerializerOptions);
            }
        }
    }
}
