using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// PlacingTableRoot
    /// </summary>
    public class PlacingTableRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlacingTableRoot" /> class.
        /// </summary>
        /// <param name="documentKey">Unique form identifier of the report. Used for authorization.</param>
        /// <param name="documentKeyType">Type of the document key.</param>
        /// <param name="rankingCode">IOC or IPC NOC code as defined in the Oay ticker specification (required).</param>
        /// <param name="resultStatus">General status of this tournament.</param>
        /// <param name="relatedNodes">List of event and phases of this tournament (required).</param>
        /// <param name="rankingInformation">rankingInformation</param>
        /// <param name="rankingResults">List of placings (required).</param>
        [JsonConstructorAttribute]
        public PlacingTableRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<string> rankingCode = default, Option<System.Nullable<ResultStatus>> resultStatus = default, Option<List<RelatedTournamentNode>> relatedNodes = default, Option<RankingInformation> rankingInformation = default, Option<List<RankingResult>> rankingResults = default)
        {
            // Each value is stored as an Option, so a property that was never set is told apart
            // from one set to null, and only set properties are written back out.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            RankingCodeOption = rankingCode;
            ResultStatusOption = resultStatus;
            RelatedNodesOption = relatedNodes;
            RankingInformationOption = rankingInformation;
            RankingResultsOption = rankingResults;
        }
        
        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Type of the document key.
        /// </summary>
        /// <value>Type of the document key.</value>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new(value);}}

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<System.Nullable<ResultStatus>> ResultStatusOption { get; private set; }
        /// <summary>
        /// General status of this tournament
        /// </summary>
        /// <value>General status of this tournament</value>
        [JsonPropertyName("resultStatus")]
        public System.Nullable<ResultStatus> ResultStatus { get { return this.ResultStatusOption;  } set { this.ResultStatusOption = new(value); } }

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Unique form identifier of the report. Used for authorization.
        /// </summary>
        /// <value>Unique form identifier of the report. Used for authorization.</value>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new(value); } }

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> RankingCodeOption { get; private set; }
        /// <summary>
        /// IOC or IPC NOC code as defined in the Oay ticker specification
        /// </summary>
        /// <value>IOC or IPC NOC code as defined in the Oay ticker specification</value>
        [JsonPropertyName("rankingCode")]
        public string RankingCode { get { return this.RankingCodeOption;  } set { this.RankingCodeOption = new(value); } }

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RelatedTournamentNode>> RelatedNodesOption { get; private set; }
        /// <summary>
        /// List of event and phases of this tournament
        /// </summary>
        /// <value>List of event and phases of this tournament</value>
        [JsonPropertyName("relatedNodes")]
        public List<RelatedTournamentNode> RelatedNodes { get { return this.RelatedNodesOption;  } set { this.RelatedNodesOption = new(value); } }

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<RankingInformation> RankingInformationOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankingInformation
        /// </summary>
        [JsonPropertyName("rankingInformation")]
        public RankingInformation RankingInformation { get { return this.RankingInformationOption; } set { this.RankingInformationOption = new(value); } }

        /// <summary>
        /// Used to track if the property is set (even if null).
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RankingResult>> RankingResultsOption { get; private set; }
        /// <summary>
        /// List of placings
        /// </summary>
        /// <value>List of placings</value>
        [JsonPropertyName("rankingResults")]
        public List<RankingResult> RankingResults { get { return this.RankingResultsOption;  } set { this.RankingResultsOption = new(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The lists and the ranking information are appended through their own ToString, so
            // unless those types override it, their type names appear instead of their contents.
            StringBuilder sb = new StringBuilder();
            sb.Append("class PlacingTableRoot {\n");
            // Properties print in declaration order, which differs from the order of the
            // properties in the class body.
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
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No property-level rules are checked here; required and non-null checks happen only
            // in the JSON converter.
            yield break;
        }
    }
}
