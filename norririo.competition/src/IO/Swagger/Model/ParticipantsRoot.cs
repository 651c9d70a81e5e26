using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using SwaggerDateConverter = IO.Swagger.Client.SwaggerDateConverter;

namespace IO.Swagger.Model
{
    /// <summary>
    /// ParticipantsRoot
    /// </summary>
    [DataContract]
    public class ParticipantsRoot :  IEquatable<ParticipantsRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParticipantsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="athletes">athletes.</param>
        /// <param name="teams">teams.</param>
        /// <param name="guides">guides.</param>
        public ParticipantsRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), List<AthleteParticipant> athletes = null, List<TeamParticipant> teams = null, List<GuideParticipant> guides = null)
        {
            // All five arguments are optional, and the three lists are stored by reference, not
            // copied. Later changes made through the caller's list show up here.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.Athletes = athletes;
            this.Teams = teams;
            this.Guides = guides;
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
        /// Gets or Sets Athletes
        /// </summary>
        [DataMember(Name="athletes", EmitDefaultValue=false)]
        public List<AthleteParticipant> Athletes { get; set; }

        /// <summary>
        /// Gets or Sets Teams
        /// </summary>
        [DataMember(Name="teams", EmitDefaultValue=false)]
        public List<TeamParticipant> Teams { get; set; }

        /// <summary>
        /// Gets or Sets Guides
        /// </summary>
        [DataMember(Name="guides", EmitDefaultValue=false)]
        public List<GuideParticipant> Guides { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class ParticipantsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // This line and the two after it print each list's type name, since List<T> keeps
            // object's ToString. The participants themselves are not listed.
            sb.Append("  Athletes: ").Append(Athletes).Append("\n");
            sb.Append("  Teams: ").Append(Teams).Append("\n");
            sb.Append("  Guides: ").Append(Guides).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Output uses the DataMember names, e.g. "athletes" and "guides". Null lists are
            // dropped, and DocumentKeyType is dropped while it has its default value.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Objects of another type, or null, fail the cast and compare unequal.
            return this.Equals(input as ParticipantsRoot);
        }

        /// <summary>
        /// Returns true if ParticipantsRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of ParticipantsRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ParticipantsRoot input)
        {
            // A null argument is never equal.
            if (input == null)
                return false;

            // Each list is compared with SequenceEqual, so length, order and each element's Equals
            // must all agree. [A, B] and [B, A] are unequal. A null list never equals an empty
            // one. DocumentKey comparison is ordinal and case-sensitive.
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
                    this.Athletes == input.Athletes ||
                    this.Athletes != null &&
                    input.Athletes != null &&
                    this.Athletes.SequenceEqual(input.Athletes)
                ) && 
                (
                    this.Teams == input.Teams ||
                    this.Teams != null &&
                    input.Teams != null &&
                    this.Teams.SequenceEqual(input.Teams)
                ) && 
                (
                    this.Guides == input.Guides ||
                    this.Guides != null &&
                    input.Guides != null &&
                    this.Guides.SequenceEqual(input.Guides)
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
                // Members are folded in declaration order as hash * 59 + memberHash, skipping
                // nulls. With DocumentKey hash h1 and Athletes hash h2 set: (41 * 59 + h1) * 59 +
                // h2 = 142721 + 59 * h1 + h2, wrapping on overflow.
                int hashCode = 41;
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.Athletes != null)
                    hashCode = hashCode * 59 + this.Athletes.Aggregate(0, (h, x) => h * 59 + (x == null ? 0 : x.GetHashCode()));
                if (this.Teams != null)
                    hashCode = hashCode * 59 + this.Teams.Aggregate(0, (h, x) => h * 59 + (x == null ? 0 : x.GetHashCode()));
                if (this.Guides != null)
                    hashCode = hashCode * 59 + this.Guides.Aggregate(0, (h, x) => h * 59 + (x == null ? 0 : x.GetHashCode()));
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
            // No rule is checked here, so every instance passes this method.
            yield break;
        }
    }
}
