namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Data model for a document status entry. Every property is backed by an Option wrapper, so an
    /// unset field differs from one set to null, and the converter writes only set fields.
    /// </summary>
    public class DocumentStatus : System.ComponentModel.DataAnnotations.IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentStatus" /> class.
        /// </summary>
        [System.Text.Json.Serialization.JsonConstructor]
        public DocumentStatus(norririo.competition.ExternalInterfaces.DradeZa.Client.Option<DocumentType?> documentType = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> documentKey = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> path = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> audience = default, norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> checksum = default)
        {
            // Storing the Options exactly as passed keeps their set state. A default argument
            // stays unset and is left out when the object is written back.
            DocumentTypeOption = documentType;
            DocumentKeyOption = documentKey;
            PathOption = path;
            AudienceOption = audience;
            ChecksumOption = checksum;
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
        /// Used to track the state of Path
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> PathOption { get; private set; }

        /// <summary>
        /// Gets or Sets Path
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("path")]
        public string Path { get { return this.PathOption; } set { this.PathOption = new(value); } }
        /// <summary>
        /// Used to track the state of Audience
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> AudienceOption { get; private set; }

        /// <summary>
        /// Gets or Sets Audience
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("audience")]
        public string Audience { get { return this.AudienceOption; } set { this.AudienceOption = new(value); } }
        /// <summary>
        /// Used to track the state of Checksum
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> ChecksumOption { get; private set; }

        /// <summary>
        /// Gets or Sets Checksum
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("checksum")]
        public string Checksum { get { return this.ChecksumOption; } set { this.ChecksumOption = new(value); } }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The output is for diagnostics only. An unset or null field prints as an empty value
            // after its label, so it cannot be told apart from an empty string.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The label text here matches the class name and must be renamed along with the class.
            sb.Append("class DocumentStatus {\n");
            sb.Append("  DocumentType: ").Append(DocumentType).Append("\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  Path: ").Append(Path).Append("\n");
            sb.Append("  Audience: ").Append(Audience).Append("\n");
            sb.Append("  Checksum: ").Append(Checksum).Append("\n");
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
            // No rules are checked here, so validation always succeeds. Null and unset checks
            // happen only in the JSON converter.
            yield break;
        }
    }
}
