using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// MedalStandingsRoot
    /// </summary>
    [DataContract]
    public class MedalStandingsRoot :  IEquatable<MedalStandingsRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MedalStandingsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">DocumentKey.</param>
        /// <param name="documentKeyType">DocumentKeyType.</param>
        /// <param name="rankingCode">RankingCode.</param>
        /// <param name="resultStatus">ResultStatus.</param>
        /// <param name="relatedNodes">RelatedNodes.</param>
        /// <param name="rankingInformation">RankingInformation.</param>
        /// <param name="rankingResults">RankingResults.</param>
        public MedalStandingsRoot(string documentKey = null, DocumentKeyType documentKeyType = default(DocumentKeyType), string rankingCode = null, ResultStatus resultStatus = default(ResultStatus), List<RelatedTournamentNode> relatedNodes = null, RankingInformation rankingInformation = null, List<RankingResult> rankingResults = null)
        {
            // Arguments are stored as given, with no checks. The lists are kept by reference, so
            // later changes made through the caller's list show up in this instance and in its
            // equality result.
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
            sb.Append("class MedalStandingsRoot {\n");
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
            // Newtonsoft.Json honours the DataContract and DataMember attributes, so only the
            // marked properties are written, under their camelCase names. EmitDefaultValue=false
            // leaves out null references and enums left at their default value.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A MedallistsRoot with the same fields still becomes null through the cast and
            // compares unequal, so the two types never match each other here.
            return this.Equals(input as MedalStandingsRoot);
        }

        /// <summary>
        /// Returns true if MedalStandingsRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of MedalStandingsRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(MedalStandingsRoot input)
        {
            // A null argument is never equal, even to an instance whose fields are all null.
            if (input == null)
                return false;

            // Strings and nested objects match when both are null or when Equals agrees. Lists
            // match only when both are null or both hold equal elements in the same order. So a
            // null list and an empty list differ, and so do the same results in another order.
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
                    this.RankingCode == input.RankingCode ||
                    (this.RankingCode != null &&
                    this.RankingCode.Equals(input.RankingCode))
                ) && 
                (
                    this.ResultStatus == input.ResultStatus ||
                    this.ResultStatus.Equals(input.ResultStatus)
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
                // The seed is 41 and the multiplier is 59, and each present field folds in as hash
                // * 59 + fieldHash. With every reference null and both enum hashes 0, the result
                // is 41 * 59 * 59 = 142721.
                int hashCode = 41;
                // Null references are skipped rather than folded in as 0, so the fields after them
                // are mixed in at an earlier step.
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.RankingCode != null)
                    hashCode = hashCode * 59 + this.RankingCode.GetHashCode();
                hashCode = hashCode * 59 + this.ResultStatus.GetHashCode();
                if (this.RelatedNodes != null)
                    hashCode = hashCode * 59 + this.RelatedNodes.Aggregate(17, (h, n) => h * 59 + (n != null ? n.GetHashCode() : 0));
                if (this.RankingInformation != null)
                    hashCode = hashCode * 59 + this.RankingInformation.GetHashCode();
                if (this.RankingResults != null)
                    hashCode = hashCode * 59 + this.RankingResults.Aggregate(17, (h, r) => h * 59 + (r != null ? r.GetHashCode() : 0));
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
            // Yields an empty sequence, so every instance passes this check whatever its contents.
            yield break;
        }
    }
}
