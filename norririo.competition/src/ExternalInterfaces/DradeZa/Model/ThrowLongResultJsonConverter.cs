/*
 * Converts a ThrowLongResult to and from JSON with System.Text.Json. Read walks the tokens of one
 * object and keeps each known direct-child property in an Option local, so an absent property, an
 * explicit null and a real value stay distinct. It then rejects nulls for properties that may not
 * be null and passes all forty Options to the ThrowLongResult constructor. Write opens an object
 * and delegates to WriteProperties. WriteProperties first runs its null checks and then writes
 * only the properties whose Option is set, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Custom JSON converter for the ThrowLongResult object
    /// </summary>
    public class ThrowLongResultJsonConverter : JsonConverter<ThrowLongResult>
    {
        /// <summary>
        /// Deserializes json to <see cref="ThrowLongResult"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override ThrowLongResult Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the reference point for the whole loop. A property
            // belongs to this object only when it sits one level deeper, and the loop ends only at
            // a closing token back at this depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must already be on the opening token of the value. A string, number or
            // null here cannot be a ThrowLongResult, so it is rejected before any token is
            // consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                // A bare JsonException is raised, and the serializer reports it as a failure to
                // convert this value.
                throw new JsonException();
            }

            // The opening kind is kept so the loop can stop at the matching end token. An object
            // ends at EndObject and an array at EndArray, and closing tokens of the other kind are
            // not treated as the end.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every local starts at default, and a property missing from the JSON leaves it at
            // default. Each case below replaces the local with a new Option only when a value is
            // actually taken from the JSON, so the constructor and the writer can tell "never
            // seen" apart from "seen".
            Option<string> participantId = default;
            Option<ParticipantType?> participantType = default;
            Option<string> bib = default;
            Option<string> sportClass = default;
            Option<List<string>> guideParticipantIds = default;
            Option<string> startPosition = default;
            // For nullable value types such as this one, a JSON null is skipped below and the
            // Option is never assigned. As a result {"startOrder": null} and a missing startOrder
            // produce the same Option.
            Option<int?> startOrder = default;
            Option<string> startUnit = default;
            Option<CardType?> previousCard = default;
            Option<string> rank = default;
            Option<bool?> rankIsEqual = default;
            Option<int?> rankOrder = default;
            Option<string> unitRank = default;
            Option<bool?> unitRankIsEqual = default;
            // Filled by delegating to JsonSerializer, so the rules for keys and values come from
            // the options passed in rather than from this converter.
            Option<Dictionary<string, int>> otherRankOrder = default;
            Option<MedalType?> medal = default;
            Option<string> result = default;
            Option<string> irm = default;
            Option<string> diff = default;
            Option<string> dqRule = default;
            Option<string> dqDescription = default;
            Option<CardType?> card = default;
            Option<bool?> underProtest = default;
            Option<CombinedResultRelatedRankings> relatedRankings = default;
            Option<string> qualificationMark = default;
            Option<string> potentialQualificationMark = default;
            Option<string> qualificationPhase = default;
            Option<string> recordFlags = default;
            Option<List<RecordData>> recordData = default;
            Option<string> previousPhase = default;
            Option<string> previousPersonalBest = default;
            Option<string> previousSeasonBest = default;
            Option<string> worldRank = default;
            Option<int?> currentStartOrder = default;
            Option<int?> bestRound = default;
            Option<string> resultWind = default;
            Option<string> resultLegalWind = default;
            Option<int?> bestRoundLegalWind = default;
            Option<string> resultImperial = default;
            // The list of rounds is deserialized as a whole by the serializer. Each element
            // therefore goes through whatever converter the options supply for ThrowLongRound.
            Option<List<ThrowLongRound>> rounds = default;

            // Each pass moves one token forward. A nested value that is handed to
            // JsonSerializer.Deserialize is consumed in a single pass, because that call leaves
            // the reader on the value's last token.
            while (utf8JsonReader.Read())
            {
                // The closing brace of an unknown nested object is one level deeper than
                // currentDepth, so it does not end the loop early. Only the brace that matches the
                // opening token does.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Same stop rule for input that began with an array. In that case the loop exits
                // at the matching ']'.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only direct children are handled. Example: the object starts at depth 0 and its
                // property names are at depth 1, so 0 == 1 - 1 passes. Names inside a nested
                // object under an unknown key are at depth 2 and are skipped as the loop walks
                // over them.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    // The name has to be captured before the next Read, because that call moves
                    // the reader off the PropertyName token.
                    string propertyName = utf8JsonReader.GetString();
                    // This moves the reader onto the property's value, which is the token every
                    // case below reads from.
                    utf8JsonReader.Read();

                    // Matching is exact and case-sensitive on the JSON name. An unrecognized name
                    // reaches default, and its value, including any nested object or array, is
                    // stepped through token by token by the outer loop.
                    switch (propertyName)
                    {
                        case "participantId":
                            // GetString returns null for a JSON null, so {"participantId": null}
                            // makes this Option set with a null value. The check after the loop
                            // then turns that into an exception. A token that is neither a string
                            // nor null makes GetString throw InvalidOperationException.
                            participantId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "participantType":
                            // The enum arrives as a string and is first read raw, so that a JSON
                            // null can be recognized before conversion is attempted.
                            string participantTypeRawValue = utf8JsonReader.GetString();
                            // Inside the switch, continue jumps to the next pass of the while
                            // loop. The participantType Option therefore stays at default instead
                            // of being set to null.
                            if (participantTypeRawValue == null)
                                continue;
                            // The text is mapped to the enum by ParticipantTypeValueConverter, and
                            // the result is wrapped as a set Option.
                            participantType = new Option<ParticipantType?>(ParticipantTypeValueConverter.FromStringOrDefault(participantTypeRawValue));
                            break;
                        case "bib":
                            bib = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "sportClass":
                            sportClass = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "guideParticipantIds":
                            // A null list is skipped rather than deserialized, so
                            // guideParticipantIds stays unset. Because of this, the null check
                            // after the loop is not triggered by a JSON null here.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // Deserializing through the same reader by reference consumes the
                            // whole array and leaves the reader on its ']'. The outer loop then
                            // continues after the array.
                            guideParticipantIds = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "startPosition":
                            startPosition = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "startOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // GetInt32 throws InvalidOperationException when the token is not a
                            // number and FormatException when the number does not fit in an Int32.
                            // For example, 3.5 or 3000000000 stop the whole Read.
                            startOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startUnit":
                            startUnit = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "previousCard":
                            // Cards are read the same way as participantType. A null leaves the
                            // Option unset, and any text is mapped through CardTypeValueConverter.
                            string previousCardRawValue = utf8JsonReader.GetString();
                            if (previousCardRawValue == null)
                                continue;
                            previousCard = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(previousCardRawValue));
                            break;
                        case "rank":
                            rank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // GetBoolean accepts only true or false tokens. A string such as
                            // "true" throws InvalidOperationException.
                            rankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "unitRank":
                            unitRank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "unitRankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            unitRankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "otherRankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // The dictionary is produced by the serializer. Each value must
                            // therefore be an integer that the options can read as Int32.
                            otherRankOrder = new Option<Dictionary<string, int>>(JsonSerializer.Deserialize<Dictionary<string, int>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "medal":
                            // A null medal is skipped like the other enums, so the Option is set
                            // only when actual text was present.
                            string medalRawValue = utf8JsonReader.GetString();
                            if (medalRawValue == null)
                                continue;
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
                        case "dqRule":
                            dqRule = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "dqDescription":
                            dqDescription = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "card":
                            // The current card uses the same converter and the same null-skipping
                            // rule as previousCard.
                            string cardRawValue = utf8JsonReader.GetString();
                            if (cardRawValue == null)
                                continue;
                            card = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(cardRawValue));
                            break;
                        case "underProtest":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            underProtest = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "relatedRankings":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // The nested rankings object is read through the same reader. Its own
                            // properties sit deeper than currentDepth and are never seen by this
                            // switch.
                            relatedRankings = new Option<CombinedResultRelatedRankings>(JsonSerializer.Deserialize<CombinedResultRelatedRankings>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "qualificationMark":
                            qualificationMark = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "potentialQualificationMark":
                            potentialQualificationMark = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "qualificationPhase":
                            qualificationPhase = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordFlags":
                            recordFlags = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordData":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // A null is skipped, so only a real array sets this Option, and every
                            // element is deserialized as RecordData.
                            recordData = new Option<List<RecordData>>(JsonSerializer.Deserialize<List<RecordData>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "previousPhase":
                            previousPhase = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "previousPersonalBest":
                            previousPersonalBest = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "previousSeasonBest":
                            previousSeasonBest = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "worldRank":
                            worldRank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "currentStartOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // Same integer rules as startOrder: a null leaves the Option unset,
                            // and a non-integer token throws.
                            currentStartOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "bestRound":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            bestRound = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "resultWind":
                            resultWind = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultLegalWind":
                            resultLegalWind = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "bestRoundLegalWind":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // Read exactly like bestRound. The value is read as an integer even
                            // though the neighbouring wind fields are strings.
                            bestRoundLegalWind = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "resultImperial":
                            resultImperial = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rounds":
                            // This is written as a positive test rather than continue, but the
                            // effect matches the other lists: a null leaves rounds unset.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rounds = new Option<List<ThrowLongRound>>(JsonSerializer.Deserialize<List<ThrowLongRound>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown properties are ignored rather than rejected, so extra fields in
                        // the payload do not fail deserialization.
                        default:
                            break;
                    }
                }
            }

            // Validation runs only after the whole object has been read, so the reader is already
            // past the closing token when this throws. Example: {"bib": null} sets bib with a null
            // value and throws here. {"sportClass": null} is not checked and is kept as an
            // explicit null.
            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class ThrowLongResult.");

            // The enum and value-type fields skip JSON nulls during reading. For those fields this
            // check only rejects a set Option whose stored value is null.
            if (participantType.IsSet && participantType.Value == null)
                throw new ArgumentNullException(nameof(participantType), "Property is not nullable for class ThrowLongResult.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class ThrowLongResult.");

            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class ThrowLongResult.");

            if (previousCard.IsSet && previousCard.Value == null)
                throw new ArgumentNullException(nameof(previousCard), "Property is not nullable for class ThrowLongResult.");

            if (rank.IsSet && rank.Value == null)
                throw new ArgumentNullException(nameof(rank), "Property is not nullable for class ThrowLongResult.");

            if (rankIsEqual.IsSet && rankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(rankIsEqual), "Property is not nullable for class ThrowLongResult.");

            if (rankOrder.IsSet && rankOrder.Value == null)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class ThrowLongResult.");

            if (otherRankOrder.IsSet && otherRankOrder.Value == null)
                throw new ArgumentNullException(nameof(otherRankOrder), "Property is not nullable for class ThrowLongResult.");

            if (medal.IsSet && medal.Value == null)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class ThrowLongResult.");

            if (card.IsSet && card.Value == null)
                throw new ArgumentNullException(nameof(card), "Property is not nullable for class ThrowLongResult.");

            if (relatedRankings.IsSet && relatedRankings.Value == null)
                throw new ArgumentNullException(nameof(relatedRankings), "Property is not nullable for class ThrowLongResult.");

            if (recordData.IsSet && recordData.Value == null)
                throw new ArgumentNullException(nameof(recordData), "Property is not nullable for class ThrowLongResult.");

            if (rounds.IsSet && rounds.Value == null)
                throw new ArgumentNullException(nameof(rounds), "Property is not nullable for class ThrowLongResult.");

            // The arguments are positional, so their order must match the constructor parameter
            // list exactly. Each Option is passed whole, which keeps the set or unset state of
            // every property.
            return new ThrowLongResult(participantId, participantType, bib, sportClass, guideParticipantIds, startPosition, startOrder, startUnit, previousCard, rank, rankIsEqual, rankOrder, unitRank, unitRankIsEqual, otherRankOrder, medal, result, irm, diff, dqRule, dqDescription, card, underProtest, relatedRankings, qualificationMark, potentialQualificationMark, qualificationPhase, recordFlags, recordData, previousPhase, previousPersonalBest, previousSeasonBest, worldRank, currentStartOrder, bestRound, resultWind, resultLegalWind, bestRoundLegalWind, resultImperial, rounds);
        }

        /// <summary>
        /// Serializes a <see cref="ThrowLongResult"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="throwLongResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, ThrowLongResult throwLongResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write supplies the enclosing braces, while WriteProperties emits only name/value
            // pairs. A caller of WriteProperties alone must already have an object open on the
            // writer.
            writer.WriteStartObject();

            // The same options are passed on so nested lists and objects are serialized with the
            // caller's settings.
            WriteProperties(writer, throwLongResult, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="ThrowLongResult"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="throwLongResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, ThrowLongResult throwLongResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // All required-value checks run before the first property is written. A failing check
            // therefore throws without leaving half a set of properties on the writer.
            if (throwLongResult.ParticipantIdOption.IsSet && throwLongResult.ParticipantId == null)
                throw new ArgumentNullException(nameof(throwLongResult.ParticipantId), "Property is required for class ThrowLongResult.");

            if (throwLongResult.BibOption.IsSet && throwLongResult.Bib == null)
                throw new ArgumentNullException(nameof(throwLongResult.Bib), "Property is required for class ThrowLongResult.");

            if (throwLongResult.GuideParticipantIdsOption.IsSet && throwLongResult.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(throwLongResult.GuideParticipantIds), "Property is required for class ThrowLongResult.");

            if (throwLongResult.RankOption.IsSet && throwLongResult.Rank == null)
                throw new ArgumentNullException(nameof(throwLongResult.Rank), "Property is required for class ThrowLongResult.");

            if (throwLongResult.OtherRankOrderOption.IsSet && throwLongResult.OtherRankOrder == null)
                throw new ArgumentNullException(nameof(throwLongResult.OtherRankOrder), "Property is required for class ThrowLongResult.");

            if (throwLongResult.RelatedRankingsOption.IsSet && throwLongResult.RelatedRankings == null)
                throw new ArgumentNullException(nameof(throwLongResult.RelatedRankings), "Property is required for class ThrowLongResult.");

            if (throwLongResult.RecordDataOption.IsSet && throwLongResult.RecordData == null)
                throw new ArgumentNullException(nameof(throwLongResult.RecordData), "Property is required for class ThrowLongResult.");

            if (throwLongResult.RoundsOption.IsSet && throwLongResult.Rounds == null)
                throw new ArgumentNullException(nameof(throwLongResult.Rounds), "Property is required for class ThrowLongResult.");

            // Properties with an unset Option are left out of the output entirely. A result built
            // without participantId produces JSON with no participantId key.
            if (throwLongResult.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", throwLongResult.ParticipantId);

            if (throwLongResult.ParticipantTypeOption.IsSet)
            {
                // The enum is turned back into its JSON string by ParticipantTypeValueConverter,
                // which is the counterpart of the FromStringOrDefault call used when reading.
                string participantTypeRawValue = ParticipantTypeValueConverter.ToJsonValue(throwLongResult.ParticipantType.Value);
                writer.WriteString("participantType", participantTypeRawValue);
            }

            if (throwLongResult.BibOption.IsSet)
                writer.WriteString("bib", throwLongResult.Bib);

            // Nullable strings have three outcomes: unset is omitted, set to null writes
            // "sportClass": null, and a value writes the string. This preserves what Read took in,
            // so an explicit null survives a round trip.
            if (throwLongResult.SportClassOption.IsSet)
            {
                if (throwLongResult.SportClassOption.Value != null)
                    writer.WriteString("sportClass", throwLongResult.SportClass);
                else
                    writer.WriteNull("sportClass");
            }

            // The property name is written first, and then the serializer writes the list as that
            // property's value.
            if (throwLongResult.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                JsonSerializer.Serialize(writer, throwLongResult.GuideParticipantIds, jsonSerializerOptions);
            }
            if (throwLongResult.StartPositionOption.IsSet)
            {
                if (throwLongResult.StartPositionOption.Value != null)
                    writer.WriteString("startPosition", throwLongResult.StartPosition);
                else
                    writer.WriteNull("startPosition");
            }

            // There are no braces here, so the else binds to the inner if. An unset Option writes
            // nothing, and a set Option holding null writes "startOrder": null.
            if (throwLongResult.StartOrderOption.IsSet)
                if (throwLongResult.StartOrderOption.Value != null)
                    writer.WriteNumber("startOrder", throwLongResult.StartOrderOption.Value.Value);
                else
                    writer.WriteNull("startOrder");

            if (throwLongResult.StartUnitOption.IsSet)
            {
                if (throwLongResult.StartUnitOption.Value != null)
                    writer.WriteString("startUnit", throwLongResult.StartUnit);
                else
                    writer.WriteNull("startUnit");
            }

            // As with participantType, a set Option is converted through CardTypeValueConverter
            // and always written as a string.
            if (throwLongResult.PreviousCardOption.IsSet)
            {
                string previousCardRawValue = CardTypeValueConverter.ToJsonValue(throwLongResult.PreviousCard.Value);
                writer.WriteString("previousCard", previousCardRawValue);
            }

            if (throwLongResult.RankOption.IsSet)
                writer.WriteString("rank", throwLongResult.Rank);

            // Here the nullable is unwrapped directly and written as true or false, with no
            // explicit null branch, unlike unitRankIsEqual below.
            if (throwLongResult.RankIsEqualOption.IsSet)
                writer.WriteBoolean("rankIsEqual", throwLongResult.RankIsEqualOption.Value.Value);

            // rankOrder is written as a plain number with no null branch, matching the rule in
            // Read that rejects a set-but-null rankOrder.
            if (throwLongResult.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", throwLongResult.RankOrderOption.Value.Value);

            if (throwLongResult.UnitRankOption.IsSet)
            {
                if (throwLongResult.UnitRankOption.Value != null)
                    writer.WriteString("unitRank", throwLongResult.UnitRank);
                else
                    writer.WriteNull("unitRank");
            }

            // The dangling else binds to the inner if, as with startOrder, so only a set Option
            // reaches either branch.
            if (throwLongResult.UnitRankIsEqualOption.IsSet)
                if (throwLongResult.UnitRankIsEqualOption.Value != null)
                    writer.WriteBoolean("unitRankIsEqual", throwLongResult.UnitRankIsEqualOption.Value.Value);
                else
                    writer.WriteNull("unitRankIsEqual");

            // The dictionary becomes a nested JSON object whose values are written as numbers by
            // the serializer.
            if (throwLongResult.OtherRankOrderOption.IsSet)
            {
                writer.WritePropertyName("otherRankOrder");
                JsonSerializer.Serialize(writer, throwLongResult.OtherRankOrder, jsonSerializerOptions);
            }

            // The medal is converted back to text through MedalTypeValueConverter before it is
            // written.
            if (throwLongResult.MedalOption.IsSet)
            {
                string medalRawValue = MedalTypeValueConverter.ToJsonValue(throwLongResult.Medal.Value);
                writer.WriteString("medal", medalRawValue);
            }

            if (throwLongResult.ResultOption.IsSet)
            {
                if (throwLongResult.ResultOption.Value != null)
                    writer.WriteString("result", throwLongResult.Result);
                else
                    writer.WriteNull("result");
            }

            if (throwLongResult.IrmOption.IsSet)
            {
                if (throwLongResult.IrmOption.Value != null)
                    writer.WriteString("irm", throwLongResult.Irm);
                else
                    writer.WriteNull("irm");
            }

            if (throwLongResult.DiffOption.IsSet)
            {
                if (throwLongResult.DiffOption.Value != null)
                    writer.WriteString("diff", throwLongResult.Diff);
                else
                    writer.WriteNull("diff");
            }

            if (throwLongResult.DqRuleOption.IsSet)
            {
                if (throwLongResult.DqRuleOption.Value != null)
                    writer.WriteString("dqRule", throwLongResult.DqRule);
                else
                    writer.WriteNull("dqRule");
            }

            if (throwLongResult.DqDescriptionOption.IsSet)
            {
                if (throwLongResult.DqDescriptionOption.Value != null)
                    writer.WriteString("dqDescription", throwLongResult.DqDescription);
                else
                    writer.WriteNull("dqDescription");
            }

            // The current card uses the same conversion as previousCard.
            if (throwLongResult.CardOption.IsSet)
            {
                string cardRawValue = CardTypeValueConverter.ToJsonValue(throwLongResult.Card.Value);
                writer.WriteString("card", cardRawValue);
            }

            // Again the else binds to the inner if. A set Option holding null writes
            // "underProtest": null.
            if (throwLongResult.UnderProtestOption.IsSet)
                if (throwLongResult.UnderProtestOption.Value != null)
                    writer.WriteBoolean("underProtest", throwLongResult.UnderProtestOption.Value.Value);
                else
                    writer.WriteNull("underProtest");

            // The nested rankings object is written through the serializer with the same options.
            // It follows the property name written just before it.
            if (throwLongResult.RelatedRankingsOption.IsSet)
            {
                writer.WritePropertyName("relatedRankings");
                JsonSerializer.Serialize(writer, throwLongResult.RelatedRankings, jsonSerializerOptions);
            }
            if (throwLongResult.QualificationMarkOption.IsSet)
            {
                if (throwLongResult.QualificationMarkOption.Value != null)
                    writer.WriteString("qualificationMark", throwLongResult.QualificationMark);
                else
                    writer.WriteNull("qualificationMark");
            }

            if (throwLongResult.PotentialQualificationMarkOption.IsSet)
            {
                if (throwLongResult.PotentialQualificationMarkOption.Value != null)
                    writer.WriteString("potentialQualificationMark", throwLongResult.PotentialQualificationMark);
                else
                    writer.WriteNull("potentialQualificationMark");
            }

            if (throwLongResult.QualificationPhaseOption.IsSet)
            {
                if (throwLongResult.QualificationPhaseOption.Value != null)
                    writer.WriteString("qualificationPhase", throwLongResult.QualificationPhase);
                else
                    writer.WriteNull("qualificationPhase");
            }

            if (throwLongResult.RecordFlagsOption.IsSet)
            {
                if (throwLongResult.RecordFlagsOption.Value != null)
                    writer.WriteString("recordFlags", throwLongResult.RecordFlags);
                else
                    writer.WriteNull("recordFlags");
            }

            // Record data is written as a JSON array through the serializer, immediately after its
            // property name.
            if (throwLongResult.RecordDataOption.IsSet)
            {
                writer.WritePropertyName("recordData");
                JsonSerializer.Serialize(writer, throwLongResult.RecordData, jsonSerializerOptions);
            }
            if (throwLongResult.PreviousPhaseOption.IsSet)
            {
                if (throwLongResult.PreviousPhaseOption.Value != null)
                    writer.WriteString("previousPhase", throwLongResult.PreviousPhase);
                else
                    writer.WriteNull("previousPhase");
            }

            if (throwLongResult.PreviousPersonalBestOption.IsSet)
            {
                if (throwLongResult.PreviousPersonalBestOption.Value != null)
                    writer.WriteString("previousPersonalBest", throwLongResult.PreviousPersonalBest);
                else
                    writer.WriteNull("previousPersonalBest");
            }

            if (throwLongResult.PreviousSeasonBestOption.IsSet)
            {
                if (throwLongResult.PreviousSeasonBestOption.Value != null)
                    writer.WriteString("previousSeasonBest", throwLongResult.PreviousSeasonBest);
                else
                    writer.WriteNull("previousSeasonBest");
            }

            if (throwLongResult.WorldRankOption.IsSet)
            {
                if (throwLongResult.WorldRankOption.Value != null)
                    writer.WriteString("worldRank", throwLongResult.WorldRank);
                else
                    writer.WriteNull("worldRank");
            }

            // Nullable integers follow the same three-way pattern as the strings: omitted,
            // explicit null, or a number.
            if (throwLongResult.CurrentStartOrderOption.IsSet)
            {
                if (throwLongResult.CurrentStartOrderOption.Value != null)
                    writer.WriteNumber("currentStartOrder", throwLongResult.CurrentStartOrderOption.Value.Value);
                else
                    writer.WriteNull("currentStartOrder");
            }

            if (throwLongResult.BestRoundOption.IsSet)
            {
                if (throwLongResult.BestRoundOption.Value != null)
                    writer.WriteNumber("bestRound", throwLongResult.BestRoundOption.Value.Value);
                else
                    writer.WriteNull("bestRound");
            }

            if (throwLongResult.ResultWindOption.IsSet)
            {
                if (throwLongResult.ResultWindOption.Value != null)
                    writer.WriteString("resultWind", throwLongResult.ResultWind);
                else
                    writer.WriteNull("resultWind");
            }

            if (throwLongResult.ResultLegalWindOption.IsSet)
            {
                if (throwLongResult.ResultLegalWindOption.Value != null)
                    writer.WriteString("resultLegalWind", throwLongResult.ResultLegalWind);
                else
                    writer.WriteNull("resultLegalWind");
            }

            // Written with the same three-way rule as bestRound, so an explicit null read in is
            // written back out as null.
            if (throwLongResult.BestRoundLegalWindOption.IsSet)
            {
                if (throwLongResult.BestRoundLegalWindOption.Value != null)
                    writer.WriteNumber("bestRoundLegalWind", throwLongResult.BestRoundLegalWindOption.Value.Value);
                else
                    writer.WriteNull("bestRoundLegalWind");
            }

            if (throwLongResult.ResultImperialOption.IsSet)
            {
                if (throwLongResult.ResultImperialOption.Value != null)
                    writer.WriteString("resultImperial", throwLongResult.ResultImperial);
                else
                    writer.WriteNull("resultImperial");
            }

            // Rounds are written last. The validation at the top has already ruled out a
            // set-but-null list, so the serializer always receives a list here.
            if (throwLongResult.RoundsOption.IsSet)
            {
                writer.WritePropertyName("rounds");
                JsonSerializer.Serialize(writer, throwLongResult.Rounds, jsonSerializerOptions);
            }
        }
    }
}
