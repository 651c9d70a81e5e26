/*
 * Holds one result document as a serializable data object: a document key and its key type, an
 * event type, a result status, a list of related unit identifiers, four optional information
 * objects and four optional result lists. The constructor fills every property. ToJson turns the
 * object into indented JSON through Newtonsoft.Json, using the names from the DataMember
 * attributes, and ToString gives a readable text dump. Equals and GetHashCode walk the same
 * thirteen properties in the same order and treat lists by their elements rather than by
 * reference, which keeps the two in step for hash-based collections.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace IO.Swagger.Model {
    /// <summary>
    /// Because the class carries DataContract, Newtonsoft.Json serializes only members marked
    /// DataMember and uses their Name values as JSON keys. EmitDefaultValue=false leaves out any
    /// property holding its default, so null references and enum properties equal to their default
    /// value never appear in the output.
    /// </summary>
    [DataContract]
    public class RaceResultRoot : IEquatable<RaceResultRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaceResultRoot" /> class.
        /// </summary>
        /// <param name="documentKey">DocumentKey (required).</param>
        /// <param name="documentKeyType">DocumentKeyType (required).</param>
        /// <param name="eventType">EventType (required).</param>
        /// <param name="resultStatus">ResultStatus (required).</param>
        /// <param name="relatedUnits">RelatedUnits.</param>
        /// <param name="raceInformation">RaceInformation.</param>
        /// <param name="throwLongInformation">ThrowLongInformation.</param>
        /// <param name="heightInformation">HeightInformation.</param>
        /// <param name="combinedInformation">CombinedInformation.</param>
        /// <param name="raceResults">RaceResults.</param>
        /// <param name="throwLongResults">ThrowLongResults.</param>
        /// <param name="heightResults">HeightResults.</param>
        /// <param name="combinedResults">CombinedResults.</param>
        public RaceResultRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), AthEventType eventType = default(AthEventType), ResultStatus resultStatus = default(ResultStatus), List<string> relatedUnits = null, RaceInformation raceInformation = null, ThrowLongInformation throwLongInformation = null, HeightInformation heightInformation = null, CombinedInformation combinedInformation = null, List<RaceResult> raceResults = null, List<ThrowLongResult> throwLongResults = null, List<HeightResult> heightResults = null, List<CombinedResult> combinedResults = null)
        {
            // Every argument is stored exactly as passed, with no null checks, so the parameters
            // documented as required can still be null or default here. Calling the constructor
            // with no arguments yields an object whose properties would all be left out of the
            // JSON.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.EventType = eventType;
            this.ResultStatus = resultStatus;
            // Lists are assigned by reference, not copied, so a caller who later changes a passed
            // list also changes this object's equality and hash code.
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
        /// Gets or Sets DocumentKey
        /// </summary>
        [DataMember(Name="documentKey", EmitDefaultValue=false)]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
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
        /// Gets or Sets RelatedUnits
        /// </summary>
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
            // Each property gets one labelled line. StringBuilder.Append(object) writes nothing
            // for null, so an absent value shows as an empty label, and nested objects and lists
            // are written through their own ToString.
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
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Indented formatting only adds line breaks and spaces; which properties appear and
            // under what names follows the DataContract attributes on the class.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null both for a null argument and for an object of another type,
            // and the typed overload turns that null into false.
            return this.Equals(input as RaceResultRoot);
        }

        /// <summary>
        /// Returns true if RaceResultRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of RaceResultRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RaceResultRoot input)
        {
            // A null input is never equal, and returning here keeps the reads of input's
            // properties below from throwing.
            if (input == null)
                return false;

            // Each clause passes when == holds, which covers both sides being null, or when this
            // side is non-null and its Equals accepts the other side. For the string and enum
            // properties, == already compares values, so DocumentKey "A" against a separate "A"
            // passes at once, while null against "A" fails both branches. The Equals branch lets
            // the nested information objects compare through their own Equals. Lists also need
            // both sides non-null and use SequenceEqual, so the same elements in a different order
            // compare unequal.
            return 
                (
                    this.DocumentKey == input.DocumentKey ||
                    (this.DocumentKey != null &&
                    this.DocumentKey.Equals(input.DocumentKey))
                ) && 
                (
                    this.DocumentKeyType == input.DocumentKeyType ||
                    this.DocumentKeyType.Equals(input.DocumentKeyType)
                ) && 
                (
                    this.EventType == input.EventType ||
                    this.EventType.Equals(input.EventType)
                ) && 
                (
                    this.ResultStatus == input.ResultStatus ||
                    this.ResultStatus.Equals(input.ResultStatus)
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
            // The hash starts at 41, and each present property is folded in as hashCode * 59 + its
            // hash. Even with zero added, 41 multiplied by 59 passes int.MaxValue at the fifth
            // step (41 * 59^4 is 496,811,801, and one more factor exceeds it). Without unchecked,
            // a build with overflow checking turned on would throw there.
            unchecked // Overflow is fine, just wrap
            {
                int hashCode = 41;
                // A null property is skipped rather than added as zero. With a null DocumentKey,
                // the DocumentKeyType step therefore starts from 41 and gives 41 * 59 + its hash,
                // that is 2419 plus that hash.
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                // The three enum properties are always folded in, matching Equals, which compares
                // them with no null test because value types cannot be null.
                hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                hashCode = hashCode * 59 + this.EventType.GetHashCode();
                hashCode = hashCode * 59 + this.ResultStatus.GetHashCode();
                // Lists go through ListHash so the hash depends on their elements, as
                // SequenceEqual in Equals does; hashing the list reference would give two equal
                // documents different codes.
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
                // The result is built from settable properties. Changing any of them after the
                // object is put in a HashSet or used as a Dictionary key leaves it filed under the
                // old code, where lookups will not find it.
                return hashCode;
            }
        }

        /// <summary>
        /// Folds a list into one int with the same seed and factor as GetHashCode. It visits
        /// elements in list order, so the result agrees with the order-sensitive SequenceEqual. An
        /// empty list returns 41, and a list holding one null element returns 41 * 59 + 0 = 2419.
        /// </summary>
        private static int ListHash<T>(List<T> list)
        {
            unchecked
            {
                int hash = 41;
                // Null elements add 0 instead of calling GetHashCode on them, so lists with null
                // entries hash without throwing.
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
            // No rule is checked and the iterator yields nothing, so validation through
            // IValidatableObject reports no errors for this type, even when DocumentKey is null.
            yield break;
        }
    }
}
