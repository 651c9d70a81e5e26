/*
 * Holds eighteen values as a plain data object that callers fill through the constructor, through
 * setters or through a serializer, and then render, compare or hash. Every member except
 * ScheduleStatus is a nullable value, a list or a string, so a field with no data stays null
 * instead of taking a default. ToString and ToJson render the current state, while Equals and
 * GetHashCode both walk every member in the same order. The two must stay in step: a member added
 * to one needs the matching step in the other, and list members go through ListHash so that lists
 * equal by SequenceEqual also hash alike.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
namespace IO.Swagger.Model
{
    /// <summary>
    /// Because the class carries DataContract, serializers that honour these attributes, Json.NET
    /// in ToJson among them, write only DataMember-marked members and use the camelCase names given
    /// there, such as "startTime", rather than the property names.
    /// </summary>
    [DataContract]
    public class HeightInformation :  IEquatable<HeightInformation>, IValidatableObject, BasicDradeZaInformation
    { 
        
        /// <summary>
        /// Initializes a new instance of the <see cref="HeightInformation" /> class.
        /// </summary>
        /// <param name="startTime">StartTime.</param>
        /// <param name="endTime">EndTime.</param>
        /// <param name="after">After.</param>
        /// <param name="of">Of.</param>
        /// <param name="scheduleStatus">ScheduleStatus.</param>
        /// <param name="isFinal">IsFinal.</param>
        /// <param name="isPreFinal">IsPreFinal.</param>
        /// <param name="isPartOfCombinedEvent">IsPartOfCombinedEvent.</param>
        /// <param name="previousPhases">PreviousPhases.</param>
        /// <param name="nextPhases">NextPhases.</param>
        /// <param name="odfQualificationCode">OdfQualificationCode.</param>
        /// <param name="lastCompetitor">LastCompetitor.</param>
        /// <param name="currentCompetitor">CurrentCompetitor.</param>
        /// <param name="nextCompetitor">NextCompetitor.</param>
        /// <param name="noRounds">NoRounds.</param>
        /// <param name="heightTable">HeightTable.</param>
        /// <param name="qualificationPerformance">QualificationPerformance.</param>
        /// <param name="noQualifiers">NoQualifiers.</param>
        public HeightInformation(DateTime? startTime = null, DateTime? endTime = null, int? after = null, int? of = null, TournamentNodeStatus scheduleStatus = default(TournamentNodeStatus), bool? isFinal = null, bool? isPreFinal = null, bool? isPartOfCombinedEvent = null, List<AdvancePhaseInformation> previousPhases = null, List<AdvancePhaseInformation> nextPhases = null, string odfQualificationCode = null, List<HeightAttemptIndex> lastCompetitor = null, List<HeightAttemptIndex> currentCompetitor = null, List<HeightAttemptIndex> nextCompetitor = null, int? noRounds = null, List<string> heightTable = null, string qualificationPerformance = null, int? noQualifiers = null)
        {
            // Every parameter is optional, so callers name only the fields they have. No value is
            // checked here, and each list is stored as the same reference the caller passed, so
            // later changes the caller makes to that list show through this object and change its
            // Equals and GetHashCode results.
            this.StartTime = startTime;
            this.EndTime = endTime;
            this.After = after;
            this.Of = of;
            // ScheduleStatus defaults to default(TournamentNodeStatus) rather than null, and it is
            // the one member that Equals and GetHashCode use without a null check.
            this.ScheduleStatus = scheduleStatus;
            this.IsFinal = isFinal;
            this.IsPreFinal = isPreFinal;
            this.IsPartOfCombinedEvent = isPartOfCombinedEvent;
            this.PreviousPhases = previousPhases;
            this.NextPhases = nextPhases;
            this.OdfQualificationCode = odfQualificationCode;
            this.LastCompetitor = lastCompetitor;
            this.CurrentCompetitor = currentCompetitor;
            this.NextCompetitor = nextCompetitor;
            this.NoRounds = noRounds;
            this.HeightTable = heightTable;
            this.QualificationPerformance = qualificationPerformance;
            this.NoQualifiers = noQualifiers;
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
        public List<HeightAttemptIndex> LastCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets CurrentCompetitor
        /// </summary>
        [DataMember(Name="currentCompetitor", EmitDefaultValue=false)]
        public List<HeightAttemptIndex> CurrentCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets NextCompetitor
        /// </summary>
        [DataMember(Name="nextCompetitor", EmitDefaultValue=false)]
        public List<HeightAttemptIndex> NextCompetitor { get; set; }

        /// <summary>
        /// Gets or Sets NoRounds
        /// </summary>
        [DataMember(Name="noRounds", EmitDefaultValue=false)]
        public int? NoRounds { get; set; }

        /// <summary>
        /// Gets or Sets HeightTable
        /// </summary>
        [DataMember(Name="heightTable", EmitDefaultValue=false)]
        public List<string> HeightTable { get; set; }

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
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a multi-line text dump with one "  Name: value" line per member, in
            // declaration order. A null nullable or string appends nothing, so a missing StartTime
            // prints as "  StartTime: " with an empty value.
            var sb = new StringBuilder();
            sb.Append("class HeightInformation {\n");
            sb.Append("  StartTime: ").Append(StartTime).Append("\n");
            sb.Append("  EndTime: ").Append(EndTime).Append("\n");
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            sb.Append("  ScheduleStatus: ").Append(ScheduleStatus).Append("\n");
            sb.Append("  IsFinal: ").Append(IsFinal).Append("\n");
            sb.Append("  IsPreFinal: ").Append(IsPreFinal).Append("\n");
            sb.Append("  IsPartOfCombinedEvent: ").Append(IsPartOfCombinedEvent).Append("\n");
            // List members are appended through their own ToString, which for List<T> gives the
            // type name rather than the elements, so two lists with different contents print alike
            // here. ToJson shows the contents.
            sb.Append("  PreviousPhases: ").Append(PreviousPhases).Append("\n");
            sb.Append("  NextPhases: ").Append(NextPhases).Append("\n");
            sb.Append("  OdfQualificationCode: ").Append(OdfQualificationCode).Append("\n");
            sb.Append("  LastCompetitor: ").Append(LastCompetitor).Append("\n");
            sb.Append("  CurrentCompetitor: ").Append(CurrentCompetitor).Append("\n");
            sb.Append("  NextCompetitor: ").Append(NextCompetitor).Append("\n");
            sb.Append("  NoRounds: ").Append(NoRounds).Append("\n");
            sb.Append("  HeightTable: ").Append(HeightTable).Append("\n");
            sb.Append("  QualificationPerformance: ").Append(QualificationPerformance).Append("\n");
            sb.Append("  NoQualifiers: ").Append(NoQualifiers).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Indented Json.NET output whose keys are the DataMember names. EmitDefaultValue=false
            // drops null members from the output rather than writing them as null. Since the
            // method is virtual, a subclass can replace this output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The `as` cast yields null when input is null or is not a HeightInformation (a
            // subclass instance still passes), and the typed overload turns that null into false
            // instead of throwing.
            return this.Equals(input as HeightInformation);
        }

        /// <summary>
        /// Returns true if HeightInformation instances are equal
        /// </summary>
        /// <param name="input">Instance of HeightInformation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(HeightInformation input)
        {
            // Returning false here means a.Equals(null) is false, and the member tests below can
            // read input's properties without a null check.
            if (input == null)
                return false;

            // Each member test first tries ==, which for nullable values is true when both are
            // null or both hold the same value, for strings is ordinal, case-sensitive equality,
            // and for lists is true only for the same reference. Otherwise a list matches only
            // when both sides are non-null and SequenceEqual finds the same elements in the same
            // order by each element's Equals. So [a, b] vs [b, a] is unequal, null vs an empty
            // list is unequal, and two separate empty lists are equal. The && chain stops at the
            // first mismatch.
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
                    this.HeightTable == input.HeightTable ||
                    this.HeightTable != null &&
                    input.HeightTable != null &&
                    this.HeightTable.SequenceEqual(input.HeightTable)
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
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Multiplying by 59 across eighteen members soon passes int range, and unchecked makes
            // it wrap rather than throw OverflowException when the project compiles with overflow
            // checking on. Only agreement between equal objects matters, so wrapped values serve
            // as well.
            unchecked // Overflow is fine, just wrap
            {
                // Members are folded in declaration order as hashCode * 59 + memberHash, starting
                // from 41. A null member is skipped and leaves hashCode unchanged, so with
                // StartTime, EndTime, After and Of all null, hashCode is still 41 when
                // ScheduleStatus is added. Order matters: swapping the values of After and Of
                // changes the result.
                int hashCode = 41;
                if (this.StartTime != null)
                    hashCode = hashCode * 59 + this.StartTime.GetHashCode();
                if (this.EndTime != null)
                    hashCode = hashCode * 59 + this.EndTime.GetHashCode();
                if (this.After != null)
                    hashCode = hashCode * 59 + this.After.GetHashCode();
                if (this.Of != null)
                    hashCode = hashCode * 59 + this.Of.GetHashCode();
                // ScheduleStatus is always folded in, matching Equals, which compares it without a
                // null branch.
                hashCode = hashCode * 59 + this.ScheduleStatus.GetHashCode();
                if (this.IsFinal != null)
                    hashCode = hashCode * 59 + this.IsFinal.GetHashCode();
                if (this.IsPreFinal != null)
                    hashCode = hashCode * 59 + this.IsPreFinal.GetHashCode();
                if (this.IsPartOfCombinedEvent != null)
                    hashCode = hashCode * 59 + this.IsPartOfCombinedEvent.GetHashCode();
                // Lists go through ListHash rather than List<T>.GetHashCode, which depends on the
                // list's identity and not its contents. Equals treats two distinct lists with the
                // same elements as equal, so their hashes must match. Because the hash follows the
                // current members and list contents, an instance used as a dictionary key or set
                // element should not be changed while stored, or it can no longer be found.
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
                if (this.HeightTable != null)
                    hashCode = hashCode * 59 + ListHash(this.HeightTable);
                if (this.QualificationPerformance != null)
                    hashCode = hashCode * 59 + this.QualificationPerformance.GetHashCode();
                if (this.NoQualifiers != null)
                    hashCode = hashCode * 59 + this.NoQualifiers.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Applies the same 41/59 scheme to the elements in list order, with a null element
        /// counting as 0. An empty list gives 41, and a list holding one null gives 41 * 59 + 0 =
        /// 2419. So a null member, which is skipped, and an empty list, which adds 41, usually hash
        /// differently, just as Equals treats them as unequal.
        /// </summary>
        private static int ListHash<T>(List<T> list)
        {
            unchecked
            {
                int h = 41;
                // Called only after the caller's null check, so list is never null here.
                // Enumerating throws InvalidOperationException if another thread changes the list
                // during the loop.
                foreach (var item in list)
                    h = h * 59 + (item == null ? 0 : item.GetHashCode());
                return h;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked. The empty sequence means Validator and other
            // IValidatableObject callers accept every instance, even one whose members are all
            // null. As an explicit interface implementation, it is reachable only through an
            // IValidatableObject reference.
            yield break;
        }
    }
}
