/*
 * Converts PlacingTableRoot to and from JSON with System.Text.Json, using Option wrappers to keep
 * track of which properties were actually present. Read walks the tokens of one object at its own
 * depth and collects each known property into a local Option. Nulls for enum and nested fields are
 * skipped, so those fields stay unset; set values are checked for null, and all of them go to the
 * constructor. Write opens an object and hands off to WriteProperties, which emits only properties
 * whose Option is set, so an absent property round-trips as absent rather than as null. Nested
 * lists and RankingInformation pass back through JsonSerializer with the same options, so any
 * converters registered there apply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// A Json converter for type <see cref="PlacingTableRoot" />
    /// </summary>
    public class PlacingTableRootJsonConverter : JsonConverter<PlacingTableRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="PlacingTableRoot" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override PlacingTableRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {            
            // The loop uses this depth to stop at the matching end token and to pick only property
            // names directly inside this object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // An array start is accepted too, but its elements' property names sit at least two
            // levels deeper, so nothing matches and the result has no property set.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                // Any other token, such as a bare string, number or null, cannot start this model.
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local starts as a default Option, meaning not set; only a property met in the
            // JSON sets it, which lets the constructor tell absent from present.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<string> rankingCode = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RelatedTournamentNode>> relatedNodes = default;
            Option<RankingInformation> rankingInformation = default;
            Option<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RankingResult>> rankingResults = default;
            
            // The first Read moves past the start token; the loop ends at the matching end token
            // or when the input runs out.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Example: in {"extra":{"rankingCode":"Y"},"rankingCode":"X"} the outer
                // rankingCode is at currentDepth+1 and is read, while the inner one is one level
                // deeper and is ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token, so each case below reads the value itself.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // For a JSON null, GetString returns null despite the ! operator, so
                            // documentKey ends up set with a null value; unlike the other fields,
                            // it has no null check after the loop.
                            documentKey = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "documentKeyType":
                            string? documentKeyTypeRawValue = utf8JsonReader.GetString();
                            
                            // continue leaves documentKeyType unset, so "documentKeyType":null
                            // behaves like an absent property.
                            if (documentKeyTypeRawValue == null)
                                continue;

                            // Whatever the value converter returns is stored as set; if that is
                            // null, the check after the loop throws.
                            documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "rankingCode":
                            rankingCode = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "resultStatus":
                            string? resultStatusRawValue = utf8JsonReader.GetString();
                            
                            if (resultStatusRawValue == null)
                                continue;

                            resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedNodes":
                            // A JSON null leaves the list unset, the same rule as for the enum
                            // fields.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing token, so the outer loop resumes with the next property.
                            relatedNodes = new Option<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RelatedTournamentNode>?>(JsonSerializer.Deserialize<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RelatedTournamentNode>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "rankingInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            rankingInformation = new Option<RankingInformation?>(JsonSerializer.Deserialize<RankingInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "rankingResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            rankingResults = new Option<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RankingResult>?>(JsonSerializer.Deserialize<List<norririo.competition.ExternalInterfaces.DradeZa.Model.RankingResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        // Unknown properties are ignored; the loop steps through their value
                        // tokens, and the depth check keeps names nested inside them from
                        // matching.
                        default:
                            break;
                    }
                }
            }

            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class PlacingTableRoot.");

            // "rankingCode":null reaches this point as set with a null value and fails here.
            if (rankingCode.IsSet && rankingCode.Value == null)
                throw new ArgumentNullException(nameof(rankingCode), "Property is not nullable for class PlacingTableRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class PlacingTableRoot.");

            if (relatedNodes.IsSet && relatedNodes.Value == null)
                throw new ArgumentNullException(nameof(relatedNodes), "Property is not nullable for class PlacingTableRoot.");

            if (rankingInformation.IsSet && rankingInformation.Value == null)
                throw new ArgumentNullException(nameof(rankingInformation), "Property is not nullable for class PlacingTableRoot.");

            if (rankingResults.IsSet && rankingResults.Value == null)
                throw new ArgumentNullException(nameof(rankingResults), "Property is not nullable for class PlacingTableRoot.");

            // Unset Options stay unset on the object, so Write later leaves those properties out.
            return new PlacingTableRoot(documentKey, documentKeyType, rankingCode, resultStatus, relatedNodes, rankingInformation, rankingResults);
        }

        /// <summary>
        /// Serializes a <see cref="PlacingTableRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="placingTableRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, PlacingTableRoot placingTableRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // WriteProperties writes no braces, so it can also emit these properties into an
            // object that another writer opened.
            WriteProperties(writer, placingTableRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of type <see cref="PlacingTableRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="placingTableRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, PlacingTableRoot placingTableRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // These checks fire only when a property was set to null, for example through its
            // setter; an unset property passes and is simply omitted.
            if (placingTableRoot.RankingCodeOption.IsSet && placingTableRoot.RankingCode == null)
                throw new ArgumentNullException(nameof(placingTableRoot.RankingCode), "Property is required for class PlacingTableRoot.");

            if (placingTableRoot.RelatedNodesOption.IsSet && placingTableRoot.RelatedNodes == null)
                throw new ArgumentNullException(nameof(placingTableRoot.RelatedNodes), "Property is required for class PlacingTableRoot.");

            if (placingTableRoot.RankingInformationOption.IsSet && placingTableRoot.RankingInformation == null)
                throw new ArgumentNullException(nameof(placingTableRoot.RankingInformation), "Property is required for class PlacingTableRoot.");

            if (placingTableRoot.RankingResultsOption.IsSet && placingTableRoot.RankingResults == null)
                throw new ArgumentNullException(nameof(placingTableRoot.RankingResults), "Property is required for class PlacingTableRoot.");

            // documentKey is the one property that can be written as JSON null: set with null
            // gives "documentKey":null, and unset writes nothing.
            if (placingTableRoot.DocumentKeyOption.IsSet)
                if (placingTableRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", placingTableRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (placingTableRoot.DocumentKeyTypeOption.IsSet)
            {
                // If DocumentKeyType was set to null, .Value throws InvalidOperationException
                // here.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(placingTableRoot.DocumentKeyType!.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            // RankingCode is known to be non-null here because of the check at the top.
            if (placingTableRoot.RankingCodeOption.IsSet)
                writer.WriteString("rankingCode", placingTableRoot.RankingCode);

            if (placingTableRoot.ResultStatusOption.IsSet)
            {
                // As with DocumentKeyType, a set-but-null ResultStatus makes .Value throw.
                var resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(placingTableRoot.ResultStatus!.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }

            if (placingTableRoot.RelatedNodesOption.IsSet)
            {
                writer.WritePropertyName("relatedNodes");
                // The list goes through JsonSerializer with the caller's options; an empty list is
                // written as "relatedNodes":[].
                JsonSerializer.Serialize(writer, placingTableRoot.RelatedNodes, jsonSerializerOptions);
            }
            if (placingTableRoot.RankingInformationOption.IsSet)
            {
                writer.WritePropertyName("rankingInformation");
                // Serialized with the same options, so a converter registered for
                // RankingInformation handles its body.
                JsonSerializer.Serialize(writer, placingTableRoot.RankingInformation, jsonSerializerOptions);
            }
            if (placingTableRoot.RankingResultsOption.IsSet)
            {
                writer.WritePropertyName("rankingResults");
                JsonSerializer.Serialize(writer, placingTableRoot.RankingResults, jsonSerializerOptions);
            }
        }
    }
}
