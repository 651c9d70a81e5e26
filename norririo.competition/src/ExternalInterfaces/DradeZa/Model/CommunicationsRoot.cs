using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model 
{
    /// <summary>
    /// A CommunicationsRoot
    /// </summary>
    public class CommunicationsRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey</param>
        /// <param name="documentKeyType">documentKeyType</param>
        /// <param name="communications">communications</param>
        [JsonConstructorAttribute]
        public CommunicationsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<Communication>> communications = default)
        {
            // Each property has an Option that records whether it was ever set, so the converter
            // can leave untouched fields out of the output.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            CommunicationsOption = communications;
        }

        /// <summary>
        /// Used to track the state of DocumentKeyType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }

        /// <summary>
        /// The document key type - used to determine the content in DocumentKey
        /// </summary>
        /// <value>The document key type - used to determine the content in DocumentKey</value>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        /// <summary>
        /// Used to track the state of DocumentKey
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }

        /// <summary>
        /// Based on documentKeyType's value, this may contain an Effective target specifier or XOR a 24 base64-ish digit unique over all SiData4 reports.
        /// </summary>
        /// <value>Based on documentKeyType's value, this may contain an Effective target specifier or XOR a 24 base64-ish digit unique over all SiData4 reports.</value>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Communications
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<Communication>> CommunicationsOption { get; private set; }

        /// <summary>
        /// Gets or Sets Communications
        /// </summary>
        [JsonPropertyName("communications")]
        public List<Communication> Communications { get { return this.CommunicationsOption; } set { this.CommunicationsOption = new Option<List<Communication>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class CommunicationsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // Appends the list's type name, not its elements.
            sb.Append("  Communications: ").Append(Communications).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
#pragma warning disable 1591
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
#pragma warning restore 1591
        {
            // No rules are checked here; validation always succeeds.
            yield break;
        }
    }

}
