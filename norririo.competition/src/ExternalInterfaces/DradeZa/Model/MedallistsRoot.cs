/*
 * Models a medallists document with the same seven optional properties as the medal standings
 * model, and pairs it with a System.Text.Json converter that reads and writes it token by token.
 * Read walks one JSON object and picks out its direct properties into local Option values. It then
 * rejects most set properties that hold null and passes the wrappers to the constructor.
 * WriteProperties goes the other way: after its own null checks it emits only the properties whose
 * Option is set, in a fixed order, and hands nested lists and objects to JsonSerializer with the
 * caller's options. Properties absent from the JSON stay unset, so reading and then writing leaves
 * them out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// State and accessors match MedalStandingsRoot member for member, and only the class name
    /// printed by ToString differs.
    /// </summary>
    public class MedallistsRoot : IValidatableObject
    {
        /// <summary>
        /// Read calls this with its locals, so a wrapper still at its default here means the
        /// property never appeared in the JSON.
        /// </summary>
        [JsonConstructor]
        public MedallistsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<string> rankingCode = default, Option<ResultStatus?> resultStatus = default, Option<List<RelatedTournamentNode>> relatedNodes = default, Option<RankingInformation> rankingInformation = default, Option<List<RankingResult>> rankingResults = default)
        {
            DocumentKeyOption= documentKey;
            DocumentKeyTypeOption= documentKeyType;
            RankingCodeOption= rankingCode;
            ResultStatusOption= resultStatus;
            RelatedNodesOption= relatedNodes;
            RankingInformationOption= rankingInformation;
            RankingResultsOption= rankingResults;
        }

        /// <summary>
        /// The hidden Option is what the converter tests with IsSet. The plain property beside it
        /// only exposes the value.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ResultStatus?> ResultStatusOption { get; private set; }
        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [JsonPropertyName("resultStatus")]
        public ResultStatus? ResultStatus { get { return this.ResultStatusOption; } set { this.ResultStatusOption = new Option<ResultStatus?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankingCodeOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingCode
        /// </summary>
        [JsonPropertyName("rankingCode")]
        public string RankingCode { get { return this.RankingCodeOption; } set { this.RankingCodeOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RelatedTournamentNode>> RelatedNodesOption { get; private set; }
        /// <summary>
        /// Gets or Sets RelatedNodes
        /// </summary>
        [JsonPropertyName("relatedNodes")]
        public List<RelatedTournamentNode> RelatedNodes { get { return this.RelatedNodesOption; } set { this.RelatedNodesOption = new Option<List<RelatedTournamentNode>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RankingInformation> RankingInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingInformation
        /// </summary>
        [JsonPropertyName("rankingInformation")]
        public RankingInformation RankingInformation { get { return this.RankingInformationOption; } set { this.RankingInformationOption = new Option<RankingInformation>(value); } }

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
            // Null values print as an empty label, and the lists print their type name, not their
            // elements.
            StringBuilder sb = new StringBuilder();
            sb.Append("class MedallistsRoot {\n");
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
            // Validation reports nothing. Null checks for this type live only in the converter
            // below.
            yield break;
        }
    }

    /// <summary>
    /// Converts between MedallistsRoot and JSON objects whose property names match the
    /// JsonPropertyName attributes on the model. Unknown names are read past and ignored.
    /// </summary>
    public class MedallistsRootJsonConverter : JsonConverter<MedallistsRoot>
    {
        public override MedallistsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. The loop ends on the end token at this same depth and
            // treats only property names one level deeper as this object's own. For example, for a
            // root object at depth 0 its properties sit at depth 1.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must already be on a start token. Anything else, such as a bare string or
            // number, throws JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Remembered so the loop knows which kind of end token closes the value.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every local starts at default, and only a property found in the JSON replaces it.
            // The IsSet checks after the loop therefore see unset for anything missing.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<string> rankingCode = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<RelatedTournamentNode>> relatedNodes = default;
            Option<RankingInformation> rankingInformation = default;
            Option<List<RankingResult>> rankingResults = default;

            // Each Read advances one token. The tokens inside the value of an unrecognised
            // property are walked through one by one, because their property names fail the depth
            // check and their end tokens sit deeper than currentDepth.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the property name onto its value, which every case below reads.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString accepts a string or null token, and any other token type
                            // makes it throw InvalidOperationException. A JSON null is kept as a
                            // set Option holding null, and documentKey is the one property the
                            // checks after the loop never reject for that.
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // A JSON null leaves documentKeyType unset. The continue resumes the
                            // outer while loop, not the switch.
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue == null)
                                continue;
                            // Whatever FromStringOrDefault returns is wrapped as set. If that
                            // result has no value, the check after the loop throws
                            // ArgumentNullException.
                            documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "rankingCode":
                            rankingCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultStatus":
                            // Same handling as documentKeyType: a null is skipped, and a value
                            // with no converted result is rejected after the loop.
                            string resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue == null)
                                continue;
                            resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedNodes":
                            // A JSON null skips the property. Otherwise Deserialize consumes the
                            // whole array and leaves the reader on its closing token, so the
                            // loop's next Read moves past it.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            relatedNodes = new Option<List<RelatedTournamentNode>>(JsonSerializer.Deserialize<List<RelatedTournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // Same pattern for a nested object: the serializer reads it through to
                            // its EndObject.
                            rankingInformation = new Option<RankingInformation>(JsonSerializer.Deserialize<RankingInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            rankingResults = new Option<List<RankingResult>>(JsonSerializer.Deserialize<List<RankingResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown names are ignored. If their value is an object or array, the
                        // loop steps through its tokens instead of skipping it in one call.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object is consumed, so the first offending
            // property in this fixed order is reported, not the first one in the JSON. The caller
            // sees ArgumentNullException rather than JsonException.
            if (documentKeyType.IsSet && !documentKeyType.Value.HasValue)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class MedallistsRoot.");

            // A rankingCode given as JSON null reaches this point as a set null and is rejected.
            // For example, {"rankingCode": null} throws here, while {"documentKeyType": null} just
            // leaves that property unset.
            if (rankingCode.IsSet && rankingCode.Value == null)
                throw new ArgumentNullException(nameof(rankingCode), "Property is not nullable for class MedallistsRoot.");

            if (resultStatus.IsSet && !resultStatus.Value.HasValue)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class MedallistsRoot.");

            if (relatedNodes.IsSet && relatedNodes.Value == null)
                throw new ArgumentNullException(nameof(relatedNodes), "Property is not nullable for class MedallistsRoot.");

            if (rankingInformation.IsSet && rankingInformation.Value == null)
                throw new ArgumentNullException(nameof(rankingInformation), "Property is not nullable for class MedallistsRoot.");

            if (rankingResults.IsSet && rankingResults.Value == null)
                throw new ArgumentNullException(nameof(rankingResults), "Property is not nullable for class MedallistsRoot.");

            // Unset wrappers pass through unchanged, so the object keeps track of which properties
            // the JSON lacked.
            return new MedallistsRoot(documentKey, documentKeyType, rankingCode, resultStatus, relatedNodes, rankingInformation, rankingResults);
        }

        public override void Write(Utf8JsonWriter writer, MedallistsRoot medallistsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write opens and closes the object, and WriteProperties emits only the members
            // between the braces.
            writer.WriteStartObject();

            WriteProperties(writer, medallistsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Public and without braces, so the same members can be written into an object the caller
        /// has already opened.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, MedallistsRoot medallistsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // All of these checks run before any member is written, so a failure emits no members
            // from this call, although Write has already opened the object.
            if (medallistsRoot.RankingCodeOption.IsSet && medallistsRoot.RankingCode == null)
                throw new ArgumentNullException(nameof(medallistsRoot.RankingCode), "Property is required for class MedallistsRoot.");

            if (medallistsRoot.RelatedNodesOption.IsSet && medallistsRoot.RelatedNodes == null)
                throw new ArgumentNullException(nameof(medallistsRoot.RelatedNodes), "Property is required for class MedallistsRoot.");

            if (medallistsRoot.RankingInformationOption.IsSet && medallistsRoot.RankingInformation == null)
                throw new ArgumentNullException(nameof(medallistsRoot.RankingInformation), "Property is required for class MedallistsRoot.");

            if (medallistsRoot.RankingResultsOption.IsSet && medallistsRoot.RankingResults == null)
                throw new ArgumentNullException(nameof(medallistsRoot.RankingResults), "Property is required for class MedallistsRoot.");

            // documentKey is the only property that may be written as an explicit JSON null. A set
            // null in any of the four properties checked above throws instead.
            if (medallistsRoot.DocumentKeyOption.IsSet)
                if (medallistsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", medallistsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (medallistsRoot.DocumentKeyTypeOption.IsSet)
            {
                // The enum value is turned into its JSON string by DocumentKeyTypeValueConverter
                // and written as a string property.
                string documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(medallistsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (medallistsRoot.RankingCodeOption.IsSet)
                writer.WriteString("rankingCode", medallistsRoot.RankingCode);

            if (medallistsRoot.ResultStatusOption.IsSet)
            {
                // resultStatus is converted to its JSON string the same way before being written.
                string resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(medallistsRoot.ResultStatus.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }

            if (medallistsRoot.RelatedNodesOption.IsSet)
            {
                // Nested values go through JsonSerializer with the same options, so converters
                // registered there also apply to the list elements.
                writer.WritePropertyName("relatedNodes");
                JsonSerializer.Serialize(writer, medallistsRoot.RelatedNodes, jsonSerializerOptions);
            }
            if (medallistsRoot.RankingInformationOption.IsSet)
            {
                writer.WritePropertyName("rankingInformation");
                JsonSerializer.Serialize(writer, medallistsRoot.RankingInformation, jsonSerializerOptions);
            }
            // An unset Option omits the property entirely instead of writing null, which keeps the
            // output aligned with what Read found.
            if (medallistsRoot.RankingResultsOption.IsSet)
            {
                writer.WritePropertyName("rankingResults");
                JsonSerializer.Serialize(writer, medallistsRoot.RankingResults, jsonSerializerOptions);
            }
        }
    }
}
