/*
 * Holds one medal standings document as seven optional properties, each kept in an Option wrapper
 * that records whether the property was set, separately from its value. The constructor stores the
 * wrappers it is given. Each plain property reads its value out of its wrapper, and assigning to
 * it replaces the wrapper with a new one. ToString renders the plain values, and validation adds
 * no rules of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public class MedalStandingsRoot : IValidatableObject
    {
        /// <summary>
        /// Stores each argument unchanged, so whether a property counts as set depends on the
        /// Option the caller passes, not on its value. An argument the caller leaves out stays at
        /// its default.
        /// </summary>
        [JsonConstructor]
        public MedalStandingsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<string> rankingCode = default, Option<ResultStatus?> resultStatus = default, Option<List<RelatedTournamentNode>> relatedNodes = default, Option<RankingInformation> rankingInformation = default, Option<List<RankingResult>> rankingResults = default)
        {
            DocumentKeyOption= documentKey;
            DocumentKeyTypeOption= documentKeyType;
            RankingCodeOption= rankingCode;
            ResultStatusOption= resultStatus;
            RelatedNodesOption= relatedNodes;
            RankingInformationOption= rankingInformation;
            RankingResultsOption= rankingResults;
        }

        /// <summary>
        /// The Option form is hidden from JSON and from editor listings, and the nullable
        /// DocumentKeyType below is the serialized form of the same state. Because the setter is
        /// private, callers change it only through that property or the constructor.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        /// <summary>
        /// Same pairing for resultStatus. Reading the plain property converts the wrapper back to a
        /// nullable enum, and any assignment, including null, swaps in a new wrapper instead of
        /// changing the old one.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ResultStatus?> ResultStatusOption { get; private set; }
        /// <summary>
        /// Gets or Sets ResultStatus
        /// </summary>
        [JsonPropertyName("resultStatus")]
        public ResultStatus? ResultStatus { get { return this.ResultStatusOption; } set { this.ResultStatusOption = new Option<ResultStatus?>(value); } }

        /// <summary>
        /// Assigning null to DocumentKey still replaces the wrapper, so a null set here is held as
        /// a wrapped null and does not fall back to the default Option.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankingCodeOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingCode
        /// </summary>
        [JsonPropertyName("rankingCode")]
        public string RankingCode { get { return this.RankingCodeOption; } set { this.RankingCodeOption = new Option<string>(value); } }

        /// <summary>
        /// The list properties follow the same pattern. Only the wrapper is replaced on assignment,
        /// and the list handed in becomes the stored value.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RelatedTournamentNode>> RelatedNodesOption { get; private set; }
        /// <summary>
        /// Gets or Sets RelatedNodes
        /// </summary>
        [JsonPropertyName("relatedNodes")]
        public List<RelatedTournamentNode> RelatedNodes { get { return this.RelatedNodesOption; } set { this.RelatedNodesOption = new Option<List<RelatedTournamentNode>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RankingInformation> RankingInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingInformation
        /// </summary>
        [JsonPropertyName("rankingInformation")]
        public RankingInformation RankingInformation { get { return this.RankingInformationOption; } set { this.RankingInformationOption = new Option<RankingInformation>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RankingResult>> RankingResultsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingResults
        /// </summary>
        [JsonPropertyName("rankingResults")]
        public List<RankingResult> RankingResults { get { return this.RankingResultsOption; } set { this.RankingResultsOption = new Option<List<RankingResult>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each line appends one plain property. A null value leaves only the label, enum
            // values print their names, and the two lists print through List<T>.ToString, which
            // gives the type name rather than the items.
            StringBuilder sb = new StringBuilder();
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
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No property rules are checked here, so validating an instance always yields an empty
            // result sequence.
            yield break;
        }
    }
}
