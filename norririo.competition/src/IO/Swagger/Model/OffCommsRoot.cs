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
    /// OffCommsRoot
    /// </summary>
    [DataContract]
    public class OffCommsRoot :  IEquatable<OffCommsRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OffCommsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="communications">communications.</param>
        public OffCommsRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), List<Communication> communications = null)
        {
            // The list is kept by reference. Entries the caller adds or removes later also change
            // what this object prints, serialises and compares equal to.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.Communications = communications;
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
        /// Gets or Sets Communications
        /// </summary>
        [DataMember(Name="communications", EmitDefaultValue=false)]
        public List<Communication> Communications { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class OffCommsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // List<T> does not override ToString, so this line prints the list's type name, not
            // the communications in it.
            sb.Append("  Communications: ").Append(Communications).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Keys come from the DataMember names, e.g. "documentKey". A null key or a null list
            // is omitted, and DocumentKeyType is omitted while it holds its type's default value.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            return this.Equals(input as OffCommsRoot);
        }

        /// <summary>
        /// Returns true if OffCommsRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of OffCommsRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(OffCommsRoot input)
        {
            // A null argument is always unequal, whatever this instance holds.
            if (input == null)
                return false;

            // DocumentKey is compared with string Equals, which is ordinal and case-sensitive.
            // Communications must match element by element in the same order, so a null list and
            // an empty list compare unequal.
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
                    this.Communications == input.Communications ||
                    this.Communications != null &&
                    input.Communications != null &&
                    this.Communications.SequenceEqual(input.Communications)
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
                // With only DocumentKey set, the result is 41 * 59 + h = 2419 + h, where h is the
                // key's string hash.
                int hashCode = 41;
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.Communications != null)
                    foreach (var communication in this.Communications)
                        hashCode = hashCode * 59 + (communication == null ? 0 : communication.GetHashCode());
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
