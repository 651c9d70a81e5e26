#nullable enable

using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
/// <summary>
/// Each JSON field is kept as an Option, so an instance can tell a field that was never set from
/// one set to null. Only set fields are written, and null JSON values for non-string fields are
/// read as not set.
/// </summary>
public class RaceResultRoot : IValidatableObject
{

    /// <summary>
    /// Initializes a new instance of the <see cref="RaceResultRoot" /> class.
    /// </summary>
    /// <param name="eventType">The type of the event (no event information is available for test result units).</param>
    /// <param name="resultStatus">The status of the results (Final = results are final). For unofficial events supported by SST there could be assumable results submitted as Preliminary or Final.  Note: This property is deprecated and may not be used anymore. The current state of the result is stored in &#x60;Official&#x60;..</param>
    /// <param name="relatedUnits">List of unit keys of disciplines of a multi event. The key each discipline has is equal to the unit key of the result unit. The order of the list is equal to the order of the disciplines.</param>
    /// <param name="raceInformation">raceInformation.</param>
    /// <param name="throwLongInformation">throwLongInformation.</param>
    /// <param name="heightInformation">heightInformation.</param>
    /// <param name="combinedInformation">combinedInformation.</param>
    /// <param name="raceResults">raceResults.</param>
    /// <param name="throwLongResults">throwLongResults.</param>
    /// <param name="heightResults">heightResults.</param>
    /// <param name="combinedResults">combinedResults.</param>
    [JsonConstructor]
    public RaceResultRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<AthEventType?> eventType = default, Option<ResultStatus?> resultStatus = default, Option<List<string>> relatedUnits = default, Option<RaceInformation> raceInformation = default, Option<ThrowLongInformation> throwLongInformation = default, Option<HeightInformation> heightInformation = default, Option<CombinedInformation> combinedInformation = default, Option<List<RaceResult>> raceResults = default, Option<List<ThrowLongResult>> throwLongResults = default, Option<List<HeightResult>> heightResults = default, Option<List<CombinedResult>> combinedResults = default)
    {
        // A default Option means "not set". Any argument left out here is omitted when the object
        // is serialized, not written as null.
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
    [JsonPropertyName("documentKeyType")]
    public DocumentKeyType? DocumentKeyType { get => (DocumentKeyType?)DocumentKeyTypeOption; set => DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); }

    /// <summary>
    /// Used to track if the property [documentKeyType] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }

    /// <summary>
    /// Gets or Sets EventType
    /// </summary>
    [JsonPropertyName("eventType")]
    public AthEventType? EventType { get => (AthEventType?)EventTypeOption; set => EventTypeOption = new Option<AthEventType?>(value); }

    /// <summary>
    /// Used to track if the property [eventType] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<AthEventType?> EventTypeOption { get; private set; }

    /// <summary>
    /// Gets or Sets ResultStatus
    /// </summary>
    [JsonPropertyName("resultStatus")]
    public ResultStatus? ResultStatus { get => (ResultStatus?)ResultStatusOption; set => ResultStatusOption = new Option<ResultStatus?>(value); }

    /// <summary>
    /// Used to track if the property [resultStatus] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<ResultStatus?> ResultStatusOption { get; private set; }

    /// <summary>
    /// Gets or Sets DocumentKey
    /// </summary>
    [JsonPropertyName("documentKey")]
    public string? DocumentKey { get => (string?)DocumentKeyOption; set => DocumentKeyOption = new Option<string?>(value); }

    /// <summary>
    /// Used to track if the property [documentKey] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<string?> DocumentKeyOption { get; private set; }

    /// <summary>
    /// Gets or Sets RelatedUnits
    /// </summary>
    [JsonPropertyName("relatedUnits")]
    public List<string> RelatedUnits { get => (List<string>)RelatedUnitsOption; set => RelatedUnitsOption = new Option<List<string>>(value); }

    /// <summary>
    /// Used to track if the property [relatedUnits] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<string>?> RelatedUnitsOption { get; private set; }

    /// <summary>
    /// Gets or Sets RaceInformation
    /// </summary>
    [JsonPropertyName("raceInformation")]
    public RaceInformation RaceInformation { get => (RaceInformation)RaceInformationOption; set => RaceInformationOption = new Option<RaceInformation>(value); }

    /// <summary>
    /// Used to track if the property [raceInformation] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<RaceInformation?> RaceInformationOption { get; private set; }

    /// <summary>
    /// Gets or Sets ThrowLongInformation
    /// </summary>
    [JsonPropertyName("throwLongInformation")]
    public ThrowLongInformation ThrowLongInformation { get => (ThrowLongInformation)ThrowLongInformationOption; set => ThrowLongInformationOption = new Option<ThrowLongInformation>(value); }

    /// <summary>
    /// Used to track if the property [throwLongInformation] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<ThrowLongInformation?> ThrowLongInformationOption { get; private set; }

    /// <summary>
    /// Gets or Sets HeightInformation
    /// </summary>
    [JsonPropertyName("heightInformation")]
    public HeightInformation HeightInformation { get => (HeightInformation)HeightInformationOption; set => HeightInformationOption = new Option<HeightInformation>(value); }

    /// <summary>
    /// Used to track if the property [heightInformation] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<HeightInformation?> HeightInformationOption { get; private set; }

    /// <summary>
    /// Gets or Sets CombinedInformation
    /// </summary>
    [JsonPropertyName("combinedInformation")]
    public CombinedInformation CombinedInformation { get => (CombinedInformation)CombinedInformationOption; set => CombinedInformationOption = new Option<CombinedInformation>(value); }

    /// <summary>
    /// Used to track if the property [combinedInformation] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<CombinedInformation?> CombinedInformationOption { get; private set; }

    /// <summary>
    /// Gets or Sets RaceResults
    /// </summary>
    [JsonPropertyName("raceResults")]
    public List<RaceResult> RaceResults { get => (List<RaceResult>)RaceResultsOption; set => RaceResultsOption = new Option<List<RaceResult>>(value); }

    /// <summary>
    /// Used to track if the property [raceResults] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<RaceResult>?> RaceResultsOption { get; private set; }

    /// <summary>
    /// Gets or Sets ThrowLongResults
    /// </summary>
    [JsonPropertyName("throwLongResults")]
    public List<ThrowLongResult> ThrowLongResults { get => (List<ThrowLongResult>)ThrowLongResultsOption; set => ThrowLongResultsOption = new Option<List<ThrowLongResult>>(value); }

    /// <summary>
    /// Used to track if the property [throwLongResults] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<ThrowLongResult>?> ThrowLongResultsOption { get; private set; }

    /// <summary>
    /// Gets or Sets HeightResults
    /// </summary>
    [JsonPropertyName("heightResults")]
    public List<HeightResult> HeightResults { get => (List<HeightResult>)HeightResultsOption; set => HeightResultsOption = new Option<List<HeightResult>>(value); }

    /// <summary>
    /// Used to track if the property [heightResults] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<HeightResult>?> HeightResultsOption { get; private set; }

    /// <summary>
    /// Gets or Sets CombinedResults
    /// </summary>
    [JsonPropertyName("combinedResults")]
    public List<CombinedResult> CombinedResults { get => (List<CombinedResult>)CombinedResultsOption; set => CombinedResultsOption = new Option<List<CombinedResult>>(value); }

    /// <summary>
    /// Used to track if the property [combinedResults] was set and/or serialized.
    /// </summary>
    [JsonIgnore]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Option<List<CombinedResult>?> CombinedResultsOption { get; private set; }

  /// <summary>
  /// Returns the string presentation of the object
  /// </summary>
  /// <returns>String presentation of the object</returns>
  public override string ToString()
  {
    // StringBuilder.Append(object) appends nothing for null, so an unset field shows as an empty
    // value after its label.
    var sb = new StringBuilder();
    sb.Append("class RaceResultRoot {\n");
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
      // This yields no results, so IValidatableObject validation of this type never reports an
      // error, whatever the field values are.
      yield break;
    }
}
}
