/*
 * Holds the scheduling, phase, lane, lap and intermediate data of one race as a plain data object
 * whose properties carry DataMember names used for JSON. The constructor only copies its arguments
 * into public settable properties, so callers can later change any field directly. ToString and
 * ToJson render the current property values. Equals and GetHashCode compare and hash the
 * properties field by field, with lists compared element by element, and validation always
 * succeeds. No method keeps hidden state; every result is computed from the properties at the time
 * of the call.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Class with information about a race
    /// </summary>
    [DataContract]
    public class RaceInformation :  IEquatable<RaceInformation>, IValidatableObject, BasicDradeZaInformation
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
        /// <param name="firstLane">firstLane.</param>
        /// <param name="lastLane">lastLane.</param>
        /// <param name="withReactionTimes">withReactionTimes.</param>
        /// <param name="noLaps">noLaps.</param>
        /// <param name="distance">distance.</param>
        /// <param name="isRoadRace">isRoadRace.</param>
        /// <param name="noIntermediates">noIntermediates.</param>
        /// <param name="intermediates">intermediates.</param>
        public RaceInformation(DateTime? startTime = default, DateTime? endTime = default, int? after = default, int? of = default, TournamentNodeStatus scheduleStatus = default, bool? isFinal = default, bool? isPreFinal = default, bool? isPartOfCombinedEvent = default, List<AdvancePhaseInformation> previousPhases = default, List<AdvancePhaseInformation> nextPhases = default, string odfQualificationCode = default, string lastCompetitor = default, string lastSplit = default, string currentSplit = default, string windSpeed = default, int? noQualifiersByRank = default, int? noQualifiersByTime = default, string startInLanes = default, int? firstLane = default, int? lastLane = default, bool? withReactionTimes = default, int? noLaps = default, int? distance = default, bool? isRoadRace = default, int? noIntermediates = default, List<RaceIntermediateInformation> intermediates = default)
        {
            // Every parameter is optional and defaults to null, or to the default of
            // TournamentNodeStatus for scheduleStatus, so new RaceInformation() gives an object
            // with no data set; no argument is checked, trimmed or reconciled with another.
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.After = after;
            this.Of = of;
            // Stored as passed; Equals and GetHashCode read this value without a null check,
            // unlike every other property.
            this.ScheduleStatus = scheduleStatus;
            this.IsFinal = isFinal;
            this.IsPreFinal = isPreFinal;
            this.IsPartOfCombinedEvent = isPartOfCombinedEvent;
            // The list references are kept, not copied, so a caller that later adds to or removes
            // from previousPhases or nextPhases changes this object too, including its equality
            // and hash code; that matters if an instance sits in a dictionary or hash set.
            this.PreviousPhases = previousPhases;
            this.NextPhases = nextPhases;
            this.OdfQualificationCode = odfQualificationCode;
            this.LastCompetitor = lastCompetitor;
            this.LastSplit = lastSplit;
            this.CurrentSplit = currentSplit;
            this.WindSpeed = windSpeed;
            this.NoQualifiersByRank = noQualifiersByRank;
            this.NoQualifiersByTime = noQualifiersByTime;
            this.StartInLanes = startInLanes;
            // FirstLane and LastLane are stored independently; nothing here requires FirstLane to
            // be at most LastLane or both to be set together.
            this.FirstLane = firstLane;
            this.LastLane = lastLane;
            this.WithReactionTimes = withReactionTimes;
            this.NoLaps = noLaps;
            this.Distance = distance;
            this.IsRoadRace = isRoadRace;
            // NoIntermediates is not derived from Intermediates, so the count and the list can
            // disagree, e.g. noIntermediates 3 with a two-item list, and Equals still compares the
            // two separately.
            this.NoIntermediates = noIntermediates;
            this.Intermediates = intermediates;
        }
        
        /// <summary>
        /// Gets or Sets StartTime
        /// </summary>
        [DataMember(Name="startTime", EmitDefaultValue=false)]
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Gets or Sets EndTime
        /// </summary>
        [DataMember(Name="endTime", EmitDefaultValue=false)]
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Gets or Sets After
        /// </summary>
        [DataMember(Name="after", EmitDefaultValue=false)]
        public int? After { get; set; }

        /// <summary>
        /// Gets or Sets Of
        /// </summary>
        [DataMember(Name="of", EmitDefaultValue=false)]
        public int? Of { get; set; }

        /// <summary>
        /// Gets or Sets ScheduleStatus
        /// </summary>
        [DataMember(Name="scheduleStatus", EmitDefaultValue=false)]
        public TournamentNodeStatus ScheduleStatus { get; set; }

        /// <summary>
        /// Gets or Sets IsFinal
        /// </summary>
        [DataMember(Name="isFinal", EmitDefaultValue=false)]
        public bool? IsFinal { get; set; }

        /// <summary>
        /// Gets or Sets IsPreFinal
        /// </summary>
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
        /// Gets or Sets OdfQualificationCode
        /// </summary>
        [DataMember(Name="odfQualificationCode", EmitDefaultValue=false)]
        public string OdfQualificationCode { get; set; }

        /// <summary>
        /// Gets or Sets LastCompetitor
        /// </summary>
        [DataMember(Name="lastCompetitor", EmitDefaultValue=false)]
        public string LastCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets LastSplit
        /// </summary>
        [DataMember(Name="lastSplit", EmitDefaultValue=false)]
        public string LastSplit { get; set; }

        /// <summary>
        /// Gets or Sets CurrentSplit
        /// </summary>
        [DataMember(Name="currentSplit", EmitDefaultValue=false)]
        public string CurrentSplit { get; set; }

        /// <summary>
        /// Gets or Sets WindSpeed
        /// </summary>
        [DataMember(Name="windSpeed", EmitDefaultValue=false)]
        public string WindSpeed { get; set; }

        /// <summary>
        /// Gets or Sets NoQualifiersByRank
        /// </summary>
        [DataMember(Name="noQualifiersByRank", EmitDefaultValue=false)]
        public int? NoQualifiersByRank { get; set; }

        /// <summary>
        /// Gets or Sets NoQualifiersByTime
        /// </summary>
        [DataMember(Name="noQualifiersByTime", EmitDefaultValue=false)]
        public int? NoQualifiersByTime { get; set; }

        /// <summary>
        /// Gets or Sets StartInLanes
        /// </summary>
        [DataMember(Name="startInLanes", EmitDefaultValue=false)]
        public string StartInLanes { get; set; }

        /// <summary>
        /// Gets or Sets FirstLane
        /// </summary>
        [DataMember(Name="firstLane", EmitDefaultValue=false)]
        public int? FirstLane { get; set; }

        /// <summary>
        /// Gets or Sets LastLane
        /// </summary>
        [DataMember(Name="lastLane", EmitDefaultValue=false)]
        public int? LastLane { get; set; }

        /// <summary>
        /// Gets or Sets WithReactionTimes
        /// </summary>
        [DataMember(Name="withReactionTimes", EmitDefaultValue=false)]
        public bool? WithReactionTimes { get; set; }

        /// <summary>
        /// Gets or Sets NoLaps
        /// </summary>
        [DataMember(Name="noLaps", EmitDefaultValue=false)]
        public int? NoLaps { get; set; }

        /// <summary>
        /// Gets or Sets Distance
        /// </summary>
        [DataMember(Name="distance", EmitDefaultValue=false)]
        public int? Distance { get; set; }

        /// <summary>
        /// Gets or Sets IsRoadRace
        /// </summary>
        [DataMember(Name="isRoadRace", EmitDefaultValue=false)]
        public bool? IsRoadRace { get; set; }

        /// <summary>
        /// Gets or Sets NoIntermediates
        /// </summary>
        [DataMember(Name="noIntermediates", EmitDefaultValue=false)]
        public int? NoIntermediates { get; set; }

        /// <summary>
        /// Gets or Sets Intermediates
        /// </summary>
        [DataMember(Name="intermediates", EmitDefaultValue=false)]
        public List<RaceIntermediateInformation> Intermediates { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line text with one "Name: value" line per property in declaration
            // order, indented by two spaces and wrapped in "class RaceInformation { ... }"; suited
            // to logs and debugging, not to parsing.
            var sb = new StringBuilder();
            sb.Append("class RaceInformation {\n");
            // StringBuilder.Append with a null nullable appends nothing, so an unset StartTime
            // shows as "StartTime: " with an empty value; a set DateTime is formatted by its
            // ToString under the current culture.
            sb.Append("  StartTime: ").Append(StartTime).Append("\n");
            sb.Append("  EndTime: ").Append(EndTime).Append("\n");
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  IsFinal: ").Append(IsFinal).Append("\n");
            sb.Append("  IsPreFinal: ").Append(IsPreFinal).Append("\n");
            sb.Append("  IsPartOfCombinedEvent: ").Append(IsPartOfCombinedEvent).Append("\n");
            // List<T>.ToString does not list the elements, so PreviousPhases, NextPhases and
            // Intermediates print as the list type name when set and as empty when null; ToJson
            // shows their contents.
            sb.Append("  PreviousPhases: ").Append(PreviousPhases).Append("\n");
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            sb.Append("  OdfQualificationCode: ").Append(OdfQualificationCode).Append("\n");
            sb.Append("  LastCompetitor: ").Append(LastCompetitor).Append("\n");
            sb.Append("  LastSplit: ").Append(LastSplit).Append("\n");
            sb.Append("  CurrentSplit: ").Append(CurrentSplit).Append("\n");
            sb.Append("  WindSpeed: ").Append(WindSpeed).Append("\n");
            sb.Append("  NoQualifiersByRank: ").Append(NoQualifiersByRank).Append("\n");
            sb.Append("  NoQualifiersByTime: ").Append(NoQualifiersByTime).Append("\n");
            sb.Append("  StartInLanes: ").Append(StartInLanes).Append("\n");
            sb.Append("  FirstLane: ").Append(FirstLane).Append("\n");
            sb.Append("  LastLane: ").Append(LastLane).Append("\n");
            sb.Append("  WithReactionTimes: ").Append(WithReactionTimes).Append("\n");
            sb.Append("  NoLaps: ").Append(NoLaps).Append("\n");
            sb.Append("  Distance: ").Append(Distance).Append("\n");
            sb.Append("  IsRoadRace: ").Append(IsRoadRace).Append("\n");
            sb.Append("  NoIntermediates: ").Append(NoIntermediates).Append("\n");
            sb.Append("  Intermediates: ").Append(Intermediates).Append("\n");
            // The closing brace and trailing newline end the text, so outputs of several instances
            // joined together stay on separate lines.
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft honours the DataContract and DataMember attributes here, so only the
            // attributed properties are written, under their camelCase DataMember names, and
            // EmitDefaultValue=false leaves out properties holding their type's default value,
            // such as null. Formatting.Indented adds line breaks and indentation. Because the
            // method is virtual, a subclass can change the output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for null input and for any object that is not a
            // RaceInformation, and the typed overload then returns false, so comparing with
            // another type never throws.
            return this.Equals(input as RaceInformation);
        }

        /// <summary>
        /// Returns true if RaceInformation instances are equal
        /// </summary>
        /// <param name="input">Instance of RaceInformation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RaceInformation input)
        {
            // A null argument is never equal. Reference identity with this is not tested first, so
            // comparing an instance with itself still walks every field.
            if (input == null)
                return false;

            // The result is true only if all properties match; they are checked in declaration
            // order, stopping at the first mismatch. For each nullable scalar and string, the ==
            // test is true when both sides are null or hold the same value, and a null on one side
            // gives false. Strings compare ordinally and case-sensitively, so "Lane" and "lane"
            // differ. Each list matches only when both are null, the same instance, or both
            // non-null with SequenceEqual true, which compares elements pairwise in order: [a, b]
            // and [b, a] differ, and a null list never equals an empty one.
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
                    (this.LastCompetitor != null &&
                    this.LastCompetitor.Equals(input.LastCompetitor))
                ) && 
                (
                    this.LastSplit == input.LastSplit ||
                    (this.LastSplit != null &&
                    this.LastSplit.Equals(input.LastSplit))
                ) && 
                (
                    this.CurrentSplit == input.CurrentSplit ||
                    (this.CurrentSplit != null &&
                    this.CurrentSplit.Equals(input.CurrentSplit))
                ) && 
                (
                    this.WindSpeed == input.WindSpeed ||
                    (this.WindSpeed != null &&
                    this.WindSpeed.Equals(input.WindSpeed))
                ) && 
                (
                    this.NoQualifiersByRank == input.NoQualifiersByRank ||
                    (this.NoQualifiersByRank != null &&
                    this.NoQualifiersByRank.Equals(input.NoQualifiersByRank))
                ) && 
                (
                    this.NoQualifiersByTime == input.NoQualifiersByTime ||
                    (this.NoQualifiersByTime != null &&
                    this.NoQualifiersByTime.Equals(input.NoQualifiersByTime))
                ) && 
                (
                    this.StartInLanes == input.StartInLanes ||
                    (this.StartInLanes != null &&
                    this.StartInLanes.Equals(input.StartInLanes))
                ) && 
                (
                    this.FirstLane == input.FirstLane ||
                    (this.FirstLane != null &&
                    this.FirstLane.Equals(input.FirstLane))
                ) && 
                (
                    this.LastLane == input.LastLane ||
                    (this.LastLane != null &&
                    this.LastLane.Equals(input.LastLane))
                ) && 
                (
                    this.WithReactionTimes == input.WithReactionTimes ||
                    (this.WithReactionTimes != null &&
                    this.WithReactionTimes.Equals(input.WithReactionTimes))
                ) && 
                (
                    this.NoLaps == input.NoLaps ||
                    (this.NoLaps != null &&
                    this.NoLaps.Equals(input.NoLaps))
                ) && 
                (
                    this.Distance == input.Distance ||
                    (this.Distance != null &&
                    this.Distance.Equals(input.Distance))
                ) && 
                (
                    this.IsRoadRace == input.IsRoadRace ||
                    (this.IsRoadRace != null &&
                    this.IsRoadRace.Equals(input.IsRoadRace))
                ) && 
                (
                    this.NoIntermediates == input.NoIntermediates ||
                    (this.NoIntermediates != null &&
                    this.NoIntermediates.Equals(input.NoIntermediates))
                ) && 
                (
                    this.Intermediates == input.Intermediates ||
                    this.Intermediates != null &&
                    input.Intermediates != null &&
                    this.Intermediates.SequenceEqual(input.Intermediates)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets the repeated multiply-and-add wrap around the int range instead of
            // throwing an OverflowException in a build with overflow checking on.
            unchecked // Overflow is fine, just wrap
            {
                // Starts from 41 and, for each included property, multiplies by 59 and adds that
                // property's hash. With only After = 3 set, the steps give 41 * 59 + 3 = 2422. The
                // always-included ScheduleStatus then gives 2422 * 59 + h = 142898 + h, where h is
                // ScheduleStatus's hash, and every null property after it is skipped.
                int hashCode = 41;
                // Null properties are skipped rather than mixed in, which keeps the hash
                // consistent with Equals, where two nulls match. Because values are folded in
                // sequence, swapped values such as FirstLane 1 and LastLane 8 versus 8 and 1
                // usually hash differently.
                if (this.StartTime != null)
                    hashCode = hashCode * 59 + this.StartTime.GetHashCode();
                if (this.EndTime != null)
                    hashCode = hashCode * 59 + this.EndTime.GetHashCode();
                if (this.After != null)
                    hashCode = hashCode * 59 + this.After.GetHashCode();
                if (this.Of != null)
                    hashCode = hashCode * 59 + this.Of.GetHashCode();
                // ScheduleStatus is mixed in unconditionally, matching Equals, which also reads it
                // without a null check.
                hashCode = hashCode * 59 + this.ScheduleStatus.GetHashCode();
                if (this.IsFinal != null)
                    hashCode = hashCode * 59 + this.IsFinal.GetHashCode();
                if (this.IsPreFinal != null)
                    hashCode = hashCode * 59 + this.IsPreFinal.GetHashCode();
                if (this.IsPartOfCombinedEvent != null)
                    hashCode = hashCode * 59 + this.IsPartOfCombinedEvent.GetHashCode();
                // A list is hashed by folding its elements from 0 with the same multiply-by-59
                // step, counting a null element as 0, so the result depends on element order just
                // as SequenceEqual does. An empty list folds to 0 but still multiplies the running
                // hash by 59, while a null list is skipped. An empty list and a null list
                // therefore usually hash differently, which fits Equals treating them as unequal.
                if (this.PreviousPhases != null)
                    hashCode = hashCode * 59 + this.PreviousPhases.Aggregate(0, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.NextPhases != null)
                    hashCode = hashCode * 59 + this.NextPhases.Aggregate(0, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // string.GetHashCode follows ordinal equality, in line with the case-sensitive
                // string comparison in Equals. On .NET Core a string's hash varies between process
                // runs, so the combined result is only meaningful within one process.
                if (this.OdfQualificationCode != null)
                    hashCode = hashCode * 59 + this.OdfQualificationCode.GetHashCode();
                if (this.LastCompetitor != null)
                    hashCode = hashCode * 59 + this.LastCompetitor.GetHashCode();
                if (this.LastSplit != null)
                    hashCode = hashCode * 59 + this.LastSplit.GetHashCode();
                if (this.CurrentSplit != null)
                    hashCode = hashCode * 59 + this.CurrentSplit.GetHashCode();
                if (this.WindSpeed != null)
                    hashCode = hashCode * 59 + this.WindSpeed.GetHashCode();
                if (this.NoQualifiersByRank != null)
                    hashCode = hashCode * 59 + this.NoQualifiersByRank.GetHashCode();
                if (this.NoQualifiersByTime != null)
                    hashCode = hashCode * 59 + this.NoQualifiersByTime.GetHashCode();
                if (this.StartInLanes != null)
                    hashCode = hashCode * 59 + this.StartInLanes.GetHashCode();
                if (this.FirstLane != null)
                    hashCode = hashCode * 59 + this.FirstLane.GetHashCode();
                if (this.LastLane != null)
                    hashCode = hashCode * 59 + this.LastLane.GetHashCode();
                if (this.WithReactionTimes != null)
                    hashCode = hashCode * 59 + this.WithReactionTimes.GetHashCode();
                if (this.NoLaps != null)
                    hashCode = hashCode * 59 + this.NoLaps.GetHashCode();
                if (this.Distance != null)
                    hashCode = hashCode * 59 + this.Distance.GetHashCode();
                if (this.IsRoadRace != null)
                    hashCode = hashCode * 59 + this.IsRoadRace.GetHashCode();
                if (this.NoIntermediates != null)
                    hashCode = hashCode * 59 + this.NoIntermediates.GetHashCode();
                // Elements are hashed with their own GetHashCode, so the list part stays
                // consistent with SequenceEqual only as far as RaceIntermediateInformation's
                // Equals and GetHashCode agree with each other; the same holds for
                // AdvancePhaseInformation in the phase lists above.
                if (this.Intermediates != null)
                    hashCode = hashCode * 59 + this.Intermediates.Aggregate(0, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // Properties are settable and lists are held by reference, so the returned value
                // changes whenever a field or a list element changes; an instance used as a
                // dictionary key or set member must not be modified afterwards.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // The iterator yields nothing, so validation through IValidatableObject, for example
            // Validator.TryValidateObject, reports no errors for any instance, even one with every
            // property null. As an explicit interface implementation, it can only be called
            // through an IValidatableObject reference.
            yield break;
        }
    }
}
