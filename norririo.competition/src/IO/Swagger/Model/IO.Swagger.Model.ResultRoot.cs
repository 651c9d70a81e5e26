/*
 * Holds one result document: its key and key type, the event type, the result status, a list of
 * related unit strings, four information objects and four result lists. Every member is optional,
 * and nothing here checks that the filled-in information or result members fit the event type.
 * Equals compares the members one by one, matching lists element by element in order. GetHashCode
 * folds the same members in the same order with a 41/59 multiply-and-add scheme. ToString and
 * ToJson give text forms for logging or transport, and Validate reports no errors.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ResultRoot
    /// </summary>
    [DataContract]
    public partial class ResultRoot : IEquatable<ResultRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResultRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="eventType">eventType.</param>
        /// <param name="resultStatus">resultStatus.</param>
        /// <param name="relatedUnits">relatedUnits.</param>
        /// <param name="raceInformation">raceInformation.</param>
        /// <param name="throwLongInformation">throwLongInformation.</param>
        /// <param name="heightInformation">heightInformation.</param>
        /// <param name="combinedInformation">combinedInformation.</param>
        /// <param name="raceResults">raceResults.</param>
        /// <param name="throwLongResults">throwLongResults.</param>
        /// <param name="heightResults">heightResults.</param>
        /// <param name="combinedResults">combinedResults.</param>
        public ResultRoot(string documentKey = default(string), DocumentKeyType documentKeyType = default(DocumentKeyType), AthEventType eventType = default(AthEventType), ResultStatus resultStatus = default(ResultStatus), List<string> relatedUnits = default(List<string>), RaceInformation raceInformation = default(RaceInformation), ThrowLongInformation throwLongInformation = default(ThrowLongInformation), HeightInformation heightInformation = default(HeightInformation), CombinedInformation combinedInformation = default(CombinedInformation), List<RaceResult> raceResults = default(List<RaceResult>), List<ThrowLongResult> throwLongResults = default(List<ThrowLongResult>), List<HeightResult> heightResults = default(List<HeightResult>), List<CombinedResult> combinedResults = default(List<CombinedResult>))
        {
            // Each argument is stored as given, with no null checks and no defaults filled in. Any
            // argument left out stays at default for its type, which is null for the string and
            // list parameters.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.EventType = eventType;
            this.ResultStatus = resultStatus;
            // The list reference is kept, not copied, so later changes the caller makes to the
            // passed list also show through this object and change its equality and hash.
            this.RelatedUnits = relatedUnits;
            // Four information slots follow. Each is assigned on its own, so any number of them,
            // from none to all four, can be set at once.
            this.RaceInformation = raceInformation;
            this.ThrowLongInformation = throwLongInformation;
            this.HeightInformation = heightInformation;
            this.CombinedInformation = combinedInformation;
            // The four result lists are also kept by reference, in the same way as RelatedUnits,
            // and may be null or empty independently of each other.
            this.RaceResults = raceResults;
            this.ThrowLongResults = throwLongResults;
            this.HeightResults = heightResults;
            this.CombinedResults = combinedResults;
        }
        
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [DataMember(Name = "documentKey", EmitDefaultValue = false)]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [DataMember(Name = "documentKeyType", EmitDefaultValue = false)]
        public DocumentKeyType DocumentKeyType { get; set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [DataMember(Name = "eventType", EmitDefaultValue = false)]
        public AthEventType EventType { get; set; }

        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [DataMember(Name = "resultStatus", EmitDefaultValue = false)]
        public ResultStatus ResultStatus { get; set; }

        /// <summary>
        /// Gets or Sets RelatedUnits
        /// </summary>
        [DataMember(Name = "relatedUnits", EmitDefaultValue = false)]
        public List<string> RelatedUnits { get; set; }

        /// <summary>
        /// Gets or Sets RaceInformation
        /// </summary>
        [DataMember(Name = "raceInformation", EmitDefaultValue = false)]
        public RaceInformation RaceInformation { get; set; }

        /// <summary>
        /// Gets or Sets ThrowLongInformation
        /// </summary>
        [DataMember(Name = "throwLongInformation", EmitDefaultValue = false)]
        public ThrowLongInformation ThrowLongInformation { get; set; }

        /// <summary>
        /// Gets or Sets HeightInformation
        /// </summary>
        [DataMember(Name = "heightInformation", EmitDefaultValue = false)]
        public HeightInformation HeightInformation { get; set; }

        /// <summary>
        /// Gets or Sets CombinedInformation
        /// </summary>
        [DataMember(Name = "combinedInformation", EmitDefaultValue = false)]
        public CombinedInformation CombinedInformation { get; set; }

        /// <summary>
        /// Gets or Sets RaceResults
        /// </summary>
        [DataMember(Name = "raceResults", EmitDefaultValue = false)]
        public List<RaceResult> RaceResults { get; set; }

        /// <summary>
        /// Gets or Sets ThrowLongResults
        /// </summary>
        [DataMember(Name = "throwLongResults", EmitDefaultValue = false)]
        public List<ThrowLongResult> ThrowLongResults { get; set; }

        /// <summary>
        /// Gets or Sets HeightResults
        /// </summary>
        [DataMember(Name = "heightResults", EmitDefaultValue = false)]
        public List<HeightResult> HeightResults { get; set; }

        /// <summary>
        /// Gets or Sets CombinedResults
        /// </summary>
        [DataMember(Name = "combinedResults", EmitDefaultValue = false)]
        public List<CombinedResult> CombinedResults { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a block with a header line, one two-space-indented "Name: value" line per
            // member in declaration order, and a closing brace, every line ending in "\n".
            var sb = new StringBuilder();
            sb.Append("class ResultRoot {\n");
            // A null member appends nothing after the label, so it prints as an empty value, for
            // example "  DocumentKey: ".
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  EventType: ").Append(EventType).Append("\n");
            sb.Append("  ResultStatus: ").Append(ResultStatus).Append("\n");
            // List members print through List<T>.ToString, which gives the list's type name and
            // not its elements, so this text never shows list contents; use ToJson to see them.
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
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Serializes with Newtonsoft.Json, indented. Json.NET reads the
            // DataContract/DataMember attributes, so property names come out in the camelCase
            // given in Name, and members with EmitDefaultValue = false are left out while they
            // hold their default value. The method is virtual, so a subclass can change the
            // output.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast turns null or any object that is not a ResultRoot into null, and the
            // typed overload then returns false, so such comparisons are never equal.
            return this.Equals(input as ResultRoot);
        }

        /// <summary>
        /// Returns true if ResultRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of ResultRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ResultRoot input)
        {
            // A null argument is never equal; this itself can't be null inside an instance method.
            if (input == null)
                return false;

            // For a single-value member, the pair counts as equal when == holds (the same
            // reference, or both null) or when this side is non-null and its Equals accepts the
            // other side. List members instead need both sides non-null and SequenceEqual: the
            // same count and pairwise-equal elements in the same order. For example, a null
            // RaceResults against an empty list is unequal, and lists [a, b] and [b, a] are
            // unequal. The && chain stops at the first member that differs.
            return 
                (
                    this.DocumentKey == input.DocumentKey ||
                    (this.DocumentKey != null &&
                    this.DocumentKey.Equals(input.DocumentKey))
                ) && 
                (
                    this.DocumentKeyType == input.DocumentKeyType ||
                    (this.DocumentKeyType != null &&
                    this.DocumentKeyType.Equals(input.DocumentKeyType))
                ) && 
                (
                    this.EventType == input.EventType ||
                    (this.EventType != null &&
                    this.EventType.Equals(input.EventType))
                ) && 
                (
                    this.ResultStatus == input.ResultStatus ||
                    (this.ResultStatus != null &&
                    this.ResultStatus.Equals(input.ResultStatus))
                ) && 
                (
                    this.RelatedUnits == input.RelatedUnits ||
                    this.RelatedUnits != null &&
                    input.RelatedUnits != null &&
                    this.RelatedUnits.SequenceEqual(input.RelatedUnits)
                ) && 
                (
                    this.RaceInformation == input.RaceInformation ||
                    (this.RaceInformation != null &&
                    this.RaceInformation.Equals(input.RaceInformation))
                ) && 
                (
                    this.ThrowLongInformation == input.ThrowLongInformation ||
                    (this.ThrowLongInformation != null &&
                    this.ThrowLongInformation.Equals(input.ThrowLongInformation))
                ) && 
                (
                    this.HeightInformation == input.HeightInformation ||
                    (this.HeightInformation != null &&
                    this.HeightInformation.Equals(input.HeightInformation))
                ) && 
                (
                    this.CombinedInformation == input.CombinedInformation ||
                    (this.CombinedInformation != null &&
                    this.CombinedInformation.Equals(input.CombinedInformation))
                ) && 
                (
                    this.RaceResults == input.RaceResults ||
                    this.RaceResults != null &&
                    input.RaceResults != null &&
                    this.RaceResults.SequenceEqual(input.RaceResults)
                ) && 
                (
                    this.ThrowLongResults == input.ThrowLongResults ||
                    this.ThrowLongResults != null &&
                    input.ThrowLongResults != null &&
                    this.ThrowLongResults.SequenceEqual(input.ThrowLongResults)
                ) && 
                (
                    this.HeightResults == input.HeightResults ||
                    this.HeightResults != null &&
                    input.HeightResults != null &&
                    this.HeightResults.SequenceEqual(input.HeightResults)
                ) && 
                (
                    this.CombinedResults == input.CombinedResults ||
                    this.CombinedResults != null &&
                    input.CombinedResults != null &&
                    this.CombinedResults.SequenceEqual(input.CombinedResults)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The unchecked block lets the repeated multiply-and-add wrap around on int overflow
            // instead of throwing when the project builds with overflow checking on.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, and each non-null member multiplies the running value by
                // 59 and adds its own hash. With only DocumentKey set to a string whose hash is h,
                // the result is 41 * 59 + h = 2419 + h.
                int hashCode = 41;
                // A null member is skipped entirely rather than adding zero, so an instance with
                // every member null hashes to exactly 41.
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.EventType != null)
                    hashCode = hashCode * 59 + this.EventType.GetHashCode();
                if (this.ResultStatus != null)
                    hashCode = hashCode * 59 + this.ResultStatus.GetHashCode();
                // The list hash is folded over its elements in order with the same 41/59 scheme,
                // so element order matters, as it does for SequenceEqual in Equals. Null elements
                // count as 0. An empty list folds to 41, and a list holding one null element folds
                // to 41 * 59 + 0 = 2419.
                if (this.RelatedUnits != null)
                    hashCode = hashCode * 59 + this.RelatedUnits.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // Each information object adds its own GetHashCode, so its equality and hash rules
                // carry through to this object.
                if (this.RaceInformation != null)
                    hashCode = hashCode * 59 + this.RaceInformation.GetHashCode();
                if (this.ThrowLongInformation != null)
                    hashCode = hashCode * 59 + this.ThrowLongInformation.GetHashCode();
                if (this.HeightInformation != null)
                    hashCode = hashCode * 59 + this.HeightInformation.GetHashCode();
                if (this.CombinedInformation != null)
                    hashCode = hashCode * 59 + this.CombinedInformation.GetHashCode();
                // Each result list is folded the same way as RelatedUnits, so two instances that
                // Equals accepts produce the same contribution here as long as the element types
                // keep their Equals and GetHashCode consistent.
                if (this.RaceResults != null)
                    hashCode = hashCode * 59 + this.RaceResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.ThrowLongResults != null)
                    hashCode = hashCode * 59 + this.ThrowLongResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.HeightResults != null)
                    hashCode = hashCode * 59 + this.HeightResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.CombinedResults != null)
                    hashCode = hashCode * 59 + this.CombinedResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // The wrapped value is returned as is and may be negative.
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
            // Yields no results, so this method adds no validation errors whatever the members
            // hold, including nulls and empty lists.
            yield break;
        }
    }

}
