using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Defines RaceInformation
    /// </summary>
    public class RaceInformation : IValidatableObject, BasicDradeZaInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaceInformation" /> class.
        /// </summary>
        /// <param name="startTime">startTime.</param>
        /// <param name="endTime">endTime.</param>
        /// <param name="after">after.</param>
        /// <param name="of">of.</param>
        /// <param name="scheduleStatus">scheduleStatus.</param>
        /// <param name="isFinal">isFinal.</param>
        /// <param name="isPreFinal">isPreFinal.</param>
        /// <param name="isPartOfCombinedEvent">isPartOfCombinedEvent.</param>
        /// <param name="areResultsByPosition">areResultsByPosition.</param>
        /// <param name="previousPhases">previousPhases.</param>
        /// <param name="nextPhases">nextPhases.</param>
        /// <param name="odfQualificationCode">odfQualificationCode.</param>
        /// <param name="lastCompetitor">lastCompetitor.</param>
        /// <param name="lastSplit">lastSplit.</param>
        /// <param name="currentSplit">currentSplit.</param>
        /// <param name="windSpeed">windSpeed.</param>
        /// <param name="noQualifiersByRank">noQualifiersByRank.</param>
        /// <param name="noQualifiersByTime">noQualifiersByTime.</param>
        /// <param name="startInLanes">startInLanes.</param>
        /// <param name="noLanes">noLanes.</param>
        /// <param name="firstLane">firstLane.</param>
        /// <param name="lastLane">lastLane.</param>
        /// <param name="withReactionTimes">withReactionTimes.</param>
        /// <param name="noLaps">noLaps.</param>
        /// <param name="distance">distance.</param>
        /// <param name="isRoadRace">isRoadRace.</param>
        /// <param name="noIntermediates">noIntermediates.</param>
        /// <param name="intermediates">intermediates.</param>
        [JsonConstructor]
        public RaceInformation(Option<DateTime?> startTime = default, Option<DateTime?> endTime = default, Option<int?> after = default, Option<int?> of = default, Option<TournamentNodeStatus?> scheduleStatus = default, Option<bool?> isFinal = default, Option<bool?> isPreFinal = default, Option<bool?> isPartOfCombinedEvent = default, Option<bool?> areResultsByPosition = default, Option<List<AdvancePhaseInformation>> previousPhases = default, Option<List<AdvancePhaseInformation>> nextPhases = default, Option<string> odfQualificationCode = default, Option<string> lastCompetitor = default, Option<string> lastSplit = default, Option<string> currentSplit = default, Option<string> windSpeed = default, Option<int?> noQualifiersByRank = default, Option<int?> noQualifiersByTime = default, Option<string> startInLanes = default, Option<int?> noLanes = default, Option<int?> firstLane = default, Option<int?> lastLane = default, Option<bool?> withReactionTimes = default, Option<int?> noLaps = default, Option<int?> distance = default, Option<bool?> isRoadRace = default, Option<int?> noIntermediates = default, Option<List<RaceIntermediateInformation>> intermediates = default)
        {
            // System.Text.Json uses this constructor because of JsonConstructor and binds each
            // JSON property to the parameter of the same name. Any parameter whose property is
            // missing from the payload gets its default Option, and that default is kept as the
            // "not supplied" state. Every assignment here writes the Option-typed backing property
            // directly, not the plain property, so this default is not replaced by a wrapped
            // value.
            StartTimeOption = startTime;
            EndTimeOption = endTime;
            AfterOption = after;
            OfOption = of;
            ScheduleStatusOption = scheduleStatus;
            IsFinalOption = isFinal;
            IsPreFinalOption = isPreFinal;
            IsPartOfCombinedEventOption = isPartOfCombinedEvent;
            AreResultsByPositionOption = areResultsByPosition;
            // The lists are stored as passed, with no copy. The caller and this instance therefore
            // share the same list objects.
            PreviousPhasesOption = previousPhases;
            NextPhasesOption = nextPhases;
            OdfQualificationCodeOption = odfQualificationCode;
            LastCompetitorOption = lastCompetitor;
            LastSplitOption = lastSplit;
            CurrentSplitOption = currentSplit;
            WindSpeedOption = windSpeed;
            NoQualifiersByRankOption = noQualifiersByRank;
            NoQualifiersByTimeOption = noQualifiersByTime;
            StartInLanesOption = startInLanes;
            NoLanesOption = noLanes;
            FirstLaneOption = firstLane;
            LastLaneOption = lastLane;
            WithReactionTimesOption = withReactionTimes;
            NoLapsOption = noLaps;
            DistanceOption = distance;
            IsRoadRaceOption = isRoadRace;
            NoIntermediatesOption = noIntermediates;
            // Each assignment only sets its own backing property, so the order of these lines does
            // not matter. A new field must be added both as a parameter and as an assignment here,
            // or it will always stay at its default Option.
            IntermediatesOption = intermediates;
        }

        /// <summary>
        /// Used to track the state of ScheduleStatus
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeStatus?> ScheduleStatusOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [JsonPropertyName("scheduleStatus")]
        public TournamentNodeStatus? ScheduleStatus { get { return this.ScheduleStatusOption; } set { this.ScheduleStatusOption = new(value); } }

        /// <summary>
        /// Used to track the state of StartTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTime?> StartTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartTime
        /// </summary>
        [JsonPropertyName("startTime")]
        public DateTime? StartTime { get { return this.StartTimeOption; } set { this.StartTimeOption = new(value); } }

        /// <summary>
        /// Used to track the state of EndTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTime?> EndTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets EndTime
        /// </summary>
        [JsonPropertyName("endTime")]
        public DateTime? EndTime { get { return this.EndTimeOption; } set { this.EndTimeOption = new(value); } }

        /// <summary>
        /// Used to track the state of After
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> AfterOption { get; private set; }

        /// <summary>
        /// Gets or Sets After
        /// </summary>
        [JsonPropertyName("after")]
        public int? After { get { return this.AfterOption; } set { this.AfterOption = new(value); } }

        /// <summary>
        /// Used to track the state of Of
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> OfOption { get; private set; }

        /// <summary>
        /// Gets or Sets Of
        /// </summary>
        [JsonPropertyName("of")]
        public int? Of { get { return this.OfOption; } set { this.OfOption = new(value); } }

        /// <summary>
        /// Used to track the state of IsFinal
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsFinalOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsFinal
        /// </summary>
        [JsonPropertyName("isFinal")]
        public bool? IsFinal { get { return this.IsFinalOption; } set { this.IsFinalOption = new(value); } }

        /// <summary>
        /// Used to track the state of IsPreFinal
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPreFinalOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsPreFinal
        /// </summary>
        [JsonPropertyName("isPreFinal")]
        public bool? IsPreFinal { get { return this.IsPreFinalOption; } set { this.IsPreFinalOption = new(value); } }

        /// <summary>
        /// Used to track the state of IsPartOfCombinedEvent
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPartOfCombinedEventOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsPartOfCombinedEvent
        /// </summary>
        [JsonPropertyName("isPartOfCombinedEvent")]
        public bool? IsPartOfCombinedEvent { get { return this.IsPartOfCombinedEventOption; } set { this.IsPartOfCombinedEventOption = new(value); } }

        /// <summary>
        /// Used to track the state of AreResultsByPosition
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> AreResultsByPositionOption { get; private set; }

        /// <summary>
        /// Gets or Sets AreResultsByPosition
        /// </summary>
        [JsonPropertyName("areResultsByPosition")]
        public bool? AreResultsByPosition { get { return this.AreResultsByPositionOption; } set { this.AreResultsByPositionOption = new(value); } }

        /// <summary>
        /// Used to track the state of PreviousPhases
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<AdvancePhaseInformation>> PreviousPhasesOption { get; private set; }

        /// <summary>
        /// Gets or Sets PreviousPhases
        /// </summary>
        [JsonPropertyName("previousPhases")]
        public List<AdvancePhaseInformation> PreviousPhases { get { return this.PreviousPhasesOption; } set { this.PreviousPhasesOption = new(value); } }

        /// <summary>
        /// Used to track the state of NextPhases
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<AdvancePhaseInformation>> NextPhasesOption { get; private set; }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [JsonPropertyName("nextPhases")]
        public List<AdvancePhaseInformation> NextPhases { get { return this.NextPhasesOption; } set { this.NextPhasesOption = new(value); } }

        /// <summary>
        /// Used to track the state of OdfQualificationCode
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> OdfQualificationCodeOption { get; private set; }

        /// <summary>
        /// Gets or Sets OdfQualificationCode
        /// </summary>
        [JsonPropertyName("odfQualificationCode")]
        public string OdfQualificationCode { get { return this.OdfQualificationCodeOption; } set { this.OdfQualificationCodeOption = new(value); } }

        /// <summary>
        /// Used to track the state of LastCompetitor
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LastCompetitorOption { get; private set; }

        /// <summary>
        /// Gets or Sets LastCompetitor
        /// </summary>
        [JsonPropertyName("lastCompetitor")]
        public string LastCompetitor { get { return this.LastCompetitorOption; } set { this.LastCompetitorOption = new(value); } }

        /// <summary>
        /// Used to track the state of LastSplit
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LastSplitOption { get; private set; }

        /// <summary>
        /// Gets or Sets LastSplit
        /// </summary>
        [JsonPropertyName("lastSplit")]
        public string LastSplit { get { return this.LastSplitOption; } set { this.LastSplitOption = new(value); } }

        /// <summary>
        /// Used to track the state of CurrentSplit
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CurrentSplitOption { get; private set; }

        /// <summary>
        /// Gets or Sets CurrentSplit
        /// </summary>
        [JsonPropertyName("currentSplit")]
        public string CurrentSplit { get { return this.CurrentSplitOption; } set { this.CurrentSplitOption = new(value); } }

        /// <summary>
        /// Used to track the state of WindSpeed
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WindSpeedOption { get; private set; }

        /// <summary>
        /// Gets or Sets WindSpeed
        /// </summary>
        [JsonPropertyName("windSpeed")]
        public string WindSpeed { get { return this.WindSpeedOption; } set { this.WindSpeedOption = new(value); } }

        /// <summary>
        /// Used to track the state of NoQualifiersByRank
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoQualifiersByRankOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoQualifiersByRank
        /// </summary>
        [JsonPropertyName("noQualifiersByRank")]
        public int? NoQualifiersByRank { get { return this.NoQualifiersByRankOption; } set { this.NoQualifiersByRankOption = new(value); } }

        /// <summary>
        /// Used to track the state of NoQualifiersByTime
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoQualifiersByTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoQualifiersByTime
        /// </summary>
        [JsonPropertyName("noQualifiersByTime")]
        public int? NoQualifiersByTime { get { return this.NoQualifiersByTimeOption; } set { this.NoQualifiersByTimeOption = new(value); } }

        /// <summary>
        /// Used to track the state of StartInLanes
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartInLanesOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartInLanes
        /// </summary>
        [JsonPropertyName("startInLanes")]
        public string StartInLanes { get { return this.StartInLanesOption; } set { this.StartInLanesOption = new(value); } }

        /// <summary>
        /// Used to track the state of NoLanes
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoLanesOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoLanes
        /// </summary>
        [JsonPropertyName("noLanes")]
        public int? NoLanes { get { return this.NoLanesOption; } set { this.NoLanesOption = new(value); } }

        /// <summary>
        /// Used to track the state of FirstLane
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> FirstLaneOption { get; private set; }

        /// <summary>
        /// Gets or Sets FirstLane
        /// </summary>
        [JsonPropertyName("firstLane")]
        public int? FirstLane { get { return this.FirstLaneOption; } set { this.FirstLaneOption = new(value); } }

        /// <summary>
        /// Used to track the state of LastLane
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> LastLaneOption { get; private set; }

        /// <summary>
        /// Gets or Sets LastLane
        /// </summary>
        [JsonPropertyName("lastLane")]
        public int? LastLane { get { return this.LastLaneOption; } set { this.LastLaneOption = new(value); } }

        /// <summary>
        /// Used to track the state of WithReactionTimes
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> WithReactionTimesOption { get; private set; }

        /// <summary>
        /// Gets or Sets WithReactionTimes
        /// </summary>
        [JsonPropertyName("withReactionTimes")]
        public bool? WithReactionTimes { get { return this.WithReactionTimesOption; } set { this.WithReactionTimesOption = new(value); } }

        /// <summary>
        /// Used to track the state of NoLaps
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoLapsOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoLaps
        /// </summary>
        [JsonPropertyName("noLaps")]
        public int? NoLaps { get { return this.NoLapsOption; } set { this.NoLapsOption = new(value); } }

        /// <summary>
        /// Used to track the state of Distance
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> DistanceOption { get; private set; }

        /// <summary>
        /// Gets or Sets Distance
        /// </summary>
        [JsonPropertyName("distance")]
        public int? Distance { get { return this.DistanceOption; } set { this.DistanceOption = new(value); } }

        /// <summary>
        /// Used to track the state of IsRoadRace
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsRoadRaceOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsRoadRace
        /// </summary>
        [JsonPropertyName("isRoadRace")]
        public bool? IsRoadRace { get { return this.IsRoadRaceOption; } set { this.IsRoadRaceOption = new(value); } }

        /// <summary>
        /// Used to track the state of NoIntermediates
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoIntermediatesOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoIntermediates
        /// </summary>
        [JsonPropertyName("noIntermediates")]
        public int? NoIntermediates { get { return this.NoIntermediatesOption; } set { this.NoIntermediatesOption = new(value); } }

        /// <summary>
        /// Used to track the state of Intermediates
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RaceIntermediateInformation>> IntermediatesOption { get; private set; }

        /// <summary>
        /// Gets or Sets Intermediates
        /// </summary>
        [JsonPropertyName("intermediates")]
        public List<RaceIntermediateInformation> Intermediates { get { return this.IntermediatesOption; } set { this.IntermediatesOption = new(value); } }
      
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This dump is for reading only and is not a serialization format. Lines end with a
            // literal "\n" on every platform rather than Environment.NewLine.
            var sb = new StringBuilder();
            sb.Append("class RaceInformation {\n");
            // DateTime values are formatted with the current culture, so the same instance can
            // print differently on machines with different regional settings.
            sb.Append("  StartTime: ").Append(StartTime).Append("\n");
            sb.Append("  EndTime: ").Append(EndTime).Append("\n");
            // StringBuilder.Append writes nothing for a null nullable, so an unset value and an
            // explicit null both show as an empty value after the colon.
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  IsFinal: ").Append(IsFinal).Append("\n");
            sb.Append("  IsPreFinal: ").Append(IsPreFinal).Append("\n");
            sb.Append("  IsPartOfCombinedEvent: ").Append(IsPartOfCombinedEvent).Append("\n");
            sb.Append("  AreResultsByPosition: ").Append(AreResultsByPosition).Append("\n");
            // Append on a List<T> calls List<T>.ToString, which gives the type name and not the
            // elements. A list of 0 items and a list of 5 items print the same line, and a null
            // list prints as empty.
            sb.Append("  PreviousPhases: ").Append(PreviousPhases).Append("\n");
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            // Strings are appended as they are, with no quoting or escaping. An empty string and
            // null look the same here, and a value containing "\n" will break the
            // one-field-per-line layout.
            sb.Append("  OdfQualificationCode: ").Append(OdfQualificationCode).Append("\n");
            sb.Append("  LastCompetitor: ").Append(LastCompetitor).Append("\n");
            sb.Append("  LastSplit: ").Append(LastSplit).Append("\n");
            sb.Append("  CurrentSplit: ").Append(CurrentSplit).Append("\n");
            sb.Append("  WindSpeed: ").Append(WindSpeed).Append("\n");
            sb.Append("  NoQualifiersByRank: ").Append(NoQualifiersByRank).Append("\n");
            sb.Append("  NoQualifiersByTime: ").Append(NoQualifiersByTime).Append("\n");
            sb.Append("  StartInLanes: ").Append(StartInLanes).Append("\n");
            sb.Append("  NoLanes: ").Append(NoLanes).Append("\n");
            sb.Append("  FirstLane: ").Append(FirstLane).Append("\n");
            sb.Append("  LastLane: ").Append(LastLane).Append("\n");
            sb.Append("  WithReactionTimes: ").Append(WithReactionTimes).Append("\n");
            sb.Append("  NoLaps: ").Append(NoLaps).Append("\n");
            sb.Append("  Distance: ").Append(Distance).Append("\n");
            sb.Append("  IsRoadRace: ").Append(IsRoadRace).Append("\n");
            sb.Append("  NoIntermediates: ").Append(NoIntermediates).Append("\n");
            // Intermediates prints like the phase lists, showing only the type name, so
            // NoIntermediates on the line above is the only count that appears in this dump.
            sb.Append("  Intermediates: ").Append(Intermediates).Append("\n");
            // The closing brace is followed by a newline, so joining several dumps puts each one
            // on its own lines.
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
            // This iterator yields no results, so validation through IValidatableObject always
            // succeeds for this type. No relation between fields is checked, for example FirstLane
            // against LastLane, or NoIntermediates against the size of Intermediates. Because this
            // is an iterator method, its body runs only when the returned sequence is enumerated.
            yield break;
        }
    }
}
