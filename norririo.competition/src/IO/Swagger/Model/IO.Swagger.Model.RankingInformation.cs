using System;
using System.Text;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    /// <summary>
    /// Both counts are nullable, so an unset count is null rather than 0 and is left out of the
    /// JSON. Details is kept by reference as passed.
    /// </summary>
    [DataContract]
    public class RankingInformation : IEquatable<RankingInformation>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RankingInformation" /> class.
        /// </summary>
        /// <param name="after">After.</param>
        /// <param name="of">Of.</param>
        /// <param name="details">Details.</param>
        public RankingInformation(int? after = null, int? of = null, Dictionary<string, string> details = null)
        {
            this.After = after;
            this.Of = of;
            this.Details = details;
        }
        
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
        /// Gets or Sets Details
        /// </summary>
        [DataMember(Name="details", EmitDefaultValue=false)]
        public Dictionary<string, string> Details { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class RankingInformation {\n");
            sb.Append("  After: ").Append(After).Append("\n");
            sb.Append("  Of: ").Append(Of).Append("\n");
            // Details prints as its dictionary type name, not its entries.
            sb.Append("  Details: ").Append(Details).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as RankingInformation);
        }

        /// <summary>
        /// Returns true if RankingInformation instances are equal
        /// </summary>
        /// <param name="input">Instance of RankingInformation to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RankingInformation input)
        {
            if (input == null)
                return false;

            // Details is compared as a sequence of key/value pairs in enumeration order, so the
            // key and the value must both match at each position. A null dictionary equals only
            // another null one.
            return 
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
                    this.Details == input.Details ||
                    this.Details != null &&
                    input.Details != null &&
                    this.Details.SequenceEqual(input.Details)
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
                // Worked example: After = 3 with Of and Details null gives 41 * 59 + 3 = 2422.
                // Because null members are skipped, After = null with Of = 3 also gives 2422.
                int hashCode = 41;
                if (this.After != null)
                    hashCode = hashCode * 59 + this.After.GetHashCode();
                if (this.Of != null)
                    hashCode = hashCode * 59 + this.Of.GetHashCode();
                if (this.Details != null)
                    foreach (var pair in this.Details)
                    {
                        hashCode = hashCode * 59 + pair.Key.GetHashCode();
                        if (pair.Value != null)
                            hashCode = hashCode * 59 + pair.Value.GetHashCode();
                    }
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
            // Yields nothing, so validation always passes, and no range is imposed on After or Of.
            yield break;
        }
    }
}
