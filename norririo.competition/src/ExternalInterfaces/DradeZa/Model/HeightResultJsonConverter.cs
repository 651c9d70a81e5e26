/*
 * Converts HeightResult to and from a JSON object, one property at a time. Read walks the reader
 * token by token and picks out only the direct properties of the object it starts on. It keeps
 * each value in an Option local, so a property that is missing can be told apart from one given as
 * null. It then rejects nulls for properties that may not be null and passes every Option to the
 * HeightResult constructor. Write opens and closes the object and leaves the body to
 * WriteProperties, which runs the same null rules and emits only the properties whose Option is
 * set. Enum-like fields go through their ValueConverter classes, and nested lists, dictionaries
 * and objects are delegated to JsonSerializer with the caller's options.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using FileParameter = norririo.competition.ExternalInterfaces.DradeZa.Client.FileParameter;
using OpenAPIDateConverter = norririo.competition.ExternalInterfaces.DradeZa.Client.OpenAPIDateConverter;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="HeightResult" />
    /// </summary>
    public class HeightResultJsonConverter : JsonConverter<HeightResult>
    {
        /// <summary>
        /// Returns a HeightResult from the Json object
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override HeightResult Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the anchor for both loop exits and the property
            // filter. For a top-level object this is 0, its own property names sit at depth 1, and
            // its closing brace is back at depth 0.
            int currentDepth = utf8JsonReader.CurrentDepth;
            
            // A scalar token cannot hold properties, so anything other than an object or array
            // start is rejected before any token is consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();
            
            // Records which kind of container was opened so the loop stops only on the matching
            // kind of end token.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;
            
            // Every local starts at its default and changes only if its property is read. The
            // IsSet checks below and the constructor rely on that to tell a property that was
            // never present from one present with a null value.
            Option<string> participantId = default;
            Option<ParticipantType?> participantType = default;
            Option<string> bib = default;
            Option<string> sportClass = default;
            Option<List<string>> guideParticipantIds = default;
            Option<string> startPosition = default;
            Option<int?> startOrder = default;
            Option<string> startUnit = default;
            Option<CardType?> previousCard = default;
            Option<string> rank = default;
            Option<bool?> rankIsEqual = default;
            Option<int?> rankOrder = default;
            Option<string> unitRank = default;
            Option<bool?> unitRankIsEqual = default;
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
            Option<List<HeightRound>> rounds = default;

            // Each Read moves one token forward. A nested value that a case below deserializes is
            // consumed whole, but any other nested container is stepped through token by token
            // here.
            while (utf8JsonReader.Read())
            {
                // Stopping on the closing brace at the starting depth leaves the reader on that
                // token. System.Text.Json expects a converter to end on the last token of its
                // value. Braces of nested objects are at a greater depth and do not match.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // An array start is consumed up to its matching end but fills no properties.
                // Property names of objects inside it sit two levels below the start, so the
                // filter below never matches them.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start count. In a property such as "x": {"rank":
                // "1"}, the inner "rank" is at depth 2 for a top-level object, so it is skipped
                // and cannot overwrite the outer rank.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the property name onto its value, so every case below reads the
                    // value token directly.
                    utf8JsonReader.Read();

                    // Names are matched case-sensitively as exact strings. A name in different
                    // casing falls to the default branch and is ignored.
                    switch (propertyName)
                    {
                        // GetString returns null for a JSON null and throws
                        // InvalidOperationException for a number, boolean or container. A null
                        // here still marks participantId as set, so the check after the loop
                        // rejects it.
                        case "participantId":
                            participantId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "participantType":
                            // A JSON null leaves the Option unset, so an explicit null and a
                            // missing property read the same. Any text is passed to
                            // FromStringOrDefault, and if that gives null, the participantType
                            // check after the loop throws.
                            string participantTypeRawValue = utf8JsonReader.GetString();
                            if (participantTypeRawValue != null)
                                participantType = new Option<ParticipantType?>(ParticipantTypeValueConverter.FromStringOrDefault(participantTypeRawValue));
                            break;
                        case "bib":
                            // As with participantId, "bib": null gives a set Option holding null,
                            // which the check after the loop turns into an ArgumentNullException.
                            bib = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "sportClass":
                            // This string may be null. "sportClass": null stays set with a null
                            // value, and WriteProperties writes it back as an explicit null.
                            sportClass = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "guideParticipantIds":
                            // A JSON null leaves the list unset. Otherwise Deserialize reads the
                            // whole array and leaves the reader on its closing bracket, so the
                            // next loop Read continues after it.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The caller's options are passed on, so naming rules and registered
                            // converters also apply to the nested value.
                            guideParticipantIds = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "startPosition":
                            startPosition = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "startOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetInt32 throws FormatException for a number that does not fit an
                            // Int32, such as 3.5 or 3000000000, and InvalidOperationException for
                            // a non-number token such as "3".
                            startOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startUnit":
                            startUnit = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "previousCard":
                            string previousCardRawValue = utf8JsonReader.GetString();
                            if (previousCardRawValue != null)
                                previousCard = new Option<CardType?>(CardTypeValueConverter.FromStringOrDefault(previousCardRawValue));
                            break;
                        case "rank":
                            rank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // GetBoolean accepts only true and false tokens. A quoted "true"
                            // throws InvalidOperationException.
                            rankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "unitRank":
                            unitRank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "unitRankIsEqual":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // A JSON null for unitRankIsEqual leaves it unset, although
                            // WriteProperties can write it as null. So {"unitRankIsEqual": null}
                            // read and then written loses the key.
                            unitRankIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "otherRankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The dictionary values must each be JSON integers that fit an Int32
                            // for Deserialize to succeed. The keys become the dictionary's string
                            // keys.
                            otherRankOrder = new Option<Dictionary<string, int>>(JsonSerializer.Deserialize<Dictionary<string, int>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "medal":
                            string medalRawValue = utf8JsonReader.GetString();
                            if (medalRawValue != null)
                                medal = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalRawValue));
                            break;
                        case "result":
                            // Free-text result strings are kept exactly as given, including an
                            // explicit null, which round-trips as null.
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
                            string cardRawValue = utf8JsonReader.GetString();
                            if (cardRawValue != null)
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
                            // The nested object is read whole with the same options, and the
                            // reader ends on its closing brace.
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
                                break;
                            // Each array element is deserialized as RecordData through the given
                            // options.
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
                        case "rounds":
                            // The test is inverted compared with the other collection cases but
                            // has the same effect: null leaves rounds unset and anything else is
                            // deserialized as a list of HeightRound.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rounds = new Option<List<HeightRound>>(JsonSerializer.Deserialize<List<HeightRound>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // An unknown property is ignored. A scalar value is passed over by the
                        // next loop Read, and a container value is walked by the loop, with its
                        // inner names filtered out by depth.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object is read, so a null for a non-nullable
            // property still consumes the full input before throwing.
            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class HeightResult.");

            // A null from the JSON never sets this Option, so this fires only when
            // FromStringOrDefault returns null for the text it was given.
            if (participantType.IsSet && participantType.Value == null)
                throw new ArgumentNullException(nameof(participantType), "Property is not nullable for class HeightResult.");

            if (bib.IsSet && bib.Value == null)
                throw new ArgumentNullException(nameof(bib), "Property is not nullable for class HeightResult.");

            if (guideParticipantIds.IsSet && guideParticipantIds.Value == null)
                throw new ArgumentNullException(nameof(guideParticipantIds), "Property is not nullable for class HeightResult.");

            if (previousCard.IsSet && previousCard.Value == null)
                throw new ArgumentNullException(nameof(previousCard), "Property is not nullable for class HeightResult.");

            if (rank.IsSet && rank.Value == null)
                throw new ArgumentNullException(nameof(rank), "Property is not nullable for class HeightResult.");

            if (rankIsEqual.IsSet && rankIsEqual.Value == null)
                throw new ArgumentNullException(nameof(rankIsEqual), "Property is not nullable for class HeightResult.");

            if (rankOrder.IsSet && rankOrder.Value == null)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class HeightResult.");

            if (otherRankOrder.IsSet && otherRankOrder.Value == null)
                throw new ArgumentNullException(nameof(otherRankOrder), "Property is not nullable for class HeightResult.");

            if (medal.IsSet && medal.Value == null)
                throw new ArgumentNullException(nameof(medal), "Property is not nullable for class HeightResult.");

            if (card.IsSet && card.Value == null)
                throw new ArgumentNullException(nameof(card), "Property is not nullable for class HeightResult.");

            if (relatedRankings.IsSet && relatedRankings.Value == null)
                throw new ArgumentNullException(nameof(relatedRankings), "Property is not nullable for class HeightResult.");

            if (recordData.IsSet && recordData.Value == null)
                throw new ArgumentNullException(nameof(recordData), "Property is not nullable for class HeightResult.");

            if (rounds.IsSet && rounds.Value == null)
                throw new ArgumentNullException(nameof(rounds), "Property is not nullable for class HeightResult.");

            // Arguments are positional and must stay in the constructor's parameter order. Adding
            // or reordering a property means changing both lists together.
            return new HeightResult(participantId, participantType, bib, sportClass, guideParticipantIds, startPosition, startOrder, startUnit, previousCard, rank, rankIsEqual, rankOrder, unitRank, unitRankIsEqual, otherRankOrder, medal, result, irm, diff, dqRule, dqDescription, card, underProtest, relatedRankings, qualificationMark, potentialQualificationMark, qualificationPhase, recordFlags, recordData, previousPhase, previousPersonalBest, previousSeasonBest, worldRank, rounds);
        }

        /// <summary>
        /// Serializes a HeightResult
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, HeightResult heightResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write always produces a JSON object, even when no property is set: an empty
            // HeightResult becomes {}.
            writer.WriteStartObject();
            
            // WriteProperties emits only name/value pairs, so any other caller must already have
            // opened an object on the writer.
            WriteProperties(writer, heightResult, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of HeightResult
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, HeightResult heightResult, JsonSerializerOptions jsonSerializerOptions)
        {
            // All required checks run before any property is written. When called from Write, a
            // failure leaves only the opening brace on the writer.
            if (heightResult.ParticipantIdOption.IsSet && heightResult.ParticipantId == null)
                throw new ArgumentNullException(nameof(heightResult.ParticipantId), "Property is required for class HeightResult.");

            if (heightResult.BibOption.IsSet && heightResult.Bib == null)
                throw new ArgumentNullException(nameof(heightResult.Bib), "Property is required for class HeightResult.");

            if (heightResult.GuideParticipantIdsOption.IsSet && heightResult.GuideParticipantIds == null)
                throw new ArgumentNullException(nameof(heightResult.GuideParticipantIds), "Property is required for class HeightResult.");

            if (heightResult.RankOption.IsSet && heightResult.Rank == null)
                throw new ArgumentNullException(nameof(heightResult.Rank), "Property is required for class HeightResult.");

            if (heightResult.OtherRankOrderOption.IsSet && heightResult.OtherRankOrder == null)
                throw new ArgumentNullException(nameof(heightResult.OtherRankOrder), "Property is required for class HeightResult.");

            if (heightResult.RelatedRankingsOption.IsSet && heightResult.RelatedRankings == null)
                throw new ArgumentNullException(nameof(heightResult.RelatedRankings), "Property is required for class HeightResult.");

            if (heightResult.RecordDataOption.IsSet && heightResult.RecordData == null)
                throw new ArgumentNullException(nameof(heightResult.RecordData), "Property is required for class HeightResult.");

            if (heightResult.RoundsOption.IsSet && heightResult.Rounds == null)
                throw new ArgumentNullException(nameof(heightResult.Rounds), "Property is required for class HeightResult.");

            // A property whose Option is unset is left out entirely rather than written as null.
            if (heightResult.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", heightResult.ParticipantId);

            if (heightResult.ParticipantTypeOption.IsSet)
            {
                // Reading .Value on an empty nullable throws InvalidOperationException, so a
                // participant type set to null fails here instead of being written as null.
                var participantTypeRawValue = ParticipantTypeValueConverter.ToJsonValue(heightResult.ParticipantType.Value);
                writer.WriteString("participantType", participantTypeRawValue);
            }

            if (heightResult.BibOption.IsSet)
                writer.WriteString("bib", heightResult.Bib);

            // Without braces, the else belongs to the inner if. An unset Option writes nothing,
            // and a set Option holding null writes "sportClass": null.
            if (heightResult.SportClassOption.IsSet)
                if (heightResult.SportClassOption.Value != null)
                    writer.WriteString("sportClass", heightResult.SportClass);
                else
                    writer.WriteNull("sportClass");

            // The property name is written first and the serializer then writes the list right
            // after it as the value, using the caller's options.
            if (heightResult.GuideParticipantIdsOption.IsSet)
            {
                writer.WritePropertyName("guideParticipantIds");
                JsonSerializer.Serialize(writer, heightResult.GuideParticipantIds, jsonSerializerOptions);
            }
            if (heightResult.StartPositionOption.IsSet)
                if (heightResult.StartPositionOption.Value != null)
                    writer.WriteString("startPosition", heightResult.StartPosition);
                else
                    writer.WriteNull("startPosition");

            // Nullable numbers are unwrapped twice, once from the Option and once from int?, with
            // null written explicitly instead.
            if (heightResult.StartOrderOption.IsSet)
                if (heightResult.StartOrderOption.Value != null)
                    writer.WriteNumber("startOrder", heightResult.StartOrderOption.Value.Value);
                else
                    writer.WriteNull("startOrder");

            if (heightResult.StartUnitOption.IsSet)
                if (heightResult.StartUnitOption.Value != null)
                    writer.WriteString("startUnit", heightResult.StartUnit);
                else
                    writer.WriteNull("startUnit");

            if (heightResult.PreviousCardOption.IsSet)
            {
                var previousCardRawValue = CardTypeValueConverter.ToJsonValue(heightResult.PreviousCard.Value);
                writer.WriteString("previousCard", previousCardRawValue);
            }

            if (heightResult.RankOption.IsSet)
                writer.WriteString("rank", heightResult.Rank);

            // Unlike unitRankIsEqual, there is no null branch here, so a set but null rankIsEqual
            // throws InvalidOperationException when unwrapped.
            if (heightResult.RankIsEqualOption.IsSet)
                    writer.WriteBoolean("rankIsEqual", heightResult.RankIsEqualOption.Value.Value);

            // rankOrder is likewise unwrapped without a null branch. A set Option holding null
            // throws at .Value.
            if (heightResult.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", heightResult.RankOrderOption.Value.Value);

            if (heightResult.UnitRankOption.IsSet)
                if (heightResult.UnitRankOption.Value != null)
                    writer.WriteString("unitRank", heightResult.UnitRank);
                else
                    writer.WriteNull("unitRank");

            // Here a set but null value is written as JSON null. Read turns that null back into an
            // unset Option.
            if (heightResult.UnitRankIsEqualOption.IsSet)
                if (heightResult.UnitRankIsEqualOption.Value != null)
                    writer.WriteBoolean("unitRankIsEqual", heightResult.UnitRankIsEqualOption.Value.Value);
                else
                    writer.WriteNull("unitRankIsEqual");

            if (heightResult.OtherRankOrderOption.IsSet)
            {
                writer.WritePropertyName("otherRankOrder");
                JsonSerializer.Serialize(writer, heightResult.OtherRankOrder, jsonSerializerOptions);
            }
            // The medal enum is turned back into its JSON string by MedalTypeValueConverter, the
            // inverse of the mapping used in Read.
            if (heightResult.MedalOption.IsSet)
            {
                var medalRawValue = MedalTypeValueConverter.ToJsonValue(heightResult.Medal.Value);
                writer.WriteString("medal", medalRawValue);
            }

            // Nullable strings follow one pattern throughout: unset means omitted, set to null
            // means written as null, and otherwise the text is written.
            if (heightResult.ResultOption.IsSet)
                if (heightResult.ResultOption.Value != null)
                    writer.WriteString("result", heightResult.Result);
                else
                    writer.WriteNull("result");

            if (heightResult.IrmOption.IsSet)
                if (heightResult.IrmOption.Value != null)
                    writer.WriteString("irm", heightResult.Irm);
                else
                    writer.WriteNull("irm");

            if (heightResult.DiffOption.IsSet)
                if (heightResult.DiffOption.Value != null)
                    writer.WriteString("diff", heightResult.Diff);
                else
                    writer.WriteNull("diff");

            if (heightResult.DqRuleOption.IsSet)
                if (heightResult.DqRuleOption.Value != null)
                    writer.WriteString("dqRule", heightResult.DqRule);
                else
                    writer.WriteNull("dqRule");

            if (heightResult.DqDescriptionOption.IsSet)
                if (heightResult.DqDescriptionOption.Value != null)
                    writer.WriteString("dqDescription", heightResult.DqDescription);
                else
                    writer.WriteNull("dqDescription");

            // card and previousCard share CardTypeValueConverter, so both use the same string
            // forms.
            if (heightResult.CardOption.IsSet)
            {
                var cardRawValue = CardTypeValueConverter.ToJsonValue(heightResult.Card.Value);
                writer.WriteString("card", cardRawValue);
            }

            if (heightResult.UnderProtestOption.IsSet)
                if (heightResult.UnderProtestOption.Value != null)
                    writer.WriteBoolean("underProtest", heightResult.UnderProtestOption.Value.Value);
                else
                    writer.WriteNull("underProtest");

            // The nested rankings object is serialized with the caller's options. The required
            // check above has already ruled out a set but null value.
            if (heightResult.RelatedRankingsOption.IsSet)
            {
                writer.WritePropertyName("relatedRankings");
                JsonSerializer.Serialize(writer, heightResult.RelatedRankings, jsonSerializerOptions);
            }
            if (heightResult.QualificationMarkOption.IsSet)
                if (heightResult.QualificationMarkOption.Value != null)
                    writer.WriteString("qualificationMark", heightResult.QualificationMark);
                else
                    writer.WriteNull("qualificationMark");

            if (heightResult.PotentialQualificationMarkOption.IsSet)
                if (heightResult.PotentialQualificationMarkOption.Value != null)
                    writer.WriteString("potentialQualificationMark", heightResult.PotentialQualificationMark);
                else
                    writer.WriteNull("potentialQualificationMark");

            if (heightResult.QualificationPhaseOption.IsSet)
                if (heightResult.QualificationPhaseOption.Value != null)
                    writer.WriteString("qualificationPhase", heightResult.QualificationPhase);
                else
                    writer.WriteNull("qualificationPhase");

            if (heightResult.RecordFlagsOption.IsSet)
                if (heightResult.RecordFlagsOption.Value != null)
                    writer.WriteString("recordFlags", heightResult.RecordFlags);
                else
                    writer.WriteNull("recordFlags");

            // The record list is written as a JSON array after its property name. A set but null
            // list was rejected by the checks at the top.
            if (heightResult.RecordDataOption.IsSet)
            {
                writer.WritePropertyName("recordData");
                JsonSerializer.Serialize(writer, heightResult.RecordData, jsonSerializerOptions);
            }
            if (heightResult.PreviousPhaseOption.IsSet)
                if (heightResult.PreviousPhaseOption.Value != null)
                    writer.WriteString("previousPhase", heightResult.PreviousPhase);
                else
                    writer.WriteNull("previousPhase");

            if (heightResult.PreviousPersonalBestOption.IsSet)
                if (heightResult.PreviousPersonalBestOption.Value != null)
                    writer.WriteString("previousPersonalBest", heightResult.PreviousPersonalBest);
                else
                    writer.WriteNull("previousPersonalBest");

            if (heightResult.PreviousSeasonBestOption.IsSet)
                if (heightResult.PreviousSeasonBestOption.Value != null)
                    writer.WriteString("previousSeasonBest", heightResult.PreviousSeasonBest);
                else
                    writer.WriteNull("previousSeasonBest");

            if (heightResult.WorldRankOption.IsSet)
                if (heightResult.WorldRankOption.Value != null)
                    writer.WriteString("worldRank", heightResult.WorldRank);
                else
                    writer.WriteNull("worldRank");

            // rounds is written last. The order of these blocks fixes the order of properties in
            // the output, while Read accepts properties in any order.
            if (heightResult.RoundsOption.IsSet)
            {
                writer.WritePropertyName("rounds");
                JsonSerializer.Serialize(writer, heightResult.Rounds, jsonSerializerOptions);
            }
        }
    }
}
