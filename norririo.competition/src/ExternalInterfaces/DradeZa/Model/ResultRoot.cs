using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// This class provides the results description
    /// </summary>
    public class ResultRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultRoot" /> class.
        /// </summary>
        /// <param name="documentKey">Provides the event number, call number, phase ID of the result</param>
        /// <param name="documentKeyType">documentKeyType</param>
        /// <param name="eventType">Event type, either result (normal result) or status (initial/final; free entry)</param>
        /// <param name="resultStatus">Defines the status of the result</param>
        /// <param name="relatedUnits">relatedUnits</param>
        /// <param name="raceInformation">raceInformation</param>
        /// <param name="throwLongInformation">throwLongInformation</param>
        /// <param name="heightInformation">heightInformation</param>
        /// <param name="combinedInformation">combinedInformation</param>
        /// <param name="raceResults">raceResults</param>
        /// <param name="throwLongResults">throwLongResults</param>
        /// <param name="heightResults">heightResults</param>
        /// <param name="combinedResults">combinedResults</param>
        [JsonConstructor]
        public ResultRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<AthEventType?> eventType = default, Option<ResultStatus?> resultStatus = default, Option<List<string>> relatedUnits = default, Option<RaceInformation> raceInformation = default, Option<ThrowLongInformation> throwLongInformation = default, Option<HeightInformation> heightInformation = default, Option<CombinedInformation> combinedInformation = default, Option<List<RaceResult>> raceResults = default, Option<List<ThrowLongResult>> throwLongResults = default, Option<List<HeightResult>> heightResults = default, Option<List<CombinedResult>> combinedResults = default)
        {
            // Every value keeps its Option wrapper so that a property absent from the JSON stays
            // distinct from one given as null; the setters below always mark the option as set,
            // even when assigned null.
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
        /// Gets or Sets DocumentKeyType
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
        /// Event type, either result (normal result) or status (initial/final; free entry)
        /// </summary>
        /// <value>Event type, either result (normal result) or status (initial/final; free entry)</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AthEventType?> EventTypeOption { get; private set; }
        /// <summary>
        /// Event type, either result (normal result) or status (initial/final; free entry)
        /// </summary>
        /// <value>Event type, either result (normal result) or status (initial/final; free entry)</value>
        [JsonPropertyName("eventType")]
        public AthEventType? EventType { get { return this.EventTypeOption; } set { this.EventTypeOption = new Option<AthEventType?>(value); } }
        /// <summary>
        /// Defines the status of the result
        /// </summary>
        /// <value>Defines the status of the result</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ResultStatus?> ResultStatusOption { get; private set; }
        /// <summary>
        /// Defines the status of the result
        /// </summary>
        /// <value>Defines the status of the result</value>
        [JsonPropertyName("resultStatus")]
        public ResultStatus? ResultStatus { get { return this.ResultStatusOption; } set { this.ResultStatusOption = new Option<ResultStatus?>(value); } }
        /// <summary>
        /// Provides the event number, call number, phase ID of the result
        /// </summary>
        /// <value>Provides the event number, call number, phase ID of the result</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Provides the event number, call number, phase ID of the result
        /// </summary>
        /// <value>Provides the event number, call number, phase ID of the result</value>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }
        /// <summary>
        /// Gets or Sets RelatedUnits
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> RelatedUnitsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RelatedUnits
        /// </summary>
        [JsonPropertyName("relatedUnits")]
        public List<string> RelatedUnits { get { return this.RelatedUnitsOption; } set { this.RelatedUnitsOption = new Option<List<string>>(value); } }
        /// <summary>
        /// Gets or Sets RaceInformation
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RaceInformation> RaceInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RaceInformation
        /// </summary>
        [JsonPropertyName("raceInformation")]
        public RaceInformation RaceInformation { get { return this.RaceInformationOption; } set { this.RaceInformationOption = new Option<RaceInformation>(value); } }
        /// <summary>
        /// Gets or Sets ThrowLongInformation
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ThrowLongInformation> ThrowLongInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets ThrowLongInformation
        /// </summary>
        [JsonPropertyName("throwLongInformation")]
        public ThrowLongInformation ThrowLongInformation { get { return this.ThrowLongInformationOption; } set { this.ThrowLongInformationOption = new Option<ThrowLongInformation>(value); } }
        /// <summary>
        /// Gets or Sets HeightInformation
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<HeightInformation> HeightInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets HeightInformation
        /// </summary>
        [JsonPropertyName("heightInformation")]
        public HeightInformation HeightInformation { get { return this.HeightInformationOption; } set { this.HeightInformationOption = new Option<HeightInformation>(value); } }
        /// <summary>
        /// Gets or Sets CombinedInformation
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CombinedInformation> CombinedInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets CombinedInformation
        /// </summary>
        [JsonPropertyName("combinedInformation")]
        public CombinedInformation CombinedInformation { get { return this.CombinedInformationOption; } set { this.CombinedInformationOption = new Option<CombinedInformation>(value); } }
        /// <summary>
        /// Gets or Sets RaceResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RaceResult>> RaceResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RaceResults
        /// </summary>
        [JsonPropertyName("raceResults")]
        public List<RaceResult> RaceResults { get { return this.RaceResultsOption; } set { this.RaceResultsOption = new Option<List<RaceResult>>(value); } }
        /// <summary>
        /// Gets or Sets ThrowLongResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<ThrowLongResult>> ThrowLongResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets ThrowLongResults
        /// </summary>
        [JsonPropertyName("throwLongResults")]
        public List<ThrowLongResult> ThrowLongResults { get { return this.ThrowLongResultsOption; } set { this.ThrowLongResultsOption = new Option<List<ThrowLongResult>>(value); } }
        /// <summary>
        /// Gets or Sets HeightResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<HeightResult>> HeightResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets HeightResults
        /// </summary>
        [JsonPropertyName("heightResults")]
        public List<HeightResult> HeightResults { get { return this.HeightResultsOption; } set { this.HeightResultsOption = new Option<List<HeightResult>>(value); } }
        /// <summary>
        /// Gets or Sets CombinedResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<CombinedResult>> CombinedResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets CombinedResults
        /// </summary>
        [JsonPropertyName("combinedResults")]
        public List<CombinedResult> CombinedResults { get { return this.CombinedResultsOption; } set { this.CombinedResultsOption = new Option<List<CombinedResult>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ResultRoot {\n");
            // Values come through the plain properties, so an unset option and an explicit null
            // print the same, as an empty value.
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  EventType: ").Append(EventType).Append("\n");
            sb.Append("  ResultStatus: ").Append(ResultStatus).Append("\n");
            // Lists are appended by their ToString, which prints the type name and not the items.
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
            // No rules are checked, so validation always passes whatever the properties hold.
            yield break;
        }
    }
}
