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
    /// PdfDocumentUpdateNotificationDto
    /// </summary>
    [DataContract]
    public class PdfDocumentUpdateNotificationDto :  IEquatable<PdfDocumentUpdateNotificationDto>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocumentUpdateNotificationDto" /> class.
        /// </summary>
        /// <param name="compId">compId.</param>
        /// <param name="documentType">documentType.</param>
        /// <param name="documentKey">documentKey.</param>
        public PdfDocumentUpdateNotificationDto(string compId = null, string documentType = null, string documentKey = null)
        {
            // All three values are optional strings, stored as given.
            this.CompId = compId;
            this.DocumentType = documentType;
            this.DocumentKey = documentKey;
        }
        
        /// <summary>
        /// Gets or Sets CompId
        /// </summary>
        [DataMember(Name="compId", EmitDefaultValue=false)]
        public string CompId { get; set; }

        /// <summary>
        /// Gets or Sets DocumentType
        /// </summary>
        [DataMember(Name="documentType", EmitDefaultValue=false)]
        public string DocumentType { get; set; }

        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [DataMember(Name="documentKey", EmitDefaultValue=false)]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PdfDocumentUpdateNotificationDto {\n");
            // A null value appends nothing, so it shows as an empty field after its label.
            sb.Append("  CompId: ").Append(CompId).Append("\n");
            sb.Append("  DocumentType: ").Append(DocumentType).Append("\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Keys are "compId", "documentType" and "documentKey". Null values are omitted, so a
            // notification holding only CompId serialises to a single property.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Another type, or null, fails the cast and compares unequal.
            return this.Equals(input as PdfDocumentUpdateNotificationDto);
        }

        /// <summary>
        /// Returns true if PdfDocumentUpdateNotificationDto instances are equal
        /// </summary>
        /// <param name="input">Instance of PdfDocumentUpdateNotificationDto to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PdfDocumentUpdateNotificationDto input)
        {
            // A null argument is never equal.
            if (input == null)
                return false;

            // String Equals here is ordinal and case-sensitive, so two document types that differ
            // only in letter case are unequal.
            return 
                (
                    this.CompId == input.CompId ||
                    (this.CompId != null &&
                    this.CompId.Equals(input.CompId))
                ) && 
                (
                    this.DocumentType == input.DocumentType ||
                    (this.DocumentType != null &&
                    this.DocumentType.Equals(input.DocumentType))
                ) && 
                (
                    this.DocumentKey == input.DocumentKey ||
                    (this.DocumentKey != null &&
                    this.DocumentKey.Equals(input.DocumentKey))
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
                // With all three set to hashes a, b and c: ((41 * 59 + a) * 59 + b) * 59 + c =
                // 8420539 + 3481a + 59b + c, wrapping on overflow. A null value is skipped, not
                // counted as zero.
                int hashCode = 41;
                if (this.CompId != null)
                    hashCode = hashCode * 59 + this.CompId.GetHashCode();
                if (this.DocumentType != null)
                    hashCode = hashCode * 59 + this.DocumentType.GetHashCode();
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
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
