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
    /// RelatedTournamentNode
    /// </summary>
    [DataContract]
    public partial class RelatedTournamentNode : IEquatable<RelatedTournamentNode>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelatedTournamentNode" /> class.
        /// </summary>
        /// <param name="type">type.</param>
        /// <param name="index">index.</param>
        /// <param name="id">id.</param>
        public RelatedTournamentNode(TournamentNodeType type = default(TournamentNodeType), int? index = default(int?), string id = default(string))
        {
            // Index is nullable, so an absent index stays distinct from index 0.
            this.Type = type;
            this.Index = index;
            this.Id = id;
        }
        
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [DataMember(Name = "type", EmitDefaultValue = false)]
        public TournamentNodeType Type { get; set; }

        /// <summary>
        /// Gets or Sets Index
        /// </summary>
        [DataMember(Name = "index", EmitDefaultValue = false)]
        public int? Index { get; set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class RelatedTournamentNode {\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            // A null Index or Id prints nothing after its label.
            sb.Append("  Index: ").Append(Index).Append("\n");
            sb.Append("  Id: ").Append(Id).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // A null Index or Id is left out of the JSON. An Index of 0 is still written, because
            // the default of int? is null, not 0.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as RelatedTournamentNode);
        }

        /// <summary>
        /// Returns true if RelatedTournamentNode instances are equal
        /// </summary>
        /// <param name="input">Instance of RelatedTournamentNode to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RelatedTournamentNode input)
        {
            if (input == null)
                return false;

            // Index compares by value, and null equals only null. Id compares ordinally and
            // case-sensitively, so "a1" and "A1" count as different nodes.
            return 
                (
                    this.Type == input.Type ||
                    (this.Type != null &&
                    this.Type.Equals(input.Type))
                ) && 
                (
                    this.Index == input.Index ||
                    (this.Index != null &&
                    this.Index.Equals(input.Index))
                ) && 
                (
                    this.Id == input.Id ||
                    (this.Id != null &&
                    this.Id.Equals(input.Id))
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
                // Index contributes its own value as its hash. With only Index = 3 set, the result
                // is 41 * 59 + 3 = 2422.
                int hashCode = 41;
                if (this.Type != null)
                    hashCode = hashCode * 59 + this.Type.GetHashCode();
                if (this.Index != null)
                    hashCode = hashCode * 59 + this.Index.GetHashCode();
                if (this.Id != null)
                    hashCode = hashCode * 59 + this.Id.GetHashCode();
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
            // This method never reports an error. No range is enforced on Index, so negative
            // values pass.
            yield break;
        }
    }

}
