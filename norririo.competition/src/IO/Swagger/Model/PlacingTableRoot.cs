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
    /// PlacingTableRoot
    /// </summary>
    [DataContract]
    public class PlacingTableRoot :  IEquatable<PlacingTableRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlacingTableRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="rankingCode">rankingCode.</param>
        /// <param name="resultStatus">resultStatus.</param>
        /// <param name="relatedNodes">relatedNodes.</param>
        /// <param name="rankingInformation">rankingInformation.</param>
        /// <param name="rankingResults">rankingResults.</param>
        public PlacingTableRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), string rankingCode = null, ResultStatus resultStatus = default(ResultStatus), List<RelatedTournamentNode> relatedNodes = null, RankingInformation rankingInformation = null, List<RankingResult> rankingResults = null)
        {
            // Each argument is optional. DocumentKeyType and ResultStatus take their type's
            // default value when omitted, and the rest are null. Lists and RankingInformation are
            // kept by reference, so changes made through the caller's copy show up here.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.RankingCode = rankingCode;
            this.ResultStatus = resultStatus;
            this.RelatedNodes = relatedNodes;
            this.RankingInformation = rankingInformation;
            this.RankingResults = rankingResults;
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
        /// Gets or Sets RankingCode
        /// </summary>
        [DataMember(Name="rankingCode", EmitDefaultValue=false)]
        public string RankingCode { get; set; }

        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [DataMember(Name="resultStatus", EmitDefaultValue=false)]
        public ResultStatus ResultStatus { get; set; }

        /// <summary>
        /// Gets or Sets RelatedNodes
        /// </summary>
        [DataMember(Name="relatedNodes", EmitDefaultValue=false)]
        public List<RelatedTournamentNode> RelatedNodes { get; set; }

        /// <summary>
        /// Gets or Sets RankingInformation
        /// </summary>
        [DataMember(Name="rankingInformation", EmitDefaultValue=false)]
        public RankingInformation RankingInformation { get; set; }

        /// <summary>
        /// Gets or Sets RankingResults
        /// </summary>
        [DataMember(Name="rankingResults", EmitDefaultValue=false)]
        public List<RankingResult> RankingResults { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class PlacingTableRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  RankingCode: ").Append(RankingCode).Append("\n");
            sb.Append("  ResultStatus: ").Append(ResultStatus).Append("\n");
            sb.Append("  RelatedNodes: ").Append(RelatedNodes).Append("\n");
            sb.Append("  RankingInformation: ").Append(RankingInformation).Append("\n");
            sb.Append("  RankingResults: ").Append(RankingResults).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Only DataMember properties are written, under names such as "rankingCode". Null
            // members are dropped, and DocumentKeyType and ResultStatus are dropped while they
            // equal their default value.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The cast rejects a PlacingsRoot even when every member matches, so the two types
            // never compare equal to each other.
            return this.Equals(input as PlacingTableRoot);
        }

        /// <summary>
        /// Returns true if PlacingTableRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of PlacingTableRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(PlacingTableRoot input)
        {
            // A null argument is never equal.
            if (input == null)
                return false;

            // String members are compared ordinally and case-sensitively. The two lists must match
            // element by element in the same order, and null versus empty counts as a difference.
            // The first member that differs ends the check.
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
                    this.RankingCode == input.RankingCode ||
                    (this.RankingCode != null &&
                    this.RankingCode.Equals(input.RankingCode))
                ) && 
                (
                    this.ResultStatus == input.ResultStatus ||
                    (this.ResultStatus != null &&
                    this.ResultStatus.Equals(input.ResultStatus))
                ) && 
                (
                    this.RelatedNodes == input.RelatedNodes ||
                    this.RelatedNodes != null &&
                    input.RelatedNodes != null &&
                    this.RelatedNodes.SequenceEqual(input.RelatedNodes)
                ) && 
                (
                    this.RankingInformation == input.RankingInformation ||
                    (this.RankingInformation != null &&
                    this.RankingInformation.Equals(input.RankingInformation))
                ) && 
                (
                    this.RankingResults == input.RankingResults ||
                    this.RankingResults != null &&
                    input.RankingResults != null &&
                    this.RankingResults.SequenceEqual(input.RankingResults)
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
                // Non-null members are folded as hash * 59 + memberHash in declaration order,
                // wrapping on overflow. With DocumentKey hash h1 and RankingCode hash h2, the
                // result is (2419 + h1) * 59 + h2 = 142721 + 59 * h1 + h2. A skipped null leaves
                // the running value unchanged.
                int hashCode = 41;
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.RankingCode != null)
                    hashCode = hashCode * 59 + this.RankingCode.GetHashCode();
                if (this.ResultStatus != null)
                    hashCode = hashCode * 59 + this.ResultStatus.GetHashCode();
                if (this.RelatedNodes != null)
                    hashCode = hashCode * 59 + this.RelatedNodes.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.RankingInformation != null)
                    hashCode = hashCode * 59 + this.RankingInformation.GetHashCode();
                if (this.RankingResults != null)
                    hashCode = hashCode * 59 + this.RankingResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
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
