/*
 * Converts MedalStandingsRoot to and from JSON by hand. Read walks the tokens of one object or
 * array at its own depth and matches known property names. It parses enum fields through their
 * value converters and hands nested objects and lists to JsonSerializer with the same options.
 * Before building the model, it rejects fields that were present but ended up null. Write wraps
 * WriteProperties in object braces, and WriteProperties checks required values before emitting
 * only the properties whose Option is set.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
        /// <summary>
        /// A Json converter for type <see cref="MedalStandingsRoot" />
        /// </summary>
        public class MedalStandingsRootJsonConverter : JsonConverter<MedalStandingsRoot>
        {
        /// <summary>
        /// Deserializes json to <see cref="MedalStandingsRoot"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        public override MedalStandingsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth marks which closing token ends this value and which property
            // names belong to it rather than to a nested object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string?> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<string?> rankingCode = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<RelatedTournamentNode>?> relatedNodes = default;
            Option<RankingInformation?> rankingInformation = default;
            Option<List<RankingResult>?> rankingResults = default;

            while (utf8JsonReader.Read())
            {
                // Stops on the closing token at the starting depth, which leaves the reader on the
                // last token of this value.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start are taken. For example, if the start object
                // is at depth 0, its own names are at depth 1, while names inside an unknown
                // property's object sit at depth 2 and are passed over.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves from the property name onto its value token, which every case below
                    // reads.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // A JSON null here gives a set option holding null, and no later check
                            // rejects it, so a null documentKey is kept and written back as null.
                            documentKey = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "documentKeyType":
                            // A JSON null leaves the option unset. A string that
                            // FromStringOrDefault cannot map gives a set option holding null,
                            // which the check after the loop turns into an ArgumentNullException.
                            string? documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "rankingCode":
                            // Unlike documentKey, a JSON null here is rejected. GetString returns
                            // null, the option is set with null, and the check after the loop
                            // throws.
                            rankingCode = new Option<string?>(utf8JsonReader.GetString()!);
                            break;
                        case "resultStatus":
                            string? resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue != null)
                                resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedNodes":
                            // A JSON null leaves the option unset, so an explicit null is accepted
                            // and treated the same as an absent property.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                relatedNodes = new Option<List<RelatedTournamentNode>?>(JsonSerializer.Deserialize<List<RelatedTournamentNode>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "rankingInformation":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankingInformation = new Option<RankingInformation?>(JsonSerializer.Deserialize<RankingInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "rankingResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankingResults = new Option<List<RankingResult>?>(JsonSerializer.Deserialize<List<RankingResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Each check fires only when the property appeared in the JSON but produced null. A
            // missing property stays unset and passes.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class MedalStandingsRoot.");

            if (rankingCode.IsSet && rankingCode.Value == null)
                throw new ArgumentNullException(nameof(rankingCode), "Property is not nullable for class MedalStandingsRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class MedalStandingsRoot.");

            if (relatedNodes.IsSet && relatedNodes.Value == null)
                throw new ArgumentNullException(nameof(relatedNodes), "Property is not nullable for class MedalStandingsRoot.");

            if (rankingInformation.IsSet && rankingInformation.Value == null)
                throw new ArgumentNullException(nameof(rankingInformation), "Property is not nullable for class MedalStandingsRoot.");

            if (rankingResults.IsSet && rankingResults.Value == null)
                throw new ArgumentNullException(nameof(rankingResults), "Property is not nullable for class MedalStandingsRoot.");

            // The options are passed through as they are, so the model can still tell an absent
            // property from a present one.
            return new MedalStandingsRoot(documentKey, documentKeyType, rankingCode, resultStatus, relatedNodes, rankingInformation, rankingResults);
        }

        /// <summary>
        /// Serializes a <see cref="MedalStandingsRoot"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="medalStandingsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, MedalStandingsRoot medalStandingsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write supplies the braces, and WriteProperties emits the contents between them.
            writer.WriteStartObject();

            WriteProperties(writer, medalStandingsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="MedalStandingsRoot"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="medalStandingsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, MedalStandingsRoot medalStandingsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // All required checks run before any property is written. A failure therefore throws
            // after the opening brace and before any property.
            if (medalStandingsRoot.RankingCodeOption.IsSet && medalStandingsRoot.RankingCode == null)
                throw new ArgumentNullException(nameof(medalStandingsRoot.RankingCode), "Property is required for class MedalStandingsRoot.");

            if (medalStandingsRoot.RelatedNodesOption.IsSet && medalStandingsRoot.RelatedNodes == null)
                throw new ArgumentNullException(nameof(medalStandingsRoot.RelatedNodes), "Property is required for class MedalStandingsRoot.");

            if (medalStandingsRoot.RankingInformationOption.IsSet && medalStandingsRoot.RankingInformation == null)
                throw new ArgumentNullException(nameof(medalStandingsRoot.RankingInformation), "Property is required for class MedalStandingsRoot.");

            if (medalStandingsRoot.RankingResultsOption.IsSet && medalStandingsRoot.RankingResults == null)
                throw new ArgumentNullException(nameof(medalStandingsRoot.RankingResults), "Property is required for class MedalStandingsRoot.");

            // documentKey is the only property that can be written as an explicit JSON null.
            if (medalStandingsRoot.DocumentKeyOption.IsSet)
            {
                if (medalStandingsRoot.DocumentKeyOption.Value != null )
                    writer.WriteString("documentKey", medalStandingsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");
            }

            if (medalStandingsRoot.DocumentKeyTypeOption.IsSet)
            {
                // The enum is written through the value converter's JSON string rather than the
                // enum's ToString.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(medalStandingsRoot.DocumentKeyType!.Value)!;
           
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);

            }

            // RankingCode cannot be null here, because the check at the top would already have
            // thrown.
            if (medalStandingsRoot.RankingCodeOption.IsSet)
                writer.WriteString("rankingCode", medalStandingsRoot.RankingCode);

            if (medalStandingsRoot.ResultStatusOption.IsSet)
            {
                var resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(medalStandingsRoot.ResultStatus!.Value)!;
           
                writer.WriteString("resultStatus", resultStatusRawValue);

            }

            // Nested values are written with the same options, so any converters registered there
            // also apply to the list elements.
            if (medalStandingsRoot.RelatedNodesOption.IsSet)
            {
                writer.WritePropertyName("relatedNodes");
                JsonSerializer.Serialize(writer, medalStandingsRoot.RelatedNodes, jsonSerializerOptions);

            }
            if (medalStandingsRoot.RankingInformationOption.IsSet)
            {
                writer.WritePropertyName("rankingInformation");
                JsonSerializer.Serialize(writer, medalStandingsRoot.RankingInformation, jsonSerializerOptions);

            }
            if (medalStandingsRoot.RankingResultsOption.IsSet)
            {
                writer.WritePropertyName("rankingResults");
                JsonSerializer.Serialize(writer, medalStandingsRoot.RankingResults, jsonSerializerOptions);

            }
        }
    }
}
