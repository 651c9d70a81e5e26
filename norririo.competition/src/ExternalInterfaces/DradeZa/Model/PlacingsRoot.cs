/*
 * Maps a JSON object describing placings to a model with seven optional properties: two strings,
 * two enums and three nested values. Each property pairs an Option with a plain accessor, so an
 * absent property differs from a given one. The converter's Read scans the top level of the
 * object. It turns enum strings through the value converters and hands nested objects and lists to
 * JsonSerializer with the same options, which are expected to hold converters for those types. It
 * then rejects explicit nulls for every property except documentKey. Write mirrors this, emitting
 * only set properties, with documentKey as the only one that may be written as JSON null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using OpenAPIDateConverter = norririo.competition.ExternalInterfaces.DradeZa.Client.OpenAPIDateConverter;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// PlacingsRoot
    /// </summary>
    public class PlacingsRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlacingsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="rankingCode">rankingCode.</param>
        /// <param name="resultStatus">resultStatus.</param>
        /// <param name="relatedNodes">relatedNodes.</param>
        /// <param name="rankingInformation">rankingInformation.</param>
        /// <param name="rankingResults">rankingResults.</param>
        [JsonConstructorAttribute]
        public PlacingsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<string> rankingCode = default, Option<ResultStatus?> resultStatus = default, Option<List<RelatedTournamentNode>> relatedNodes = default, Option<RankingInformation> rankingInformation = default, Option<List<RankingResult>> rankingResults = default)
        {
            // The Options are stored as passed. Defaults leave a property unset, and
            // WriteProperties then omits it.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            RankingCodeOption = rankingCode;
            ResultStatusOption = resultStatus;
            RelatedNodesOption = relatedNodes;
            RankingInformationOption = rankingInformation;
            RankingResultsOption = rankingResults;
        }

        /// <summary>
        /// Used to track the state of DocumentKeyType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }
        /// <summary>
        /// Used to track the state of ResultStatus
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ResultStatus?> ResultStatusOption { get; private set; }
        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [JsonPropertyName("resultStatus")]
        public ResultStatus? ResultStatus { get { return this.ResultStatusOption; } set { this.ResultStatusOption = new Option<ResultStatus?>(value); } }
        /// <summary>
        /// Used to track the state of DocumentKey
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }
        /// <summary>
        /// Used to track the state of RankingCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankingCodeOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingCode
        /// </summary>
        [JsonPropertyName("rankingCode")]
        public string RankingCode { get { return this.RankingCodeOption; } set { this.RankingCodeOption = new Option<string>(value); } }
        /// <summary>
        /// Used to track the state of RelatedNodes
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RelatedTournamentNode>> RelatedNodesOption { get; private set; }
        /// <summary>
        /// Gets or Sets RelatedNodes
        /// </summary>
        [JsonPropertyName("relatedNodes")]
        public List<RelatedTournamentNode> RelatedNodes { get { return this.RelatedNodesOption; } set { this.RelatedNodesOption = new Option<List<RelatedTournamentNode>>(value); } }
        /// <summary>
        /// Used to track the state of RankingInformation
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RankingInformation> RankingInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingInformation
        /// </summary>
        [JsonPropertyName("rankingInformation")]
        public RankingInformation RankingInformation { get { return this.RankingInformationOption; } set { this.RankingInformationOption = new Option<RankingInformation>(value); } }
        /// <summary>
        /// Used to track the state of RankingResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RankingResult>> RankingResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingResults
        /// </summary>
        [JsonPropertyName("rankingResults")]
        public List<RankingResult> RankingResults { get { return this.RankingResultsOption; } set { this.RankingResultsOption = new Option<List<RankingResult>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Strings and enums print their values. The two lists print through List.ToString,
            // which gives the type name rather than the elements, and RankingInformation prints
            // through its own ToString.
            var sb = new StringBuilder();
            sb.Append("class PlacingsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  RankingCode: ").Append(RankingCode).Append("\n");
            sb.Append("  ResultStatus: ").Append(ResultStatus).Append("\n");
            sb.Append("  RelatedNodes: ").Append(RelatedNodes).Append("\n");
            sb.Append("  RankingInformation: ").Append(RankingInformation).Append("\n");
            sb.Append("  RankingResults: ").Append(RankingResults).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is checked, so validation yields no errors for any instance.
            yield break;
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="PlacingsRoot" />
    /// </summary>
    public class PlacingsRootJsonConverter : JsonConverter<PlacingsRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="PlacingsRoot" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override PlacingsRoot Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. The object's own property names appear at this depth
            // plus one, and its closing token returns to this depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
                throw new JsonException();

            System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each field starts unset. Only a matching top-level property, or for the enums and
            // nested values a non-null one, makes it set.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<string> rankingCode = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<RelatedTournamentNode>> relatedNodes = default;
            Option<RankingInformation> rankingInformation = default;
            Option<List<RankingResult>> rankingResults = default;

            // The loop stops at the matching end token. If the input ends first, Read returns
            // false and the values gathered so far are used.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Starting on an array yields an instance with every property unset. Names inside
                // element objects are two levels deeper and never match.
                if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only direct properties are matched. Names inside nested values or unknown
                // properties are deeper and are skipped.
                if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // This advances to the value token. A property name repeated in the JSON
                    // overwrites the earlier value.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        // documentKey accepts a JSON null. It becomes a set Option holding null,
                        // and no check below rejects it.
                        case "documentKey":
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // A JSON null gives a null raw value and leaves the key type unset, so
                            // {"documentKeyType": null} does not throw. Any other string goes
                            // through the value converter, and if that yields null, the check
                            // after the loop throws.
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "rankingCode":
                            rankingCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultStatus":
                            // Same handling as documentKeyType. A JSON null leaves resultStatus
                            // unset; a string goes through the status value converter.
                            string resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue != null)
                                resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedNodes":
                            // A JSON null leaves relatedNodes unset. Otherwise the serializer
                            // reads the whole array from the shared reader and leaves it on the
                            // array's closing token, so the next outer Read moves to the following
                            // property.
                            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                                relatedNodes = new Option<List<RelatedTournamentNode>>(System.Text.Json.JsonSerializer.Deserialize<List<RelatedTournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingInformation":
                            // Same pattern for the nested object. A null token leaves it unset.
                            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                                rankingInformation = new Option<RankingInformation>(System.Text.Json.JsonSerializer.Deserialize<RankingInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingResults":
                            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.Null)
                                rankingResults = new Option<List<RankingResult>>(System.Text.Json.JsonSerializer.Deserialize<List<RankingResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown properties are ignored. Their nested tokens are consumed by the
                        // outer loop without matching.
                        default:
                            break;
                    }
                }
            }

            // Because null tokens never set the enums or nested values, these checks fire for them
            // only when the converter or deserializer itself yields null. For rankingCode an
            // explicit null does set the Option, so {"rankingCode": null} throws here.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class PlacingsRoot.");

            if (rankingCode.IsSet && rankingCode.Value == null)
                throw new ArgumentNullException(nameof(rankingCode), "Property is not nullable for class PlacingsRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class PlacingsRoot.");

            if (relatedNodes.IsSet && relatedNodes.Value == null)
                throw new ArgumentNullException(nameof(relatedNodes), "Property is not nullable for class PlacingsRoot.");

            if (rankingInformation.IsSet && rankingInformation.Value == null)
                throw new ArgumentNullException(nameof(rankingInformation), "Property is not nullable for class PlacingsRoot.");

            if (rankingResults.IsSet && rankingResults.Value == null)
                throw new ArgumentNullException(nameof(rankingResults), "Property is not nullable for class PlacingsRoot.");

            // documentKey is passed on without a null check, unlike the other six properties.
            return new PlacingsRoot(documentKey, documentKeyType, rankingCode, resultStatus, relatedNodes, rankingInformation, rankingResults);
        }

        /// <summary>
        /// Serializes a <see cref="PlacingsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="placingsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, PlacingsRoot placingsRoot, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // The braces are written here. WriteProperties emits the pairs between them.
            writer.WriteStartObject();

            WriteProperties(writer, placingsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="PlacingsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="placingsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, PlacingsRoot placingsRoot, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Properties set to null through their setters are rejected before any pair is
            // written. documentKey and the two enums are not checked here.
            if (placingsRoot.RankingCodeOption.IsSet && placingsRoot.RankingCode == null)
                throw new ArgumentNullException(nameof(placingsRoot.RankingCode), "Property is required for class PlacingsRoot.");

            if (placingsRoot.RelatedNodesOption.IsSet && placingsRoot.RelatedNodes == null)
                throw new ArgumentNullException(nameof(placingsRoot.RelatedNodes), "Property is required for class PlacingsRoot.");

            if (placingsRoot.RankingInformationOption.IsSet && placingsRoot.RankingInformation == null)
                throw new ArgumentNullException(nameof(placingsRoot.RankingInformation), "Property is required for class PlacingsRoot.");

            if (placingsRoot.RankingResultsOption.IsSet && placingsRoot.RankingResults == null)
                throw new ArgumentNullException(nameof(placingsRoot.RankingResults), "Property is required for class PlacingsRoot.");

            // A set documentKey holding null is written as JSON null. An unset one is left out.
            if (placingsRoot.DocumentKeyOption.IsSet)
                if (placingsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", placingsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (placingsRoot.DocumentKeyTypeOption.IsSet)
            {
                // Nullable.Value throws if the enum was set to null, so a set-but-null key type
                // fails here instead of writing null. A set value is written as the string from
                // the value converter.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(placingsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (placingsRoot.RankingCodeOption.IsSet)
                writer.WriteString("rankingCode", placingsRoot.RankingCode);

            if (placingsRoot.ResultStatusOption.IsSet)
            {
                var resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(placingsRoot.ResultStatus.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }

            // Nested values are written through JsonSerializer with the caller's options. Their
            // format depends on the converters registered there.
            if (placingsRoot.RelatedNodesOption.IsSet)
            {
                writer.WritePropertyName("relatedNodes");
                System.Text.Json.JsonSerializer.Serialize(writer, placingsRoot.RelatedNodes, jsonSerializerOptions);
            }
            if (placingsRoot.RankingInformationOption.IsSet)
            {
                writer.WritePropertyName("rankingInformation");
                System.Text.Json.JsonSerializer.Serialize(writer, placingsRoot.RankingInformation, jsonSerializerOptions);
            }
            if (placingsRoot.RankingResultsOption.IsSet)
            {
                writer.WritePropertyName("rankingResults");
                System.Text.Json.JsonSerializer.Serialize(writer, placingsRoot.RankingResults, jsonSerializerOptions);
            }
        }
    }
}
