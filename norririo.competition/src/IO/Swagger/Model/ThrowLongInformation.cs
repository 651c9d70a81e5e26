using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Longjump Information
    /// </summary>
    [DataContract]
        public class ThrowLongInformation : IEquatable<ThrowLongInformation>, IValidatableObject, BasicDradeZaInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThrowLongInformation" /> class.
        /// </summary>
        /// <param name="startTime">Start time of the competition.</param>
        /// <param name="endTime">End time of the competition.</param>
        /// <param name="after">Order after Competition, Number of competitions still to be executed.</param>
        /// <param name="of">Order after Competition, Number of total Competitions (after and of start with 1 for the first competition).</param>
        /// <param name="scheduleStatus">scheduleStatus.</param>
        /// <param name="isFinal">True if the round is a final round.</param>
        /// <param name="isPreFinal">True if the round is a prefinal round.</param>
        /// <param name="isPartOfCombinedEvent">IsPartOfCombinedEvent.</param>
        /// <param name="previousPhases">previousPhases.</param>
        /// <param name="nextPhases">nextPhases.</param>
        /// <param name="odfQualificationCode">ODF qualification code.</param>
        /// <param name="lastCompetitor">lastCompetitor.</param>
        /// <param name="currentCompetitor">currentCompetitor.</param>
        /// <param name="nextCompetitor">nextCompetitor.</param>
        /// <param name="noRounds">Number of Rounds the competition takes.</param>
        /// <param name="qualificationPerformance">qualificationPerformance.</param>
        /// <param name="noQualifiers">noQualifiers.</param>
        /// <param name="startInPools">startInPools.</param>
        public ThrowLongInformation(DateTime? startTime = null, DateTime? endTime = null, int? after = null, int? of = null, TournamentNodeStatus scheduleStatus = default(TournamentNodeStatus), bool? isFinal = null, bool? isPreFinal = null, bool? isPartOfCombinedEvent = null, List<AdvancePhaseInformation> previousPhases = null, List<AdvancePhaseInformation> nextPhases = null, string odfQualificationCode = null, List<ThrowLongAttemptIndex> lastCompetitor = null, List<ThrowLongAttemptIndex> currentCompetitor = null, List<ThrowLongAttemptIndex> nextCompetitor = null, int? noRounds = null, string qualificationPerformance = null, int? noQualifiers = null, bool? startInPools = null)
        {
            // Every parameter is optional, so a parameterless call leaves every nullable member
            // null and ScheduleStatus at its default. The lists are stored by reference, not
            // copied, so later changes the caller makes to a list passed in show up in this
            // instance and in its equality.
            StartTime = startTime;
            EndTime = endTime;
            After = after;
            Of = of;
            ScheduleStatus = scheduleStatus;
            IsFinal = isFinal;
            IsPreFinal = isPreFinal;
            IsPartOfCombinedEvent = isPartOfCombinedEvent;
            PreviousPhases = previousPhases;
            NextPhases = nextPhases;
            OdfQualificationCode = odfQualificationCode;
            LastCompetitor = lastCompetitor;
            CurrentCompetitor = currentCompetitor;
            NextCompetitor = nextCompetitor;
            NoRounds = noRounds;
            QualificationPerformance = qualificationPerformance;
            NoQualifiers = noQualifiers;
            StartInPools = startInPools;
        }
        
        /// <summary>
        /// Start time of the competition
        /// </summary>
        /// <value>Start time of the competition</value>
        [DataMember(Name="startTime", EmitDefaultValue=false)]
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// End time of the competition
        /// </summary>
        /// <value>End time of the competition</value>
        [DataMember(Name="endTime", EmitDefaultValue=false)]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Order after Competition, Number of competitions still to be executed
        /// </summary>
        /// <value>Order after Competition, Number of competitions still to be executed</value>
        [DataMember(Name="after", EmitDefaultValue=false)]
        public int? After { get; set; }

        /// <summary>
        /// Order after Competition, Number of total Competitions (after and of start with 1 for the first competition)
        /// </summary>
        /// <value>Order after Competition, Number of total Competitions (after and of start with 1 for the first competition)</value>
        [DataMember(Name="of", EmitDefaultValue=false)]
        public int? Of { get; set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [DataMember(Name="scheduleStatus", EmitDefaultValue=false)]
        public TournamentNodeStatus? ScheduleStatus { get; set; }

        /// <summary>
        /// True if the round is a final round
        /// </summary>
        /// <value>True if the round is a final round</value>
        [DataMember(Name="isFinal", EmitDefaultValue=false)]
        public bool? IsFinal { get; set; }

        /// <summary>
        /// True if the round is a prefinal round
        /// </summary>
        /// <value>True if the round is a prefinal round</value>
        [DataMember(Name="isPreFinal", EmitDefaultValue=false)]
        public bool? IsPreFinal { get; set; }

        /// <summary>
        /// Gets or Sets IsPartOfCombinedEvent
        /// </summary>
        [DataMember(Name="isPartOfCombinedEvent", EmitDefaultValue=false)]
        public bool? IsPartOfCombinedEvent { get; set; }

        /// <summary>
        /// Gets or Sets PreviousPhases
        /// </summary>
        [DataMember(Name="previousPhases", EmitDefaultValue=false)]
        public List<AdvancePhaseInformation> PreviousPhases { get; set; }

        /// <summary>
        /// Gets or Sets NextPhases
        /// </summary>
        [DataMember(Name="nextPhases", EmitDefaultValue=false)]
        public List<AdvancePhaseInformation> NextPhases { get; set; }

        /// <summary>
        /// ODF qualification code
        /// </summary>
        /// <value>ODF qualification code</value>
        [DataMember(Name="odfQualificationCode", EmitDefaultValue=false)]
        public string OdfQualificationCode { get; set; }

        /// <summary>
        /// Gets or Sets LastCompetitor
        /// </summary>
        [DataMember(Name="lastCompetitor", EmitDefaultValue=false)]
        public List<ThrowLongAttemptIndex> LastCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets CurrentCompetitor
        /// </summary>
        [DataMember(Name="currentCompetitor", EmitDefaultValue=false)]
        public List<ThrowLongAttemptIndex> CurrentCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets NextCompetitor
        /// </summary>
        [DataMember(Name="nextCompetitor", EmitDefaultValue=false)]
        public List<ThrowLongAttemptIndex> NextCompetitor { get; set; }

        /// <summary>
        /// Number of Rounds the competition takes
        /// </summary>
        /// <value>Number of Rounds the competition takes</value>
        [DataMember(Name="noRounds", EmitDefaultValue=false)]
        public int? NoRounds { get; set; }

        /// <summary>
        /// Gets or Sets QualificationPerformance
        /// </summary>
        [DataMember(Name="qualificationPerformance", EmitDefaultValue=false)]
        public string QualificationPerformance { get; set; }

        /// <summary>
        /// Gets or Sets NoQualifiers
        /// </summary>
        [DataMember(Name="noQualifiers", EmitDefaultValue=false)]
        public int? NoQualifiers { get; set; }

        /// <summary>
        /// Gets or Sets StartInPools
        /// </summary>
        [DataMember(Name="startInPools", EmitDefaultValue=false)]
        public bool? StartInPools { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This output is for reading only and is not meant to be parsed back. Each member
            // takes one indented line ended by a bare newline, whatever the platform's line
            // ending.
            var sb = new StringBuilder();
            sb.Append("class ThrowLongInformation {\n");
            // StringBuilder.Append writes nothing for a null value, so an unset member shows as
            // its label followed by an empty value.
            sb.Append("  StartTime: ").Append(StartTime).Append("\n");
            sb.Append("  EndTime: ").Append(EndTime).Append("\n");
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  IsFinal: ").Append(IsFinal).Append("\n");
            sb.Append("  IsPreFinal: ").Append(IsPreFinal).Append("\n");
            sb.Append("  IsPartOfCombinedEvent: ").Append(IsPartOfCombinedEvent).Append("\n");
            // Appending a List writes the list's type name from its default ToString, not the
            // elements it holds. The phase and competitor lines therefore show no contents.
            sb.Append("  PreviousPhases: ").Append(PreviousPhases).Append("\n");
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            sb.Append("  OdfQualificationCode: ").Append(OdfQualificationCode).Append("\n");
            sb.Append("  LastCompetitor: ").Append(LastCompetitor).Append("\n");
            sb.Append("  CurrentCompetitor: ").Append(CurrentCompetitor).Append("\n");
            sb.Append("  NextCompetitor: ").Append(NextCompetitor).Append("\n");
            sb.Append("  NoRounds: ").Append(NoRounds).Append("\n");
            sb.Append("  QualificationPerformance: ").Append(QualificationPerformance).Append("\n");
            sb.Append("  NoQualifiers: ").Append(NoQualifiers).Append("\n");
            sb.Append("  StartInPools: ").Append(StartInPools).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // DataMember with EmitDefaultValue=false is honoured by Json.NET, so null members are
            // left out of the JSON rather than written as null. ScheduleStatus is also left out
            // when it holds its default value.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as-cast turns a null argument or a non-ThrowLongInformation argument into null.
            // Both then fall to the typed overload's null check and return false.
            return this.Equals(input as ThrowLongInformation);
        }

        /// <summary>
        /// Returns true if ThrowLongInformation instances are equal
        /// </summary>
        /// <param name="input">Instance of ThrowLongInformation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ThrowLongInformation input)
        {
            // This also catches the Equals(object) path when the argument is of another type. In
            // that case the as-cast yields null and the result is false.
            if (input == null)
                return false;

            // Two instances are equal only when every member matches. Nullable values match when
            // both are null or both hold the same value. Lists match when both are null, or when
            // both are non-null and SequenceEqual finds the same elements in the same order,
            // judged by each element's own Equals. A null list never equals an empty one, and
            // reordering the competitors or phases makes two instances unequal.
            return 
                (
                    this.StartTime == input.StartTime ||
                    (this.StartTime != null &&
                    this.StartTime.Equals(input.StartTime))
                ) && 
                (
                    this.EndTime == input.EndTime ||
                    (this.EndTime != null &&
                    this.EndTime.Equals(input.EndTime))
                ) && 
                (
                    this.After == input.After ||
                    (this.After != null &&
                    this.After.Equals(input.After))
                ) && 
                (
                    this.Of == input.Of ||
                    (this.Of != null &&
                    this.Of.Equals(input.Of))
                ) && 
                (
                    this.ScheduleStatus == input.ScheduleStatus ||
                    this.ScheduleStatus.Equals(input.ScheduleStatus)
                ) && 
                (
                    this.IsFinal == input.IsFinal ||
                    (this.IsFinal != null &&
                    this.IsFinal.Equals(input.IsFinal))
                ) && 
                (
                    this.IsPreFinal == input.IsPreFinal ||
                    (this.IsPreFinal != null &&
                    this.IsPreFinal.Equals(input.IsPreFinal))
                ) && 
                (
                    this.IsPartOfCombinedEvent == input.IsPartOfCombinedEvent ||
                    (this.IsPartOfCombinedEvent != null &&
                    this.IsPartOfCombinedEvent.Equals(input.IsPartOfCombinedEvent))
                ) && 
                (
                    this.PreviousPhases == input.PreviousPhases ||
                    this.PreviousPhases != null &&
                    input.PreviousPhases != null &&
                    this.PreviousPhases.SequenceEqual(input.PreviousPhases)
                ) && 
                (
                    this.NextPhases == input.NextPhases ||
                    this.NextPhases != null &&
                    input.NextPhases != null &&
                    this.NextPhases.SequenceEqual(input.NextPhases)
                ) && 
                (
                    this.OdfQualificationCode == input.OdfQualificationCode ||
                    (this.OdfQualificationCode != null &&
                    this.OdfQualificationCode.Equals(input.OdfQualificationCode))
                ) && 
                (
                    this.LastCompetitor == input.LastCompetitor ||
                    this.LastCompetitor != null &&
                    input.LastCompetitor != null &&
                    this.LastCompetitor.SequenceEqual(input.LastCompetitor)
                ) && 
                (
                    this.CurrentCompetitor == input.CurrentCompetitor ||
                    this.CurrentCompetitor != null &&
                    input.CurrentCompetitor != null &&
                    this.CurrentCompetitor.SequenceEqual(input.CurrentCompetitor)
                ) && 
                (
                    this.NextCompetitor == input.NextCompetitor ||
                    this.NextCompetitor != null &&
                    input.NextCompetitor != null &&
                    this.NextCompetitor.SequenceEqual(input.NextCompetitor)
                ) && 
                (
                    this.NoRounds == input.NoRounds ||
                    (this.NoRounds != null &&
                    this.NoRounds.Equals(input.NoRounds))
                ) && 
                (
                    this.QualificationPerformance == input.QualificationPerformance ||
                    (this.QualificationPerformance != null &&
                    this.QualificationPerformance.Equals(input.QualificationPerformance))
                ) && 
                (
                    this.NoQualifiers == input.NoQualifiers ||
                    (this.NoQualifiers != null &&
                    this.NoQualifiers.Equals(input.NoQualifiers))
                ) && 
                (
                    this.StartInPools == input.StartInPools ||
                    (this.StartInPools != null &&
                    this.StartInPools.Equals(input.StartInPools))
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Several members folded in this way soon go past int range. Unchecked makes the value
            // wrap rather than throw when the build turns on overflow checking.
            unchecked // Overflow is fine, just wrap
            {
                // Hashing starts at 41, and each non-null member folds in as hash * 59 + member
                // hash. When only ScheduleStatus contributes a value h, the result is 41 * 59 + h
                // = 2419 + h.
                int hashCode = 41;
                // A null member is skipped and leaves the running value as it was. This matches
                // Equals, which treats two nulls as equal.
                if (this.StartTime != null)
                    hashCode = hashCode * 59 + this.StartTime.GetHashCode();
                if (this.EndTime != null)
                    hashCode = hashCode * 59 + this.EndTime.GetHashCode();
                if (this.After != null)
                    hashCode = hashCode * 59 + this.After.GetHashCode();
                if (this.Of != null)
                    hashCode = hashCode * 59 + this.Of.GetHashCode();
                // ScheduleStatus is not nullable here, so it is always folded in and is also
                // compared in Equals without a null check. It is never skipped the way the other
                // members can be.
                hashCode = hashCode * 59 + this.ScheduleStatus.GetHashCode();
                if (this.IsFinal != null)
                    hashCode = hashCode * 59 + this.IsFinal.GetHashCode();
                if (this.IsPreFinal != null)
                    hashCode = hashCode * 59 + this.IsPreFinal.GetHashCode();
                if (this.IsPartOfCombinedEvent != null)
                    hashCode = hashCode * 59 + this.IsPartOfCombinedEvent.GetHashCode();
                // The lists are hashed element by element, in order, as Equals compares them.
                // Reordering their elements changes this sum through the per-element step.
                if (this.PreviousPhases != null)
                    hashCode = hashCode * 59 + ListHash(this.PreviousPhases);
                if (this.NextPhases != null)
                    hashCode = hashCode * 59 + ListHash(this.NextPhases);
                if (this.OdfQualificationCode != null)
                    hashCode = hashCode * 59 + this.OdfQualificationCode.GetHashCode();
                if (this.LastCompetitor != null)
                    hashCode = hashCode * 59 + ListHash(this.LastCompetitor);
                if (this.CurrentCompetitor != null)
                    hashCode = hashCode * 59 + ListHash(this.CurrentCompetitor);
                if (this.NextCompetitor != null)
                    hashCode = hashCode * 59 + ListHash(this.NextCompetitor);
                if (this.NoRounds != null)
                    hashCode = hashCode * 59 + this.NoRounds.GetHashCode();
                if (this.QualificationPerformance != null)
                    hashCode = hashCode * 59 + this.QualificationPerformance.GetHashCode();
                if (this.NoQualifiers != null)
                    hashCode = hashCode * 59 + this.NoQualifiers.GetHashCode();
                if (this.StartInPools != null)
                    hashCode = hashCode * 59 + this.StartInPools.GetHashCode();
                return hashCode;
            }
        }

        private static int ListHash<T>(List<T> list)
        {
            unchecked
            {
                int hash = 41;
                foreach (var item in list)
                    hash = hash * 59 + (item == null ? 0 : item.GetHashCode());
                return hash;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is checked, so validation always reports success for any combination of
            // values. This includes an EndTime before StartTime, or an After larger than Of.
            yield break;
        }
    }
}
