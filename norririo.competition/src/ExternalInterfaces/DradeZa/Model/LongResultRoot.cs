using System;
using System.Linq;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Collections.Generic;
using System.ComponentModel;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public partial class LongResultRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LongResultRoot" />class.
        /// </summary>
        [JsonConstructor]
        public LongResultRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<AthEventType?> eventType = default, Option<ResultStatus?> resultStatus = default, Option<List<string>> relatedUnits = default, Option<RaceInformation> raceInformation = default, Option<ThrowLongInformation> throwLongInformation = default, Option<HeightInformation> heightInformation = default, Option<CombinedInformation> combinedInformation = default, Option<List<RaceResult>> raceResults = default, Option<List<ThrowLongResult>> throwLongResults = default, Option<List<HeightResult>> heightResults = default, Option<List<CombinedResult>> combinedResults = default)
        {
            // Every field is held as an Option, so an argument left at default counts as absent,
            // not as null. The writer relies on this to leave absent fields out of the output
            // instead of writing them as null.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            EventTypeOption = eventType;
            // The three enum fields are nullable inside their Option, but the converter throws if
            // one of them is set to null. A set field must therefore carry a real value.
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
        /// Used to track the state of EventType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<AthEventType?> EventTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [JsonPropertyName("eventType")]
        public AthEventType? EventType { get { return this.EventTypeOption; } set { this.EventTypeOption = new Option<AthEventType?>(value); } }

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
        /// Used to track the state of RelatedUnits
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
        /// Used to track the state of RaceInformation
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
        /// Used to track the state of ThrowLongInformation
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
        /// Used to track the state of HeightInformation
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
        /// Used to track the state of CombinedInformation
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
        /// Used to track the state of RaceResults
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
        /// Used to track the state of ThrowLongResults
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
        /// Used to track the state of HeightResults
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
        /// Used to track the state of CombinedResults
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
          // Nullable enums are boxed through (object) so that an unset value appends nothing.
          // Lists and nested objects print through their own ToString, so a list appears by its
          // type name, not by its items.
          StringBuilder sb = new StringBuilder();
          sb.Append("class LongResultRoot {\n");
          // Reading each property goes through the Option. An absent field and a field set to null
          // both print as empty here, so this text cannot tell the two apart.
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
            // No rules are checked here. Any nullability rules are enforced only by the JSON
            // converter, on read and on write.
            yield break;
        }
    }
}
