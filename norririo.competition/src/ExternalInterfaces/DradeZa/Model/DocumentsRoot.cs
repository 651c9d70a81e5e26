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
    /// The list is backed by an Option, so an absent list is kept apart from a list that was set.
    /// </summary>
    public class DocumentsRoot : IValidatableObject
    {
        /// <summary>
        /// The argument defaults to unset, so a root built with no list writes no documents
        /// property.
        /// </summary>
        [JsonConstructor]
        public DocumentsRoot(Option<List<DocumentStatus>> documents = default)
        {
            DocumentsOption = documents;
        }

        /// <summary>
        /// Gets or Sets Documents
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<DocumentStatus>> DocumentsOption { get; private set; }
        /// <summary>
        /// Gets or Sets Documents
        /// </summary>
        [JsonPropertyName("documents")]
        public List<DocumentStatus> Documents { get { return this.DocumentsOption; } set { this.DocumentsOption = new Option<List<DocumentStatus>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class DocumentsRoot {\n");
            // Appends the list's type name, not its items.
            sb.Append("  Documents: ").Append(Documents).Append("\n");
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
