using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Reference to a tournament node. Id is a plain property, while Type and Index are
    /// Option-backed and so can be unset.
    /// </summary>
    public class RelatedTournamentNode : IValidatableObject
    {
        /// <summary>
        /// Id must be supplied to this constructor. Type and Index left at default stay unset.
        /// </summary>
        [JsonConstructorAttribute]
        public RelatedTournamentNode(string id, Option<TournamentNodeType?> type = default, Option<int?> index = default)
        {
            Id = id;
            TypeOption = type;
            IndexOption = index;
        }

        /// <summary>
        /// Creates an empty instance
        /// </summary>
        public RelatedTournamentNode()
        {
        }

        /// <summary>
        /// Setting Type, even to null, marks the value as set.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<TournamentNodeType?> TypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonPropertyName("type")]
        public TournamentNodeType? Type { get { return this.TypeOption; } set { this.TypeOption = new Option<TournamentNodeType?>(value); } }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonPropertyName("id")]
        public string Id { get; set; }

        /// <summary>
        /// Setting Index, even to null, marks the value as set.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<int?> IndexOption { get; private set; }
        /// <summary>
        /// Gets or Sets Index
        /// </summary>
        [JsonPropertyName("index")]
        public int? Index { get { return this.IndexOption; } set { this.IndexOption = new Option<int?>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null Id, Type or Index print as nothing.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("class RelatedTournamentNode {\n");
            stringBuilder.Append("  Id: ").Append(Id).Append("\n");
            stringBuilder.Append("  Type: ").Append(Type).Append("\n");
            stringBuilder.Append("  Index: ").Append(Index).Append("\n");
            stringBuilder.Append("}\n");
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No constraints are checked here, including none on Id.
            yield break;
        }
    }
}
