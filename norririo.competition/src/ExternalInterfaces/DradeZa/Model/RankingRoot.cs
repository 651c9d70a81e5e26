/*
 * Models a ranking document whose seven members are each held in an Option, which lets the code
 * tell a member that was never supplied from one that was supplied as null. A JSON converter for
 * the model is defined alongside it. Read collects recognised properties into Option locals and
 * maps the two enum-valued strings through their value converters. It then rejects set-but-null
 * values for every member except documentKey and builds the model through the constructor.
 * WriteProperties goes the other way: it validates first and writes only members whose Option is
 * set. The public properties read and write the same Options, so assigning a property, even to
 * null, marks it set for the next serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Each public property is a view over a property of the same name with Option appended. The
    /// Option side is hidden from JSON and from editors, and it is what the converter checks for
    /// IsSet.
    /// </summary>
    public class RankingRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RankingRoot" /> class.
        /// </summary>
        /// <param name="documentKey"></param>
        /// <param name="documentKeyType"></param>
        /// <param name="rankingCode"></param>
        /// <param name="resultStatus"></param>
        /// <param name="relatedNodes">A list of nods relevant to a given key</param>
        /// <param name="rankingInformation">Rankings for a given Phase or Event</param>
        /// <param name="rankingResults">A list of results</param>
        [JsonConstructor]
        public RankingRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<string> rankingCode = default, Option<ResultStatus?> resultStatus = default, Option<List<RelatedTournamentNode>> relatedNodes = default, Option<RankingInformation> rankingInformation = default, Option<List<RankingResult>> rankingResults = default)
        {
            // Each parameter defaults to a default Option, the same state Read uses for an absent
            // key. RankingRoot() with no arguments therefore has nothing set, and WriteProperties
            // writes none of its members.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            RankingCodeOption = rankingCode;
            ResultStatusOption = resultStatus;
            RelatedNodesOption = relatedNodes;
            RankingInformationOption = rankingInformation;
            RankingResultsOption = rankingResults;
        }

        /// <summary>
        /// Backing field for Option&lt;DocumentKeyType&gt;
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
        /// Backing field for Option&lt;ResultStatus&gt;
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
        /// Backing field for Option&lt;string&gt;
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
        /// Backing field for Option&lt;string&gt;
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
        /// A list of nods relevant to a given key
        /// </summary>
        /// <value>A list of nods relevant to a given key</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RelatedTournamentNode>> RelatedNodesOption { get; private set; }
        /// <summary>
        /// A list of nods relevant to a given key
        /// </summary>
        /// <value>A list of nods relevant to a given key</value>
        [JsonPropertyName("relatedNodes")]
        public List<RelatedTournamentNode> RelatedNodes { get { return this.RelatedNodesOption; } set { this.RelatedNodesOption = new Option<List<RelatedTournamentNode>>(value); } }

        /// <summary>
        /// Rankings for a given Phase or Event
        /// </summary>
        /// <value>Rankings for a given Phase or Event</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RankingInformation> RankingInformationOption { get; private set; }
        /// <summary>
        /// Rankings for a given Phase or Event
        /// </summary>
        /// <value>Rankings for a given Phase or Event</value>
        [JsonPropertyName("rankingInformation")]
        public RankingInformation RankingInformation { get { return this.RankingInformationOption; } set { this.RankingInformationOption = new Option<RankingInformation>(value); } }

        /// <summary>
        /// A list of results
        /// </summary>
        /// <value>A list of results</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RankingResult>> RankingResultsOption { get; private set; }
        /// <summary>
        /// A list of results
        /// </summary>
        /// <value>A list of results</value>
        [JsonPropertyName("rankingResults")]
        public List<RankingResult> RankingResults { get { return this.RankingResultsOption; } set { this.RankingResultsOption = new Option<List<RankingResult>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line text view through StringBuilder.Append. A null member prints as
            // nothing after its label, and the two lists print through List<T>.ToString, which
            // gives the type name rather than the items.
            StringBuilder sb = new StringBuilder();
            sb.Append("class RankingRoot {\n");
            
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
            // No rules are checked here, so validation through IValidatableObject always reports
            // this object as valid.
            yield break;
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="RankingRoot" />
    /// </summary>
	public class RankingRootJsonConverter : JsonConverter<RankingRoot>
	{
		/// <summary>
		/// Deserializes json to <see cref="RankingRoot" />
		/// </summary>
		/// <param name="utf8JsonReader"></param>
		/// <param name="typeToConvert"></param>
		/// <param name="jsonSerializerOptions"></param>
		/// <returns></returns>
        /// <exception cref="JsonException"></exception>
		public override RankingRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
		{
		    // The starting depth pins both the exit of the loop and which property names count.
		    // The names of this object sit exactly one level deeper than the opening token.
		    int currentDepth = utf8JsonReader.CurrentDepth;

            // A starting token that is not an object or array start is rejected with
            // JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local stays default, meaning not set, until its key is seen. The constructor
            // then receives the locals exactly as they were collected.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<string> rankingCode = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<RelatedTournamentNode>> relatedNodes = default;
            Option<RankingInformation> rankingInformation = default;
            Option<List<RankingResult>> rankingResults = default;

            // Advances one token per pass until the close token at the starting depth, or until no
            // tokens remain.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only keys directly inside this object are matched. A rankingCode nested inside
                // rankingInformation sits deeper and is skipped, and that nested value is in any
                // case consumed whole by its own deserialization.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Steps from the name onto the value token, which each case reads.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString returns null for a JSON null, so documentKey can become
                            // set with a null value. It is the one member not rejected for that
                            // after the loop, and WriteProperties writes it back as null. A number
                            // or object token here makes GetString throw
                            // InvalidOperationException.
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // For a JSON null, GetString returns null, and continue jumps to the
                            // next pass of the while loop. That has the same effect as a break
                            // from the switch: the Option stays unset.
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue == null)
                                continue;
                            else
                            {
                                // The raw string is mapped by
                                // DocumentKeyTypeValueConverter.FromStringOrDefault. If that
                                // mapping yields null, the set-but-null check after the loop
                                // throws ArgumentNullException.
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            }
                            break;
                        case "rankingCode":
                            // A JSON null here sets the Option with a null value, which the check
                            // after the loop turns into ArgumentNullException.
                            rankingCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultStatus":
                            // Follows the same pattern as documentKeyType: a JSON null skips to
                            // the next token and leaves resultStatus unset.
                            string resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue == null)
                                continue;
                            else
                            {
                                // A null result from
                                // ResultStatusValueConverter.FromStringOrDefault is caught by the
                                // resultStatus check after the loop.
                                resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            }
                            break;
                        case "relatedNodes":
                            // A JSON null for an object or list member is skipped, so the Option
                            // stays unset rather than failing the checks below.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // The whole array is consumed by JsonSerializer with the same options,
                            // so each RelatedTournamentNode goes through whatever converter those
                            // options supply.
                            relatedNodes = new Option<List<RelatedTournamentNode>>(JsonSerializer.Deserialize<List<RelatedTournamentNode>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            rankingInformation = new Option<RankingInformation>(JsonSerializer.Deserialize<RankingInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankingResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            rankingResults = new Option<List<RankingResult>>(JsonSerializer.Deserialize<List<RankingResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown keys are dropped. The loop then walks through any object or
                        // array they hold, and the depth test keeps the inner names from matching.
                        default:
                            break;
                    }
                }
            }

            // These checks cover six of the seven members; documentKey is the only member allowed
            // to remain set with a null value.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class RankingRoot.");

            if (rankingCode.IsSet && rankingCode.Value == null)
                throw new ArgumentNullException(nameof(rankingCode), "Property is not nullable for class RankingRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class RankingRoot.");

            if (relatedNodes.IsSet && relatedNodes.Value == null)
                throw new ArgumentNullException(nameof(relatedNodes), "Property is not nullable for class RankingRoot.");

            if (rankingInformation.IsSet && rankingInformation.Value == null)
                throw new ArgumentNullException(nameof(rankingInformation), "Property is not nullable for class RankingRoot.");

            if (rankingResults.IsSet && rankingResults.Value == null)
                throw new ArgumentNullException(nameof(rankingResults), "Property is not nullable for class RankingRoot.");

            // Arguments are passed by position and must follow the constructor's parameter order,
            // where documentKey comes first.
            return new RankingRoot(documentKey, documentKeyType, rankingCode, resultStatus, relatedNodes, rankingInformation, rankingResults);
        }

    /// <summary>
    /// Serializes a <see cref="RankingRoot" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="rankingRoot"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, RankingRoot rankingRoot, JsonSerializerOptions jsonSerializerOptions)
    {
        // Always wraps the members in one JSON object. WriteProperties writes only the members
        // between the braces.
        writer.WriteStartObject();
        
        WriteProperties(writer, rankingRoot, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="RankingRoot" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="rankingRoot"></param>
    /// <param name="jsonSerializerOptions"></param>
     public void WriteProperties(Utf8JsonWriter writer, RankingRoot rankingRoot, JsonSerializerOptions jsonSerializerOptions)
     {
            // The required-when-set checks cover the four reference members and run before any
            // output. The two enum members are not checked here, and documentKey may be null.
            if (rankingRoot.RankingCodeOption.IsSet && rankingRoot.RankingCode == null)
                throw new ArgumentNullException(nameof(rankingRoot.RankingCode), "Property is required for class RankingRoot.");

            if (rankingRoot.RelatedNodesOption.IsSet && rankingRoot.RelatedNodes == null)
                throw new ArgumentNullException(nameof(rankingRoot.RelatedNodes), "Property is required for class RankingRoot.");

            if (rankingRoot.RankingInformationOption.IsSet && rankingRoot.RankingInformation == null)
                throw new ArgumentNullException(nameof(rankingRoot.RankingInformation), "Property is required for class RankingRoot.");

            if (rankingRoot.RankingResultsOption.IsSet && rankingRoot.RankingResults == null)
                throw new ArgumentNullException(nameof(rankingRoot.RankingResults), "Property is required for class RankingRoot.");

            // A set documentKey is written either as a string or as an explicit JSON null. An
            // unset one is omitted.
            if (rankingRoot.DocumentKeyOption.IsSet)
                if (rankingRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", rankingRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            // A set DocumentKeyType must hold a value, because .Value on an empty nullable throws
            // InvalidOperationException. By that point documentKey may already be in the writer.
            if (rankingRoot.DocumentKeyTypeOption.IsSet)
            {
                // ToJsonValue on DocumentKeyTypeValueConverter turns the enum back into the string
                // written as the property value.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(rankingRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }


            // rankingCode was checked for null above, so when its Option is set WriteString always
            // receives a non-null string.
            if (rankingRoot.RankingCodeOption.IsSet)
                writer.WriteString("rankingCode", rankingRoot.RankingCode);

            // The same precondition as documentKeyType applies: a set resultStatus without a value
            // makes .Value throw before the property is written.
            if (rankingRoot.ResultStatusOption.IsSet)
            {
                var resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(rankingRoot.ResultStatus.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }


            // The two lists and rankingInformation are written only when set. They are serialized
            // with the same options, so the converters registered for their element and member
            // types apply.
            if (rankingRoot.RelatedNodesOption.IsSet)
            {
                writer.WritePropertyName("relatedNodes");
                JsonSerializer.Serialize(writer, rankingRoot.RelatedNodes, jsonSerializerOptions);
            }
            if (rankingRoot.RankingInformationOption.IsSet)
            {
                writer.WritePropertyName("rankingInformation");
                JsonSerializer.Serialize(writer, rankingRoot.RankingInformation, jsonSerializerOptions);
            }
            // rankingResults is written last. The member order of the output is fixed by this
            // method, not by the order of the input.
            if (rankingRoot.RankingResultsOption.IsSet)
            {
                writer.WritePropertyName("rankingResults");
                JsonSerializer.Serialize(writer, rankingRoot.RankingResults, jsonSerializerOptions);
            }
     }
    }
}
