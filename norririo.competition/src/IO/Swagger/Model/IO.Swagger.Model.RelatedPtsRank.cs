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
    /// RelatedPtsRank
    /// </summary>
    [DataContract]
    public partial class RelatedPtsRank : IEquatable<RelatedPtsRank>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedPtsRank" /> class.
        /// </summary>
        /// <param name="points">points.</param>
        /// <param name="pointsAfter">pointsAfter.</param>
        /// <param name="pointsBefore">pointsBefore.</param>
        /// <param name="rankAfter">rankAfter.</param>
        /// <param name="rankBefore">rankBefore.</param>
        /// <param name="rankAfterIsEqual">rankAfterIsEqual.</param>
        /// <param name="rankBeforeIsEqual">rankBeforeIsEqual.</param>
        public RelatedPtsRank(string points = default(string), string pointsAfter = default(string), string pointsBefore = default(string), string rankAfter = default(string), string rankBefore = default(string), bool? rankAfterIsEqual = default(bool?), bool? rankBeforeIsEqual = default(bool?))
        {
            // Points and ranks travel as strings, not numbers. Nothing here parses them, so any
            // text the service sends, empty text included, is kept as is. The two flags are
            // nullable, so "not sent" (null) stays distinct from false.
            this.Points = points;
            this.PointsAfter = pointsAfter;
            this.PointsBefore = pointsBefore;
            this.RankAfter = rankAfter;
            this.RankBefore = rankBefore;
            this.RankAfterIsEqual = rankAfterIsEqual;
            this.RankBeforeIsEqual = rankBeforeIsEqual;
        }
        
        /// <summary>
        /// Gets or Sets Points
        /// </summary>
        [DataMember(Name = "points", EmitDefaultValue = false)]
        public string Points { get; set; }

        /// <summary>
        /// Gets or Sets PointsAfter
        /// </summary>
        [DataMember(Name = "pointsAfter", EmitDefaultValue = false)]
        public string PointsAfter { get; set; }

        /// <summary>
        /// Gets or Sets PointsBefore
        /// </summary>
        [DataMember(Name = "pointsBefore", EmitDefaultValue = false)]
        public string PointsBefore { get; set; }

        /// <summary>
        /// Gets or Sets RankAfter
        /// </summary>
        [DataMember(Name = "rankAfter", EmitDefaultValue = false)]
        public string RankAfter { get; set; }

        /// <summary>
        /// Gets or Sets RankBefore
        /// </summary>
        [DataMember(Name = "rankBefore", EmitDefaultValue = false)]
        public string RankBefore { get; set; }

        /// <summary>
        /// Gets or Sets RankAfterIsEqual
        /// </summary>
        [DataMember(Name = "rankAfterIsEqual", EmitDefaultValue = false)]
        public bool? RankAfterIsEqual { get; set; }

        /// <summary>
        /// Gets or Sets RankBeforeIsEqual
        /// </summary>
        [DataMember(Name = "rankBeforeIsEqual", EmitDefaultValue = false)]
        public bool? RankBeforeIsEqual { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null member prints nothing after its label. A set flag prints as True or False.
            var sb = new StringBuilder();
            sb.Append("class RelatedPtsRank {\n");
            sb.Append("  Points: ").Append(Points).Append("\n");
            sb.Append("  PointsAfter: ").Append(PointsAfter).Append("\n");
            sb.Append("  PointsBefore: ").Append(PointsBefore).Append("\n");
            sb.Append("  RankAfter: ").Append(RankAfter).Append("\n");
            sb.Append("  RankBefore: ").Append(RankBefore).Append("\n");
            sb.Append("  RankAfterIsEqual: ").Append(RankAfterIsEqual).Append("\n");
            sb.Append("  RankBeforeIsEqual: ").Append(RankBeforeIsEqual).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Null members are left out of the JSON. A flag set to false is still written, because
            // EmitDefaultValue = false only skips the default of bool?, which is null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // An argument that is null or not a RelatedPtsRank gives false.
            return this.Equals(input as RelatedPtsRank);
        }

        /// <summary>
        /// Returns true if RelatedPtsRank instances are equal
        /// </summary>
        /// <param name="input">Instance of RelatedPtsRank to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RelatedPtsRank input)
        {
            if (input == null)
                return false;

            // Strings compare ordinally as text. So "1" and "01", or "5" and "5.0", are unequal
            // even though they read as the same number. For the flags, null equals only null, so
            // null and false differ.
            return 
                (
                    this.Points == input.Points ||
                    (this.Points != null &&
                    this.Points.Equals(input.Points))
                ) && 
                (
                    this.PointsAfter == input.PointsAfter ||
                    (this.PointsAfter != null &&
                    this.PointsAfter.Equals(input.PointsAfter))
                ) && 
                (
                    this.PointsBefore == input.PointsBefore ||
                    (this.PointsBefore != null &&
                    this.PointsBefore.Equals(input.PointsBefore))
                ) && 
                (
                    this.RankAfter == input.RankAfter ||
                    (this.RankAfter != null &&
                    this.RankAfter.Equals(input.RankAfter))
                ) && 
                (
                    this.RankBefore == input.RankBefore ||
                    (this.RankBefore != null &&
                    this.RankBefore.Equals(input.RankBefore))
                ) && 
                (
                    this.RankAfterIsEqual == input.RankAfterIsEqual ||
                    (this.RankAfterIsEqual != null &&
                    this.RankAfterIsEqual.Equals(input.RankAfterIsEqual))
                ) && 
                (
                    this.RankBeforeIsEqual == input.RankBeforeIsEqual ||
                    (this.RankBeforeIsEqual != null &&
                    this.RankBeforeIsEqual.Equals(input.RankBeforeIsEqual))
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
                // The hash starts at 41, multiplies by 59 for each member, and skips null members.
                // A bool hashes to 1 for true and 0 for false. An instance with only
                // RankAfterIsEqual = true hashes to 41 * 59 + 1 = 2420; with only false it hashes
                // to 2419. With every member null it is 41.
                int hashCode = 41;
                if (this.Points != null)
                    hashCode = hashCode * 59 + this.Points.GetHashCode();
                if (this.PointsAfter != null)
                    hashCode = hashCode * 59 + this.PointsAfter.GetHashCode();
                if (this.PointsBefore != null)
                    hashCode = hashCode * 59 + this.PointsBefore.GetHashCode();
                if (this.RankAfter != null)
                    hashCode = hashCode * 59 + this.RankAfter.GetHashCode();
                if (this.RankBefore != null)
                    hashCode = hashCode * 59 + this.RankBefore.GetHashCode();
                if (this.RankAfterIsEqual != null)
                    hashCode = hashCode * 59 + this.RankAfterIsEqual.GetHashCode();
                if (this.RankBeforeIsEqual != null)
                    hashCode = hashCode * 59 + this.RankBeforeIsEqual.GetHashCode();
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
            // This method never reports an error. Nothing checks that points or ranks are numeric,
            // or that the before and after values agree with each other.
            yield break;
        }
    }

}
