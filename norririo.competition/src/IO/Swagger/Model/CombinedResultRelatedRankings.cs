using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// CombinedResultRelatedRankings
    /// </summary>
    [DataContract]
    public class CombinedResultRelatedRankings : IEquatable<CombinedResultRelatedRankings>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedResultRelatedRankings" /> class.
        /// </summary>
        /// <param name="cOMBINED">COMBINED.</param>
        /// <param name="cUP">CUP.</param>
        /// <param name="rAZA">RAZA.</param>
        /// <param name="lEAGUE">LEAGUE.</param>
        public CombinedResultRelatedRankings(RelatedPtsRank cOMBINED = null, RelatedPtsRank cUP = null, RelatedPtsRank rAZA = null, RelatedPtsRank lEAGUE = null)
        {
            // All four rankings are optional and kept by reference. Any left null is skipped in
            // equality, hashing and JSON, where the keys stay upper case exactly as COMBINED, CUP,
            // RAZA and LEAGUE.
            this.COMBINED = cOMBINED;
            this.CUP = cUP;
            this.RAZA = rAZA;
            this.LEAGUE = lEAGUE;
        }

        /// <summary>
        /// Gets or Sets COMBINED
        /// </summary>
        [DataMember(Name="COMBINED", EmitDefaultValue=false)]
        public RelatedPtsRank COMBINED { get; set; }

        /// <summary>
        /// Gets or Sets CUP
        /// </summary>
        [DataMember(Name="CUP", EmitDefaultValue=false)]
        public RelatedPtsRank CUP { get; set; }

        /// <summary>
        /// Gets or Sets RAZA
        /// </summary>
        [DataMember(Name="RAZA", EmitDefaultValue=false)]
        public RelatedPtsRank RAZA { get; set; }

        /// <summary>
        /// Gets or Sets LEAGUE
        /// </summary>
        [DataMember(Name="LEAGUE", EmitDefaultValue=false)]
        public RelatedPtsRank LEAGUE { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class CombinedResultRelatedRankings {\n");
            // A null ranking prints nothing after its label. A set one prints through the ToString
            // of RelatedPtsRank.
            sb.Append("  COMBINED: ").Append(COMBINED).Append("\n");
            sb.Append("  CUP: ").Append(CUP).Append("\n");
            sb.Append("  RAZA: ").Append(RAZA).Append("\n");
            sb.Append("  LEAGUE: ").Append(LEAGUE).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // EmitDefaultValue=false drops null rankings, so an instance with none set serialises
            // as {}.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any other type turns into null through the cast and so compares unequal.
            return this.Equals(input as CombinedResultRelatedRankings);
        }

        /// <summary>
        /// Returns true if CombinedResultRelatedRankings instances are equal
        /// </summary>
        /// <param name="input">Instance of CombinedResultRelatedRankings to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CombinedResultRelatedRankings input)
        {
            if (input == null)
                return false;

            // A ranking matches when both sides are null or the same instance, or when this side's
            // RelatedPtsRank.Equals accepts the other. A null ranking never matches a set one.
            return 
                (
                    this.COMBINED == input.COMBINED ||
                    (this.COMBINED != null &&
                    this.COMBINED.Equals(input.COMBINED))
                ) && 
                (
                    this.CUP == input.CUP ||
                    (this.CUP != null &&
                    this.CUP.Equals(input.CUP))
                ) && 
                (
                    this.RAZA == input.RAZA ||
                    (this.RAZA != null &&
                    this.RAZA.Equals(input.RAZA))
                ) && 
                (
                    this.LEAGUE == input.LEAGUE ||
                    (this.LEAGUE != null &&
                    this.LEAGUE.Equals(input.LEAGUE))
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
                // Same 41-then-times-59 fold as CombinedResult, with null entries skipped without
                // a multiply. With only CUP set to a value hashing to 3 the result is 41 * 59 + 3
                // = 2422. Only COMBINED set to that value gives the same 2422.
                int hashCode = 41;
                if (this.COMBINED != null)
                    hashCode = (hashCode * 59) + this.COMBINED.GetHashCode();
                if (this.CUP != null)
                    hashCode = (hashCode * 59) + this.CUP.GetHashCode();
                if (this.RAZA != null)
                    hashCode = (hashCode * 59) + this.RAZA.GetHashCode();
                if (this.LEAGUE != null)
                    hashCode = (hashCode * 59) + this.LEAGUE.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Never yields a result, so any combination of set and null rankings passes.
            yield break;
        }
    }

}
