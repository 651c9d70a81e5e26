using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.Text;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Request body for the official communications document; each member is held in an Option so a
    /// property that was never set can be told apart from one set to null, and only set properties
    /// are written.
    /// </summary>
    public class OffCommsRoot : IValidatableObject
    {
            /// <summary>
            /// Initializes a new instance of the <see cref="OffCommsRoot" /> class.
            /// </summary>
            /// <param name="documentKey">documentKey.</param>
            /// <param name="documentKeyType">documentKeyType.</param>
            /// <param name="communications">communications.</param>
        [JsonConstructor]
        public OffCommsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<Communication>> communications = default)
        {
            // Storing the Options as given keeps their set or unset state; wrapping them again
            // would mark every property as set.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            // An unset communications Option leaves Communications returning the Option's default
            // value rather than an empty list.
            CommunicationsOption = communications;
        }

        /// <summary>
        /// Used to track the seq-no and trigger an update of the off-line status for information;Not applicable for Episodes/Phases/Participants/Persons
        /// </summary>
        /// <value>Used to track the seq-no and trigger an update of the off-line status for information;Not applicable for Episodes/Phases/Participants/Persons</value>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Used to track the seq-no and trigger an update of the off-line status for information;Not applicable for Episodes/Phases/Participants/Persons
        /// </summary>
        /// <value>Used to track the seq-no and trigger an update of the off-line status for information;Not applicable for Episodes/Phases/Participants/Persons</value>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        /// <summary>
        /// SNK document being updated using the offline protcol (e.g. \&quot;PR18_0007\&quot; would update Participants.SY18_0007.SNK where sy is a constant assigned 
        /// </summary>
        /// <value>SNK document being updated using the offline protcol (e.g. \&quot;PR18_0007\&quot; would update Participants.SY18_0007.SNK where sy is a constant assigned </value>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// SNK document being updated using the offline protcol (e.g. \&quot;PR18_0007\&quot; would update Participants.SY18_0007.SNK where sy is a constant assigned 
        /// </summary>
        /// <value>SNK document being updated using the offline protcol (e.g. \&quot;PR18_0007\&quot; would update Participants.SY18_0007.SNK where sy is a constant assigned </value>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Gets or Sets Communications
        /// </summary>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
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
            // Plain text for logging and debugging; lists print through their own ToString, not
            // element by element.
            var sb = new StringBuilder();
            sb.Append("class OffCommsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // Communications prints only the list object, so its entries do not appear in this
            // text.
            sb.Append("  Communications: ").Append(Communications).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here, so validation always succeeds; null checks happen in the
            // JSON converter instead.
            yield break;
        }
        }
}
