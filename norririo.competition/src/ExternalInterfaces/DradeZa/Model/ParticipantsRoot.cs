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
    /// Request body for the participants document with athletes, teams and guides; Options separate
    /// unset properties from ones set to null, and only set ones are written.
    /// </summary>
    public class ParticipantsRoot : IValidatableObject
    {
            /// <summary>
            /// Initializes a new instance of the <see cref="ParticipantsRoot" /> class.
            /// </summary>
            /// <param name="documentKey">documentKey.</param>
            /// <param name="documentKeyType">documentKeyType.</param>
            /// <param name="athletes">athletes.</param>
            /// <param name="teams">teams.</param>
            /// <param name="guides">guides.</param>
        [JsonConstructor]
        public ParticipantsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<AthleteParticipant>> athletes = default, Option<List<TeamParticipant>> teams = default, Option<List<GuideParticipant>> guides = default)
        {
            // Storing the Options as given keeps their set or unset state; wrapping them again
            // would mark every property as set.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            AthletesOption = athletes;
            TeamsOption = teams;
            // Each list stays unset unless passed in, so a document may carry any mix of athletes,
            // teams and guides.
            GuidesOption = guides;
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
        /// Gets or Sets Athletes
        /// </summary>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<AthleteParticipant>> AthletesOption { get; private set; }
        /// <summary>
        /// Gets or Sets Athletes
        /// </summary>
        [JsonPropertyName("athletes")]
        public List<AthleteParticipant> Athletes { get { return this.AthletesOption; } set { this.AthletesOption = new Option<List<AthleteParticipant>>(value); } }

        /// <summary>
        /// Gets or Sets Teams
        /// </summary>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<TeamParticipant>> TeamsOption { get; private set; }
        /// <summary>
        /// Gets or Sets Teams
        /// </summary>
        [JsonPropertyName("teams")]
        public List<TeamParticipant> Teams { get { return this.TeamsOption; } set { this.TeamsOption = new Option<List<TeamParticipant>>(value); } }

        /// <summary>
        /// Gets or Sets Guides
        /// </summary>

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<GuideParticipant>> GuidesOption { get; private set; }
        /// <summary>
        /// Gets or Sets Guides
        /// </summary>
        [JsonPropertyName("guides")]
        public List<GuideParticipant> Guides { get { return this.GuidesOption; } set { this.GuidesOption = new Option<List<GuideParticipant>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Plain text for logging and debugging; lists print through their own ToString, not
            // element by element.
            var sb = new StringBuilder();
            sb.Append("class ParticipantsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // The three lists print as list objects, so participant entries do not appear in this
            // text.
            sb.Append("  Athletes: ").Append(Athletes).Append("\n");
            sb.Append("  Teams: ").Append(Teams).Append("\n");
            sb.Append("  Guides: ").Append(Guides).Append("\n");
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
