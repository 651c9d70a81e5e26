using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Each property is backed by an Option, so the converter can tell a field that was never given
    /// from one given as null.
    /// </summary>
    public class CompetitionsRoot : IValidatableObject
    {
        /// <summary>
        /// Every argument defaults to unset, so leaving one out keeps that field out of the
        /// serialized output.
        /// </summary>
        [JsonConstructor]
        public CompetitionsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<Competition>> competitions = default)
        {
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            CompetitionsOption = competitions;
        }

        /// <summary>
        /// Gets or Sets DocumentKeyType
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
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets Competitions
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<Competition>> CompetitionsOption { get; private set; }
        /// <summary>
        /// Gets or Sets Competitions
        /// </summary>
        [JsonPropertyName("competitions")]
        public List<Competition> Competitions { get { return this.CompetitionsOption; } set { this.CompetitionsOption = new Option<List<Competition>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class CompetitionsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // Appends the list's type name, not its items.
            sb.Append("  Competitions: ").Append(Competitions).Append("\n");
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
            // No rules are checked; every instance passes validation.
            yield break;
        }
    }
}
