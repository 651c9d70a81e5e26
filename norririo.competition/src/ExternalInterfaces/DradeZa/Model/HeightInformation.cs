/*
 * Carries one competition phase's data across an external JSON interface: times, two counters, a
 * status, four flags, linked phases, three competitor lists, a string table and qualification
 * details. Each value lives in a hidden Option property. A plain nullable property with a JSON
 * name exposes it: its getter reads the value back out of the wrapper by explicit cast, and its
 * setter builds a new wrapper. The constructor fills the wrappers directly. ToString prints all
 * nineteen values, and validation through IValidatableObject adds no results.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// BasicDradeZaInformation comes after an interface in the base list, so by C# rules it must
    /// also be an interface, not a base class; the only base type is object.
    /// </summary>
    public class HeightInformation : IValidatableObject, BasicDradeZaInformation
    {
        /// <summary>
        /// System.Text.Json uses this constructor when deserializing, matching each parameter to
        /// the property of the same name without regard to case. Every parameter defaults to
        /// default(Option&lt;T&gt;), so code can pass any subset by name, e.g. new
        /// HeightInformation(isFinal: new Option&lt;bool?&gt;(true)) sets only the final flag.
        /// </summary>
        [JsonConstructor]
        public HeightInformation(Option<DateTime?> startTime = default, Option<DateTime?> endTime = default, Option<int?> after = default, Option<int?> of = default, Option<TournamentNodeStatus?> scheduleStatus = default, Option<bool?> isFinal = default, Option<bool?> isPreFinal = default, Option<bool?> isPartOfCombinedEvent = default, Option<bool?> areResultsByPosition = default, Option<List<AdvancePhaseInformation>> previousPhases = default, Option<List<AdvancePhaseInformation>> nextPhases = default, Option<string> odfQualificationCode = default, Option<List<HeightAttemptIndex>> lastCompetitor = default, Option<List<HeightAttemptIndex>> currentCompetitor = default, Option<List<HeightAttemptIndex>> nextCompetitor = default, Option<int?> noRounds = default, Option<List<string>> heightTable = default, Option<string> qualificationPerformance = default, Option<int?> noQualifiers = default)
        {
            // Arguments go straight into the Option properties rather than through the plain
            // setters. An omitted argument therefore keeps the default wrapper it was given,
            // instead of a new wrapper built around null.
            StartTimeOption = startTime;
            EndTimeOption = endTime;
            AfterOption = after;
            OfOption = of;
            ScheduleStatusOption = scheduleStatus;
            IsFinalOption = isFinal;
            IsPreFinalOption = isPreFinal;
            IsPartOfCombinedEventOption = isPartOfCombinedEvent;
            AreResultsByPositionOption = areResultsByPosition;
            PreviousPhasesOption = previousPhases;
            NextPhasesOption = nextPhases;
            OdfQualificationCodeOption = odfQualificationCode;
            LastCompetitorOption = lastCompetitor;
            CurrentCompetitorOption = currentCompetitor;
            NextCompetitorOption = nextCompetitor;
            NoRoundsOption = noRounds;
            HeightTableOption = heightTable;
            QualificationPerformanceOption = qualificationPerformance;
            NoQualifiersOption = noQualifiers;
        }
        /// <summary>
        /// The Option property is hidden from JSON and from editor listings. Its private setter
        /// means outside code changes it only through this constructor or the matching plain
        /// property below.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<TournamentNodeStatus?> ScheduleStatusOption { get; private set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [JsonPropertyName("scheduleStatus")]
        public TournamentNodeStatus? ScheduleStatus 
        { 
            // The getter converts the stored wrapper with Option's explicit cast, so what an unset
            // wrapper reads as is decided by that conversion, not by this class.
            get
            {
                return (TournamentNodeStatus?) ScheduleStatusOption;
            }
            // Any assignment, null included, replaces the wrapper with a new one around the value,
            // discarding whatever the constructor stored.
            set
            {
                ScheduleStatusOption = new Option<TournamentNodeStatus?>(value);
            }
        }
        /// <summary>
        /// StartTime and EndTime are stored independently; nothing here checks that the end falls
        /// after the start or that both are present together.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTime?> StartTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartTime
        /// </summary>
        [JsonPropertyName("startTime")]
        public DateTime? StartTime 
        { 
            get
            {
                return (DateTime?) StartTimeOption;
            }
            set
            {
                StartTimeOption = new Option<DateTime?>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DateTime?> EndTimeOption { get; private set; }

        /// <summary>
        /// Gets or Sets EndTime
        /// </summary>
        [JsonPropertyName("endTime")]
        public DateTime? EndTime 
        { 
            get
            {
                return (DateTime?) EndTimeOption;
            }
            set
            {
                EndTimeOption = new Option<DateTime?>(value);
            }
        }
        /// <summary>
        /// After is a nullable integer with no range check, so zero, negative or null values are
        /// kept exactly as given.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> AfterOption { get; private set; }

        /// <summary>
        /// Gets or Sets After
        /// </summary>
        [JsonPropertyName("after")]
        public int? After 
        { 
            get
            {
                return (int?) AfterOption;
            }
            set
            {
                AfterOption = new Option<int?>(value);
            }
        }
        /// <summary>
        /// Of is kept apart from After. No rule here ties the two together, so After may exceed Of
        /// without any error.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> OfOption { get; private set; }

        /// <summary>
        /// Gets or Sets Of
        /// </summary>
        [JsonPropertyName("of")]
        public int? Of 
        { 
            get
            {
                return (int?) OfOption;
            }
            set
            {
                OfOption = new Option<int?>(value);
            }
        }
        /// <summary>
        /// IsFinal and the three flags that follow are nullable, so each holds true, false or null,
        /// and no rule here stops two of them being true at once.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsFinalOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsFinal
        /// </summary>
        [JsonPropertyName("isFinal")]
        public bool? IsFinal 
        { 
            get
            {
                return (bool?) IsFinalOption;
            }
            set
            {
                IsFinalOption = new Option<bool?>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPreFinalOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsPreFinal
        /// </summary>
        [JsonPropertyName("isPreFinal")]
        public bool? IsPreFinal 
        { 
            get
            {
                return (bool?) IsPreFinalOption;
            }
            set
            {
                IsPreFinalOption = new Option<bool?>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> IsPartOfCombinedEventOption { get; private set; }

        /// <summary>
        /// Gets or Sets IsPartOfCombinedEvent
        /// </summary>
        [JsonPropertyName("isPartOfCombinedEvent")]
        public bool? IsPartOfCombinedEvent 
        { 
            get
            {
                return (bool?) IsPartOfCombinedEventOption;
            }
            set
            {
                IsPartOfCombinedEventOption = new Option<bool?>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> AreResultsByPositionOption { get; private set; }

        /// <summary>
        /// Gets or Sets AreResultsByPosition
        /// </summary>
        [JsonPropertyName("areResultsByPosition")]
        public bool? AreResultsByPosition 
        { 
            get
            {
                return (bool?) AreResultsByPositionOption;
            }
            set
            {
                AreResultsByPositionOption = new Option<bool?>(value);
            }
        }
        /// <summary>
        /// The phase lists are stored as given, with no check on length, order or null entries.
        /// PreviousPhases and NextPhases may therefore overlap or both be empty.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<AdvancePhaseInformation>> PreviousPhasesOption { get; private set; }

        /// <summary>
        /// Gets or Sets PreviousPhases
        /// </summary>
        [JsonPropertyName("previousPhases")]
        public List<AdvancePhaseInformation> PreviousPhases 
        { 
            get
            {
                return (List<AdvancePhaseInformation>) PreviousPhasesOption;
            }
            set
            {
                PreviousPhasesOption = new Option<List<AdvancePhaseInformation>>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<AdvancePhaseInformation>> NextPhasesOption { get; private set; }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [JsonPropertyName("nextPhases")]
        public List<AdvancePhaseInformation> NextPhases 
        { 
            get
            {
                return (List<AdvancePhaseInformation>) NextPhasesOption;
            }
            set
            {
                NextPhasesOption = new Option<List<AdvancePhaseInformation>>(value);
            }
        }
        /// <summary>
        /// The qualification code is a raw string; no format or length is enforced in this class.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> OdfQualificationCodeOption { get; private set; }

        /// <summary>
        /// Gets or Sets OdfQualificationCode
        /// </summary>
        [JsonPropertyName("odfQualificationCode")]
        public string OdfQualificationCode 
        { 
            get
            {
                return (string) OdfQualificationCodeOption;
            }
            set
            {
                OdfQualificationCodeOption = new Option<string>(value);
            }
        }
        /// <summary>
        /// LastCompetitor, CurrentCompetitor and NextCompetitor share one element type but are
        /// separate values, and nothing here keeps them consistent with each other.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<HeightAttemptIndex>> LastCompetitorOption { get; private set; }

        /// <summary>
        /// Gets or Sets LastCompetitor
        /// </summary>
        [JsonPropertyName("lastCompetitor")]
        public List<HeightAttemptIndex> LastCompetitor 
        { 
            get
            {
                return (List<HeightAttemptIndex>) LastCompetitorOption;
            }
            set
            {
                LastCompetitorOption = new Option<List<HeightAttemptIndex>>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<HeightAttemptIndex>> CurrentCompetitorOption { get; private set; }

        /// <summary>
        /// Gets or Sets CurrentCompetitor
        /// </summary>
        [JsonPropertyName("currentCompetitor")]
        public List<HeightAttemptIndex> CurrentCompetitor 
        { 
            get
            {
                return (List<HeightAttemptIndex>) CurrentCompetitorOption;
            }
            set
            {
                CurrentCompetitorOption = new Option<List<HeightAttemptIndex>>(value);
            }
        }
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<HeightAttemptIndex>> NextCompetitorOption { get; private set; }

        /// <summary>
        /// Gets or Sets NextCompetitor
        /// </summary>
        [JsonPropertyName("nextCompetitor")]
        public List<HeightAttemptIndex> NextCompetitor 
        { 
            get
            {
                return (List<HeightAttemptIndex>) NextCompetitorOption;
            }
            set
            {
                NextCompetitorOption = new Option<List<HeightAttemptIndex>>(value);
            }
        }
        /// <summary>
        /// NoRounds takes any integer or null, with no range check, so zero or negative counts pass
        /// through unchanged.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoRoundsOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoRounds
        /// </summary>
        [JsonPropertyName("noRounds")]
        public int? NoRounds 
        { 
            get
            {
                return (int?) NoRoundsOption;
            }
            set
            {
                NoRoundsOption = new Option<int?>(value);
            }
        }
        /// <summary>
        /// HeightTable entries stay plain strings; this class never parses or orders them.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> HeightTableOption { get; private set; }

        /// <summary>
        /// Gets or Sets HeightTable
        /// </summary>
        [JsonPropertyName("heightTable")]
        public List<string> HeightTable 
        { 
            get
            {
                return (List<string>) HeightTableOption;
            }
            set
            {
                HeightTableOption = new Option<List<string>>(value);
            }
        }
        /// <summary>
        /// QualificationPerformance is kept as text with no format check, so any string or null is
        /// accepted.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> QualificationPerformanceOption { get; private set; }

        /// <summary>
        /// Gets or Sets QualificationPerformance
        /// </summary>
        [JsonPropertyName("qualificationPerformance")]
        public string QualificationPerformance 
        { 
            get
            {
                return (string) QualificationPerformanceOption;
            }
            set
            {
                QualificationPerformanceOption = new Option<string>(value);
            }
        }
        /// <summary>
        /// NoQualifiers is not compared with the competitor lists or any other count here, and it
        /// may be null.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NoQualifiersOption { get; private set; }

        /// <summary>
        /// Gets or Sets NoQualifiers
        /// </summary>
        [JsonPropertyName("noQualifiers")]
        public int? NoQualifiers 
        { 
            get
            {
                return (int?) NoQualifiersOption;
            }
            set
            {
                NoQualifiersOption = new Option<int?>(value);
            }
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line dump by reading each plain property, so every value passes
            // through the same cast as an ordinary getter call.
            var sb = new StringBuilder();
            // Lines follow the constructor's parameter order, not declaration order.
            // ScheduleStatus, declared first, prints fifth, after Of.
            sb.Append("class HeightInformation {\n");
            // A null nullable value boxes to null, and StringBuilder.Append appends nothing for
            // null. An absent StartTime therefore prints as "  StartTime: " followed only by the
            // newline.
            sb.Append("  StartTime: ").Append(StartTime).Append("\n");
            sb.Append("  EndTime: ").Append(EndTime).Append("\n");
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  IsFinal: ").Append(IsFinal).Append("\n");
            sb.Append("  IsPreFinal: ").Append(IsPreFinal).Append("\n");
            sb.Append("  IsPartOfCombinedEvent: ").Append(IsPartOfCombinedEvent).Append("\n");
            sb.Append("  AreResultsByPosition: ").Append(AreResultsByPosition).Append("\n");
            // Lists go through List<T>.ToString, which gives the type name rather than the
            // elements, so this line and the other list lines show no contents.
            sb.Append("  PreviousPhases: ").Append(PreviousPhases).Append("\n");
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            sb.Append("  OdfQualificationCode: ").Append(OdfQualificationCode).Append("\n");
            sb.Append("  LastCompetitor: ").Append(LastCompetitor).Append("\n");
            sb.Append("  CurrentCompetitor: ").Append(CurrentCompetitor).Append("\n");
            sb.Append("  NextCompetitor: ").Append(NextCompetitor).Append("\n");
            sb.Append("  NoRounds: ").Append(NoRounds).Append("\n");
            // HeightTable is a List<string> too, so its line shows the list's type name, not the
            // strings it holds.
            sb.Append("  HeightTable: ").Append(HeightTable).Append("\n");
            sb.Append("  QualificationPerformance: ").Append(QualificationPerformance).Append("\n");
            sb.Append("  NoQualifiers: ").Append(NoQualifiers).Append("\n");
            sb.Append("}\n");
            // Every line ends with "\n" rather than Environment.NewLine, so the text is identical
            // on every platform, including the closing brace line.
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // yield break turns Validate into an empty sequence, so Validator gets no errors from
            // this method. None of the properties carries a validation attribute either, so
            // validating an instance finds nothing to report.
            yield break;
        }
    }
}
