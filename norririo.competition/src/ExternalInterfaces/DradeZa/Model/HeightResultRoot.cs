/*
 * Holds one results document as a set of optional fields and converts it to and from JSON with
 * System.Text.Json. Each field is kept in a Client.Option wrapper, so the model records whether a
 * field was supplied at all, separately from its value; the plain properties read and replace
 * these wrappers. HeightResultRootJsonConverter.Read walks the reader token by token, collects
 * top-level properties into local options, checks them for forbidden nulls and passes them all to
 * the constructor. Write opens an object and delegates to WriteProperties, which first rejects
 * set-but-null members and then emits only the options that report IsSet.
 */
using Client = norririo.competition.ExternalInterfaces.DradeZa.Client;


namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;
    using System.ComponentModel.DataAnnotations;
    using System.Text;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using System.ComponentModel;

    /// <summary>
    /// HeightResultRoot
    /// </summary>
    public class HeightResultRoot : IValidatableObject
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="HeightResultRoot" /> class.
        /// </summary>
        [JsonConstructor]
        public HeightResultRoot(Client.Option<string> documentKey = default, Client.Option<DocumentKeyType?> documentKeyType = default, Client.Option<AthEventType?> eventType = default, Client.Option<ResultStatus?> resultStatus = default, Client.Option<List<string>> relatedUnits = default, Client.Option<RaceInformation> raceInformation = default, Client.Option<ThrowLongInformation> throwLongInformation = default, Client.Option<HeightInformation> heightInformation = default, Client.Option<CombinedInformation> combinedInformation = default, Client.Option<List<RaceResult>> raceResults = default, Client.Option<List<ThrowLongResult>> throwLongResults = default, Client.Option<List<HeightResult>> heightResults = default, Client.Option<List<CombinedResult>> combinedResults = default)
        {
            // Stores each wrapper exactly as passed. Read passes a parameter left at default for
            // every property that the JSON omits or gives as null, except documentKey.
            // WriteProperties later emits a field only when its wrapper reports IsSet.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            EventTypeOption = eventType;
            ResultStatusOption = resultStatus;
            RelatedUnitsOption = relatedUnits;
            RaceInformationOption = raceInformation;
            ThrowLongInformationOption = throwLongInformation;
            HeightInformationOption = heightInformation;
            CombinedInformationOption = combinedInformation;
            RaceResultsOption = raceResults;
            ThrowLongResultsOption = throwLongResults;
            HeightResultsOption = heightResults;
            CombinedResultsOption = combinedResults;
        }




        /// <summary>
        /// Raw wrapper behind DocumentKeyType. JsonIgnore keeps it out of member-based
        /// serialization under its own name, and EditorBrowsable hides it from IntelliSense. Its
        /// setter is private, so only the constructor and the DocumentKeyType setter can replace
        /// it.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }

        /// <summary>
        /// Document Key Type
        /// </summary>

        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType
        {
            // Unwraps through the explicit conversion that Client.Option defines, rather than
            // through .Value as WriteProperties does.
            get { return (DocumentKeyType?)DocumentKeyTypeOption; }
            // Any assignment, null included, replaces the wrapper with a new one built from the
            // value instead of changing the old wrapper.
            set { DocumentKeyTypeOption = new Client.Option<DocumentKeyType?>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<AthEventType?> EventTypeOption { get; private set; }

        /// <summary>
        /// the type of the event that provides the base for the data
        /// </summary>

        [JsonPropertyName("eventType")]
        public AthEventType? EventType
        {
            // Same pattern as DocumentKeyType. On reading, the JSON string is mapped through
            // AthEventTypeValueConverter, and on writing it is mapped back.
            get { return (AthEventType?)EventTypeOption; }
            set { EventTypeOption = new Client.Option<AthEventType?>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<ResultStatus?> ResultStatusOption { get; private set; }

        /// <summary>
        /// Result status of the event
        /// </summary>

        [JsonPropertyName("resultStatus")]
        public ResultStatus? ResultStatus
        {
            // Same pattern again. The text comes from ResultStatusValueConverter in both
            // directions.
            get { return (ResultStatus?)ResultStatusOption; }
            set { ResultStatusOption = new Client.Option<ResultStatus?>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<string> DocumentKeyOption { get; private set; }

        /// <summary>
        /// determines the document, based on hierarchical nature of DradeZa info
        /// </summary>

        [JsonPropertyName("documentKey")]
        public string DocumentKey
        {
            // DocumentKey is the only member that Read accepts as null and that WriteProperties
            // writes as JSON null. A null held in a set wrapper here is therefore kept through a
            // round trip rather than rejected.
            get { return (string)DocumentKeyOption; }
            set { DocumentKeyOption = new Client.Option<string>(value); }
        }

        /// <summary>
        /// For reference-typed members like this list, a set wrapper holding null is refused on
        /// both paths. Read throws ArgumentNullException after parsing, and WriteProperties throws
        /// before writing any member.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> RelatedUnitsOption { get; private set; }

        /// <summary>
        /// Related DradeZa entities for this document, e.g. Events that belong to a Meeting.
        /// </summary>

        [JsonPropertyName("relatedUnits")]
        public List<string> RelatedUnits
        {
            get { return (List<string>)RelatedUnitsOption; }
            set { RelatedUnitsOption = new Client.Option<List<string>>(value); }
        }

        /// <summary>
        /// The race, throw/long, height and combined information blocks are independent options.
        /// Nothing in this class requires exactly one of them, so any combination is read, stored
        /// and written.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<RaceInformation> RaceInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RaceInformation
        /// </summary>

        [JsonPropertyName("raceInformation")]
        public RaceInformation RaceInformation
        {
            get { return (RaceInformation)RaceInformationOption; }
            set { RaceInformationOption = new Client.Option<RaceInformation>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<ThrowLongInformation> ThrowLongInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets ThrowLongInformation
        /// </summary>

        [JsonPropertyName("throwLongInformation")]
        public ThrowLongInformation ThrowLongInformation
        {
            get { return (ThrowLongInformation)ThrowLongInformationOption; }
            set { ThrowLongInformationOption = new Client.Option<ThrowLongInformation>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<HeightInformation> HeightInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets HeightInformation
        /// </summary>

        [JsonPropertyName("heightInformation")]
        public HeightInformation HeightInformation
        {
            // Handled exactly like the other three information blocks; nothing in this class
            // treats it as required.
            get { return (HeightInformation)HeightInformationOption; }
            set { HeightInformationOption = new Client.Option<HeightInformation>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<CombinedInformation> CombinedInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets CombinedInformation
        /// </summary>

        [JsonPropertyName("combinedInformation")]
        public CombinedInformation CombinedInformation
        {
            get { return (CombinedInformation)CombinedInformationOption; }
            set { CombinedInformationOption = new Client.Option<CombinedInformation>(value); }
        }

        /// <summary>
        /// The four results lists follow the same rules as the information blocks. Each may be set,
        /// unset or empty, independently of the others.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<RaceResult>> RaceResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RaceResults
        /// </summary>

        [JsonPropertyName("raceResults")]
        public List<RaceResult> RaceResults
        {
            get { return (List<RaceResult>)RaceResultsOption; }
            set { RaceResultsOption = new Client.Option<List<RaceResult>>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<ThrowLongResult>> ThrowLongResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets ThrowLongResults
        /// </summary>

        [JsonPropertyName("throwLongResults")]
        public List<ThrowLongResult> ThrowLongResults
        {
            get { return (List<ThrowLongResult>)ThrowLongResultsOption; }
            set { ThrowLongResultsOption = new Client.Option<List<ThrowLongResult>>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<HeightResult>> HeightResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets HeightResults
        /// </summary>

        [JsonPropertyName("heightResults")]
        public List<HeightResult> HeightResults
        {
            get { return (List<HeightResult>)HeightResultsOption; }
            set { HeightResultsOption = new Client.Option<List<HeightResult>>(value); }
        }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<CombinedResult>> CombinedResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets CombinedResults
        /// </summary>

        [JsonPropertyName("combinedResults")]
        public List<CombinedResult> CombinedResults
        {
            get { return (List<CombinedResult>)CombinedResultsOption; }
            set { CombinedResultsOption = new Client.Option<List<CombinedResult>>(value); }
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line dump with one field per line. A null value appends nothing after
            // the label. Lists and nested objects appear through their own ToString, which for
            // List<T> is only the type name, not the elements.
            StringBuilder sb = new StringBuilder();
            sb.Append("class HeightResultRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  EventType: ").Append(EventType).Append("\n");
            sb.Append("  ResultStatus: ").Append(ResultStatus).Append("\n");
            sb.Append("  RelatedUnits: ").Append(RelatedUnits).Append("\n");
            sb.Append("  RaceInformation: ").Append(RaceInformation).Append("\n");
            sb.Append("  ThrowLongInformation: ").Append(ThrowLongInformation).Append("\n");
            sb.Append("  HeightInformation: ").Append(HeightInformation).Append("\n");
            sb.Append("  CombinedInformation: ").Append(CombinedInformation).Append("\n");
            sb.Append("  RaceResults: ").Append(RaceResults).Append("\n");
            sb.Append("  ThrowLongResults: ").Append(ThrowLongResults).Append("\n");
            sb.Append("  HeightResults: ").Append(HeightResults).Append("\n");
            sb.Append("  CombinedResults: ").Append(CombinedResults).Append("\n");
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
            // Yields no results, so validation through IValidatableObject reports no errors for
            // any combination of fields, set or not.
            yield break;
        }
    }

    /// <summary>
    /// A Converter for <see cref="HeightResultRoot"/>.
    /// </summary>
    public class HeightResultRootJsonConverter : JsonConverter<HeightResultRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="HeightResultRoot"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="JsonException"></exception>
        public override HeightResultRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Records the depth of the opening token. The matching end token comes back at this
            // same depth, and top-level property names sit exactly one level deeper.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Accepts only an object or array start. Any other current token, such as a bare
            // string or null, fails with JsonException before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Kept so the loop knows whether to stop at EndObject or EndArray.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every field starts as a default option. That default is what reaches the constructor
            // for any property the JSON leaves out.
            Client.Option<string> documentKey = default;
            Client.Option<DocumentKeyType?> documentKeyType = default;
            Client.Option<AthEventType?> eventType = default;
            Client.Option<ResultStatus?> resultStatus = default;
            Client.Option<List<string>> relatedUnits = default;
            Client.Option<RaceInformation> raceInformation = default;
            Client.Option<ThrowLongInformation> throwLongInformation = default;
            Client.Option<HeightInformation> heightInformation = default;
            Client.Option<CombinedInformation> combinedInformation = default;
            Client.Option<List<RaceResult>> raceResults = default;
            Client.Option<List<ThrowLongResult>> throwLongResults = default;
            Client.Option<List<HeightResult>> heightResults = default;
            Client.Option<List<CombinedResult>> combinedResults = default;

            // Each pass advances one token. Values consumed by JsonSerializer.Deserialize count as
            // already read, so the next pass lands after them.
            while (utf8JsonReader.Read())
            {
                // Example: reading {"a":{"b":1}} from depth 0, the inner EndObject is at depth 1
                // and is passed over. Only the outer EndObject at depth 0 stops the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start are handled. Names inside nested values,
                // including inside unknown properties, sit deeper and are skipped, so a nested
                // "documentKey" never overwrites the top-level one.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token; every case below expects the reader to be
                    // positioned there.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString returns null for a JSON null, so documentKey becomes a set
                            // option holding null, and no later check rejects it. A non-string
                            // token such as a number makes GetString throw
                            // InvalidOperationException.
                            documentKey = new Client.Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // A JSON null skips the property. The continue resumes the outer while
                            // loop and leaves the option at default. Non-null text goes through
                            // FromStringOrDefault; if that yields null, the option is set with
                            // null and the check after the loop throws.
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue == null)
                                continue;

                            documentKeyType = new Client.Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "eventType":
                            // Same flow as documentKeyType. GetString throws on a non-string
                            // token, so a numeric eventType is not accepted.
                            string eventTypeRawValue = utf8JsonReader.GetString();
                            if (eventTypeRawValue == null)
                                continue;

                            eventType = new Client.Option<AthEventType?>(AthEventTypeValueConverter.FromStringOrDefault(eventTypeRawValue));
                            break;
                        case "resultStatus":
                            // Same flow again, with ResultStatusValueConverter doing the mapping.
                            string resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue == null)
                                continue;

                            resultStatus = new Client.Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedUnits":
                            // A JSON null token leaves the option at default, so for these members
                            // null and absence read the same.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Deserialize consumes the whole array and leaves the reader on its
                            // EndArray. The loop's next Read therefore continues after the value
                            // rather than stepping into its elements.
                            relatedUnits = new Client.Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "raceInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Nested objects are read with the caller's jsonSerializerOptions, so
                            // any converters registered there also apply to these members.
                            raceInformation = new Client.Option<RaceInformation>(JsonSerializer.Deserialize<RaceInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "throwLongInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            throwLongInformation = new Client.Option<ThrowLongInformation>(JsonSerializer.Deserialize<ThrowLongInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "heightInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            heightInformation = new Client.Option<HeightInformation>(JsonSerializer.Deserialize<HeightInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "combinedInformation":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            combinedInformation = new Client.Option<CombinedInformation>(JsonSerializer.Deserialize<CombinedInformation>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "raceResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Each results list is deserialized in one call. An empty JSON array
                            // gives a set option holding an empty list, not an unset one.
                            raceResults = new Client.Option<List<RaceResult>>(JsonSerializer.Deserialize<List<RaceResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "throwLongResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            throwLongResults = new Client.Option<List<ThrowLongResult>>(JsonSerializer.Deserialize<List<ThrowLongResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "heightResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            heightResults = new Client.Option<List<HeightResult>>(JsonSerializer.Deserialize<List<HeightResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "combinedResults":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            combinedResults = new Client.Option<List<CombinedResult>>(JsonSerializer.Deserialize<List<CombinedResult>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown names are ignored and the reader stays on their value. If that
                        // value is an object or array, the loop steps through its tokens, and the
                        // depth test keeps them from being taken as top-level names.
                        default:
                            break;
                    }
                }
            }

            // JSON null was already skipped for the three enum members. They reach this check with
            // a null value only if the string converter returned null, and then fail with
            // ArgumentNullException rather than JsonException.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class HeightResultRoot.");

            if (eventType.IsSet && eventType.Value == null)
                throw new ArgumentNullException(nameof(eventType), "Property is not nullable for class HeightResultRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class HeightResultRoot.");

            // Null tokens never reach Deserialize for these reference-typed members. This and the
            // following checks can only fire if Deserialize itself returns null for a non-null
            // token.
            if (relatedUnits.IsSet && relatedUnits.Value == null)
                throw new ArgumentNullException(nameof(relatedUnits), "Property is not nullable for class HeightResultRoot.");

            if (raceInformation.IsSet && raceInformation.Value == null)
                throw new ArgumentNullException(nameof(raceInformation), "Property is not nullable for class HeightResultRoot.");

            if (throwLongInformation.IsSet && throwLongInformation.Value == null)
                throw new ArgumentNullException(nameof(throwLongInformation), "Property is not nullable for class HeightResultRoot.");

            if (heightInformation.IsSet && heightInformation.Value == null)
                throw new ArgumentNullException(nameof(heightInformation), "Property is not nullable for class HeightResultRoot.");

            if (combinedInformation.IsSet && combinedInformation.Value == null)
                throw new ArgumentNullException(nameof(combinedInformation), "Property is not nullable for class HeightResultRoot.");

            if (raceResults.IsSet && raceResults.Value == null)
                throw new ArgumentNullException(nameof(raceResults), "Property is not nullable for class HeightResultRoot.");

            if (throwLongResults.IsSet && throwLongResults.Value == null)
                throw new ArgumentNullException(nameof(throwLongResults), "Property is not nullable for class HeightResultRoot.");

            if (heightResults.IsSet && heightResults.Value == null)
                throw new ArgumentNullException(nameof(heightResults), "Property is not nullable for class HeightResultRoot.");

            if (combinedResults.IsSet && combinedResults.Value == null)
                throw new ArgumentNullException(nameof(combinedResults), "Property is not nullable for class HeightResultRoot.");

            // All thirteen options, set or default, go to the constructor in its parameter order.
            return new HeightResultRoot(documentKey, documentKeyType, eventType, resultStatus, relatedUnits, raceInformation, throwLongInformation, heightInformation, combinedInformation, raceResults, throwLongResults, heightResults, combinedResults);
        }

        /// <summary>
        /// Serializes a <see cref="HeightResultRoot"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightResultRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, HeightResultRoot heightResultRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write owns the object braces and WriteProperties writes only the members, so
            // WriteProperties can also be called by code that has already opened an object.
            writer.WriteStartObject();

            // If WriteProperties throws, the object start has already gone to the writer and no
            // matching end follows.
            WriteProperties(writer, heightResultRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="HeightResultRoot"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightResultRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void WriteProperties(Utf8JsonWriter writer, HeightResultRoot heightResultRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // All null checks run before any property is written. A set-but-null reference member
            // therefore stops WriteProperties before any member output. documentKey and the three
            // enums are not checked here.
            if (heightResultRoot.RelatedUnitsOption.IsSet && heightResultRoot.RelatedUnits == null)
                throw new ArgumentNullException(nameof(heightResultRoot.RelatedUnits), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.RaceInformationOption.IsSet && heightResultRoot.RaceInformation == null)
                throw new ArgumentNullException(nameof(heightResultRoot.RaceInformation), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.ThrowLongInformationOption.IsSet && heightResultRoot.ThrowLongInformation == null)
                throw new ArgumentNullException(nameof(heightResultRoot.ThrowLongInformation), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.HeightInformationOption.IsSet && heightResultRoot.HeightInformation == null)
                throw new ArgumentNullException(nameof(heightResultRoot.HeightInformation), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.CombinedInformationOption.IsSet && heightResultRoot.CombinedInformation == null)
                throw new ArgumentNullException(nameof(heightResultRoot.CombinedInformation), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.RaceResultsOption.IsSet && heightResultRoot.RaceResults == null)
                throw new ArgumentNullException(nameof(heightResultRoot.RaceResults), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.ThrowLongResultsOption.IsSet && heightResultRoot.ThrowLongResults == null)
                throw new ArgumentNullException(nameof(heightResultRoot.ThrowLongResults), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.HeightResultsOption.IsSet && heightResultRoot.HeightResults == null)
                throw new ArgumentNullException(nameof(heightResultRoot.HeightResults), "Property is required for class HeightResultRoot.");

            if (heightResultRoot.CombinedResultsOption.IsSet && heightResultRoot.CombinedResults == null)
                throw new ArgumentNullException(nameof(heightResultRoot.CombinedResults), "Property is required for class HeightResultRoot.");

            // The else belongs to the inner if. An unset documentKey writes nothing, while a set
            // one holding null writes "documentKey": null.
            if (heightResultRoot.DocumentKeyOption.IsSet)
                if (heightResultRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", heightResultRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (heightResultRoot.DocumentKeyTypeOption.IsSet)
            {
                // DocumentKeyType.Value is Nullable<T>.Value, so an option that is set but holds
                // null throws InvalidOperationException here. Otherwise ToJsonValue supplies the
                // string that is written.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(heightResultRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (heightResultRoot.EventTypeOption.IsSet)
            {
                // Same as documentKeyType: a set option holding null throws here, and otherwise
                // AthEventTypeValueConverter gives the text.
                var eventTypeRawValue = AthEventTypeValueConverter.ToJsonValue(heightResultRoot.EventType.Value);
                writer.WriteString("eventType", eventTypeRawValue);
            }

            if (heightResultRoot.ResultStatusOption.IsSet)
            {
                // Same again, with ResultStatusValueConverter providing the string.
                var resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(heightResultRoot.ResultStatus.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }

            // Members are emitted in a fixed order: documentKey, the three enums, relatedUnits,
            // the four information blocks, then the four results lists. Unset options are omitted,
            // not written as null.
            if (heightResultRoot.RelatedUnitsOption.IsSet)
            {
                writer.WritePropertyName("relatedUnits");
                // Serialized with the caller's options, so naming and converter settings in them
                // apply to the nested values.
                JsonSerializer.Serialize(writer, heightResultRoot.RelatedUnits, jsonSerializerOptions);
            }
            if (heightResultRoot.RaceInformationOption.IsSet)
            {
                writer.WritePropertyName("raceInformation");
                JsonSerializer.Serialize(writer, heightResultRoot.RaceInformation, jsonSerializerOptions);
            }
            if (heightResultRoot.ThrowLongInformationOption.IsSet)
            {
                writer.WritePropertyName("throwLongInformation");
                JsonSerializer.Serialize(writer, heightResultRoot.ThrowLongInformation, jsonSerializerOptions);
            }
            if (heightResultRoot.HeightInformationOption.IsSet)
            {
                writer.WritePropertyName("heightInformation");
                JsonSerializer.Serialize(writer, heightResultRoot.HeightInformation, jsonSerializerOptions);
            }
            if (heightResultRoot.CombinedInformationOption.IsSet)
            {
                writer.WritePropertyName("combinedInformation");
                JsonSerializer.Serialize(writer, heightResultRoot.CombinedInformation, jsonSerializerOptions);
            }
            // Each results list is written whole; an empty list appears as [].
            if (heightResultRoot.RaceResultsOption.IsSet)
            {
                writer.WritePropertyName("raceResults");
                JsonSerializer.Serialize(writer, heightResultRoot.RaceResults, jsonSerializerOptions);
            }
            if (heightResultRoot.ThrowLongResultsOption.IsSet)
            {
                writer.WritePropertyName("throwLongResults");
                JsonSerializer.Serialize(writer, heightResultRoot.ThrowLongResults, jsonSerializerOptions);
            }
            if (heightResultRoot.HeightResultsOption.IsSet)
            {
                writer.WritePropertyName("heightResults");
                JsonSerializer.Serialize(writer, heightResultRoot.HeightResults, jsonSerializerOptions);
            }
            if (heightResultRoot.CombinedResultsOption.IsSet)
            {
                // This is the last member written; Write then closes the object.
                writer.WritePropertyName("combinedResults");
                JsonSerializer.Serialize(writer, heightResultRoot.CombinedResults, jsonSerializerOptions);
            }
        }
    }
}
