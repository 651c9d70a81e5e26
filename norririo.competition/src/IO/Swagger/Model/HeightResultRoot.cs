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
    /// Root element to hold the object tree.
    /// </summary>
    [DataContract]
    public class HeightResultRoot :  IEquatable<HeightResultRoot>, IValidatableObject
    { 

        /// <summary>
        /// Initializes a new instance of the <see cref="HeightResultRoot" /> class.
        /// </summary>
        /// <param name="documentKey">Key uniquely identifying this file and the corresponding communication chain..</param>
        /// <param name="documentKeyType">Information about the creator of documentKey..</param>
        /// <param name="eventType">eventType.</param>
        /// <param name="resultStatus">resultStatus.</param>
        /// <param name="relatedUnits">Units which are referenced by this message..</param>
        /// <param name="raceInformation">raceInformation.</param>
        /// <param name="throwLongInformation">throwLongInformation.</param>
        /// <param name="heightInformation">heightInformation.</param>
        /// <param name="combinedInformation">combinedInformation.</param>
        /// <param name="raceResults">raceResults.</param>
        /// <param name="throwLongResults">throwLongResults.</param>
        /// <param name="heightResults">heightResults.</param>
        /// <param name="combinedResults">combinedResults.</param>
        public HeightResultRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), AthEventType eventType = default(AthEventType), ResultStatus resultStatus = default(ResultStatus), List<string> relatedUnits = null, RaceInformation raceInformation = null, ThrowLongInformation throwLongInformation = null, HeightInformation heightInformation = null, CombinedInformation combinedInformation = null, List<RaceResult> raceResults = null, List<ThrowLongResult> throwLongResults = null, List<HeightResult> heightResults = null, List<CombinedResult> combinedResults = null)
        {
            // Every argument is optional, so a bare new HeightResultRoot() leaves the string, list
            // and information members null and the other three at their type's default. Lists are
            // stored as the same instances the caller passed, so the caller's later edits to them
            // show through here.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.EventType = eventType;
            this.ResultStatus = resultStatus;
            this.RelatedUnits = relatedUnits;
            this.RaceInformation = raceInformation;
            this.ThrowLongInformation = throwLongInformation;
            this.HeightInformation = heightInformation;
            this.CombinedInformation = combinedInformation;
            this.RaceResults = raceResults;
            this.ThrowLongResults = throwLongResults;
            this.HeightResults = heightResults;
            this.CombinedResults = combinedResults;
        }
        
        /// <summary>
        /// Key uniquely identifying this file and the corresponding communication chain.
        /// </summary>
        /// <value>Key uniquely identifying this file and the corresponding communication chain.</value>
        [DataMember(Name="documentKey", EmitDefaultValue=false)]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Information about the creator of documentKey.
        /// </summary>
        /// <value>Information about the creator of documentKey.</value>
        [DataMember(Name="documentKeyType", EmitDefaultValue=false)]
        public DocumentKeyType DocumentKeyType { get; set; }

        /// <summary>
        /// Gets or Sets EventType
        /// </summary>
        [DataMember(Name="eventType", EmitDefaultValue=false)]
        public AthEventType EventType { get; set; }

        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [DataMember(Name="resultStatus", EmitDefaultValue=false)]
        public ResultStatus ResultStatus { get; set; }

        /// <summary>
        /// Units which are referenced by this message.
        /// </summary>
        /// <value>Units which are referenced by this message.</value>
        [DataMember(Name="relatedUnits", EmitDefaultValue=false)]
        public List<string> RelatedUnits { get; set; }

        /// <summary>
        /// Gets or Sets RaceInformation
        /// </summary>
        [DataMember(Name="raceInformation", EmitDefaultValue=false)]
        public RaceInformation RaceInformation { get; set; }

        /// <summary>
        /// Gets or Sets ThrowLongInformation
        /// </summary>
        [DataMember(Name="throwLongInformation", EmitDefaultValue=false)]
        public ThrowLongInformation ThrowLongInformation { get; set; }

        /// <summary>
        /// Gets or Sets HeightInformation
        /// </summary>
        [DataMember(Name="heightInformation", EmitDefaultValue=false)]
        public HeightInformation HeightInformation { get; set; }

        /// <summary>
        /// Gets or Sets CombinedInformation
        /// </summary>
        [DataMember(Name="combinedInformation", EmitDefaultValue=false)]
        public CombinedInformation CombinedInformation { get; set; }

        /// <summary>
        /// Gets or Sets RaceResults
        /// </summary>
        [DataMember(Name="raceResults", EmitDefaultValue=false)]
        public List<RaceResult> RaceResults { get; set; }

        /// <summary>
        /// Gets or Sets ThrowLongResults
        /// </summary>
        [DataMember(Name="throwLongResults", EmitDefaultValue=false)]
        public List<ThrowLongResult> ThrowLongResults { get; set; }

        /// <summary>
        /// Gets or Sets HeightResults
        /// </summary>
        [DataMember(Name="heightResults", EmitDefaultValue=false)]
        public List<HeightResult> HeightResults { get; set; }

        /// <summary>
        /// Gets or Sets CombinedResults
        /// </summary>
        [DataMember(Name="combinedResults", EmitDefaultValue=false)]
        public List<CombinedResult> CombinedResults { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This text is for debugging. A null member prints nothing after its label, a list
            // prints its type name rather than its items, and nested information objects print
            // through their own ToString.
            var sb = new StringBuilder();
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
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json honours the DataContract and DataMember attributes. Only DataMember
            // members are written, under the camelCase names given there. EmitDefaultValue=false
            // leaves out any member holding null or its type's default, so unset members are
            // absent from the output rather than written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for anything that is not a HeightResultRoot, so the typed
            // overload returns false for it.
            return this.Equals(input as HeightResultRoot);
        }

        /// <summary>
        /// Returns true if HeightResultRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of HeightResultRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(HeightResultRoot input)
        {
            // A null argument is never equal. The same reference is not short-cut and still goes
            // through the full member comparison below.
            if (input == null)
                return false;

            // Member-wise value equality. Scalar and nested members match when both are null or
            // Equals holds, and strings compare ordinally and case-sensitively. Lists match only
            // when both are null, or both hold equal items in the same order. A null list never
            // equals an empty one, and reordering HeightResults makes two otherwise identical
            // roots unequal.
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
            unchecked // Overflow is fine, just wrap
            {
                // Members are mixed in a fixed order with seed 41 and multiplier 59, and a null
                // member is skipped rather than mixed in. With only DocumentKey set, to a string
                // whose hash is h, the result is 41 * 59 + h = 2419 + h.
                int hashCode = 41;
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.EventType != null)
                    hashCode = hashCode * 59 + this.EventType.GetHashCode();
                if (this.ResultStatus != null)
                    hashCode = hashCode * 59 + this.ResultStatus.GetHashCode();
                if (this.RelatedUnits != null)
                    hashCode = hashCode * 59 + ListHash(this.RelatedUnits);
                if (this.RaceInformation != null)
                    hashCode = hashCode * 59 + this.RaceInformation.GetHashCode();
                if (this.ThrowLongInformation != null)
                    hashCode = hashCode * 59 + this.ThrowLongInformation.GetHashCode();
                if (this.HeightInformation != null)
                    hashCode = hashCode * 59 + this.HeightInformation.GetHashCode();
                if (this.CombinedInformation != null)
                    hashCode = hashCode * 59 + this.CombinedInformation.GetHashCode();
                if (this.RaceResults != null)
                    hashCode = hashCode * 59 + ListHash(this.RaceResults);
                if (this.ThrowLongResults != null)
                    hashCode = hashCode * 59 + ListHash(this.ThrowLongResults);
                if (this.HeightResults != null)
                    hashCode = hashCode * 59 + ListHash(this.HeightResults);
                if (this.CombinedResults != null)
                    hashCode = hashCode * 59 + ListHash(this.CombinedResults);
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
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here: the sequence is always empty, so this object adds no
            // errors when validated through IValidatableObject.
            yield break;
        }
    }

}
