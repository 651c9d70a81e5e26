namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Notification that a document for a competition changed. It uses the same set and unset
    /// tracking as DocumentStatus, and the converter writes only set fields.
    /// </summary>
    public class DocumentUpdateNotificationDto : System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentUpdateNotificationDto" /> class.
        /// </summary>
        [System.Text.Json.Serialization.JsonConstructor]
        public DocumentUpdateNotificationDto(norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> compId = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<DocumentType?> documentType = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> documentKey = default)
        {
            // The Options are stored exactly as passed. Fields left at default stay unset and are
            // not serialized.
            CompIdOption = compId;
            DocumentTypeOption = documentType;
            DocumentKeyOption = documentKey;
        }

        /// <summary>
        /// Used to track the state of DocumentType
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<DocumentType?> DocumentTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets DocumentType
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("documentType")]
        public DocumentType? DocumentType { get { return this.DocumentTypeOption; } set { this.DocumentTypeOption = new(value); } }
        /// <summary>
        /// Used to track the state of CompId
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> CompIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets CompId
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("compId")]
        public string CompId { get { return this.CompIdOption; } set { this.CompIdOption = new(value); } }
        /// <summary>
        /// Used to track the state of DocumentKey
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> DocumentKeyOption { get; private set; }

        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new(value); } }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The output is for diagnostics only. Unset and null fields print as empty values.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append("class DocumentUpdateNotificationDto {\n");
            sb.Append("  CompId: ").Append(CompId).Append("\n");
            sb.Append("  DocumentType: ").Append(DocumentType).Append("\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("}\n");

            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> System.ComponentModel.DataAnnotations.IValidatableObject.Validate(System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            // No rules are checked here. All null checks happen in the JSON converter.
            yield break;
        }
    }
}
