using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;

using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Communication
    /// </summary>
    public class Communication : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Communication" /> class.
        /// </summary>
        /// <param name="reportCode">Code of the report (e.g. DIR)</param>
        /// <param name="issueTime">Local issue time</param>
        /// <param name="varTimeZone">Time zone</param>
        /// <param name="title1">Title 1</param>
        /// <param name="title2">Title 2</param>
        /// <param name="summary">Summary of message</param>
        /// <param name="issuedBy">Issued by</param>
        /// <param name="itemNo">Item number</param>
        /// <param name="participantId">List of related participants</param>
        /// <param name="tournamentNodeId">List of related tournament nodes</param>
        /// <param name="affectsResults">New result</param>
        /// <param name="affectsSchedule">New schedule</param>
        /// <param name="affectsOther">Other communication</param>
        /// <param name="language">ISO 2-letter language code</param>
        /// <param name="status">Status code (0,1,2,3). &#39;1&#39; is represented by the Linux bell ringing and the flashing light on the participant&#39;s screen. &#39;2&#39; and &#39;3&#39; enforce the user to decline or accept the message.</param>
        [JsonConstructorAttribute]
        public Communication(string reportCode, string issueTime, string varTimeZone, string title1, string title2, string summary, string issuedBy, Option<int?> itemNo = default, Option<string> participantId = default, Option<string> tournamentNodeId = default, Option<bool?> affectsResults = default, Option<bool?> affectsSchedule = default, Option<bool?> affectsOther = default, Option<string> language = default, Option<string> status = default)
        {
            // The seven string fields are plain properties with no set or unset tracking, so they
            // are always present, and the constructor assigns them even when they are null.
            ReportCode = reportCode;
            IssueTime = issueTime;
            VarTimeZone = varTimeZone;
            Title1 = title1;
            Title2 = title2;
            Summary = summary;
            IssuedBy = issuedBy;
            // The last eight fields keep their set or unset state from the arguments; a default
            // argument leaves the field unset, so it can be told apart from one set to null.
            ItemNoOption = itemNo;
            ParticipantIdOption = participantId;
            TournamentNodeIdOption = tournamentNodeId;
            AffectsResultsOption = affectsResults;
            AffectsScheduleOption = affectsSchedule;
            AffectsOtherOption = affectsOther;
            LanguageOption = language;
            // Status is held as a string, and nothing here limits it to the codes 0 to 3 given in
            // its description.
            StatusOption = status;
        }

        /// <summary>
        /// Initializes a new, empty instance of the <see cref="Communication" /> class.
        /// </summary>
        public Communication()
        {
        }

        /// <summary>
        /// Code of the report (e.g. DIR)
        /// </summary>
        /// <value>Code of the report (e.g. DIR)</value>
        [JsonPropertyName("reportCode")]
        public string ReportCode { get; set; }

        /// <summary>
        /// Local issue time
        /// </summary>
        /// <value>Local issue time</value>
        [JsonPropertyName("issueTime")]
        public string IssueTime { get; set; }

        /// <summary>
        /// Time zone
        /// </summary>
        /// <value>Time zone</value>
        [JsonPropertyName("timeZone")]
        public string VarTimeZone { get; set; }

        /// <summary>
        /// Title 1
        /// </summary>
        /// <value>Title 1</value>
        [JsonPropertyName("title1")]
        public string Title1 { get; set; }

        /// <summary>
        /// Title 2
        /// </summary>
        /// <value>Title 2</value>
        [JsonPropertyName("title2")]
        public string Title2 { get; set; }

        /// <summary>
        /// Summary of message
        /// </summary>
        /// <value>Summary of message</value>
        [JsonPropertyName("summary")]
        public string Summary { get; set; }

        /// <summary>
        /// Issued by
        /// </summary>
        /// <value>Issued by</value>
        [JsonPropertyName("issuedBy")]
        public string IssuedBy { get; set; }

        /// <summary>
        /// Used to track the state of ItemNo
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> ItemNoOption { get; private set; }

        /// <summary>
        /// Item number
        /// </summary>
        /// <value>Item number</value>
        [JsonPropertyName("itemNo")]
        public int? ItemNo { get { return this.ItemNoOption; } set { this.ItemNoOption = new(value); } }

        /// <summary>
        /// Used to track the state of ParticipantId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ParticipantIdOption { get; private set; }

        /// <summary>
        /// List of related participants
        /// </summary>
        /// <value>List of related participants</value>
        [JsonPropertyName("participantId")]
        public string ParticipantId { get { return this.ParticipantIdOption; } set { this.ParticipantIdOption = new(value); } }

        /// <summary>
        /// Used to track the state of TournamentNodeId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> TournamentNodeIdOption { get; private set; }

        /// <summary>
        /// List of related tournament nodes
        /// </summary>
        /// <value>List of related tournament nodes</value>
        [JsonPropertyName("tournamentNodeId")]
        public string TournamentNodeId { get { return this.TournamentNodeIdOption; } set { this.TournamentNodeIdOption = new(value); } }

        /// <summary>
        /// Used to track the state of AffectsResults
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> AffectsResultsOption { get; private set; }

        /// <summary>
        /// New result
        /// </summary>
        /// <value>New result</value>
        [JsonPropertyName("affectsResults")]
        public bool? AffectsResults { get { return this.AffectsResultsOption; } set { this.AffectsResultsOption = new(value); } }

        /// <summary>
        /// Used to track the state of AffectsSchedule
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> AffectsScheduleOption { get; private set; }

        /// <summary>
        /// New schedule
        /// </summary>
        /// <value>New schedule</value>
        [JsonPropertyName("affectsSchedule")]
        public bool? AffectsSchedule { get { return this.AffectsScheduleOption; } set { this.AffectsScheduleOption = new(value); } }

        /// <summary>
        /// Used to track the state of AffectsOther
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> AffectsOtherOption { get; private set; }

        /// <summary>
        /// Other communication
        /// </summary>
        /// <value>Other communication</value>
        [JsonPropertyName("affectsOther")]
        public bool? AffectsOther { get { return this.AffectsOtherOption; } set { this.AffectsOtherOption = new(value); } }

        /// <summary>
        /// Used to track the state of Language
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> LanguageOption { get; private set; }

        /// <summary>
        /// ISO 2-letter language code
        /// </summary>
        /// <value>ISO 2-letter language code</value>
        [JsonPropertyName("language")]
        public string Language { get { return this.LanguageOption; } set { this.LanguageOption = new(value); } }

        /// <summary>
        /// Used to track the state of Status
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StatusOption { get; private set; }

        /// <summary>
        /// Status code (0,1,2,3). &#39;1&#39; is represented by the Linux bell ringing and the flashing light on the participant&#39;s screen. &#39;2&#39; and &#39;3&#39; enforce the user to decline or accept the message.
        /// </summary>
        /// <value>Status code (0,1,2,3). &#39;1&#39; is represented by the Linux bell ringing and the flashing light on the participant&#39;s screen. &#39;2&#39; and &#39;3&#39; enforce the user to decline or accept the message.</value>
        [JsonPropertyName("status")]
        public string Status { get { return this.StatusOption; } set { this.StatusOption = new(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Unset optional fields and null values both print as empty text after their label, so
            // this output cannot tell the two apart.
            StringBuilder sb = new StringBuilder();
            sb.Append("class Communication {\n");
            sb.Append("  ReportCode: ").Append(ReportCode).Append("\n");
            sb.Append("  IssueTime: ").Append(IssueTime).Append("\n");
            sb.Append("  VarTimeZone: ").Append(VarTimeZone).Append("\n");
            sb.Append("  Title1: ").Append(Title1).Append("\n");
            sb.Append("  Title2: ").Append(Title2).Append("\n");
            sb.Append("  Summary: ").Append(Summary).Append("\n");
            sb.Append("  IssuedBy: ").Append(IssuedBy).Append("\n");
            // A null item number or flag appends nothing, so its line is left blank after the
            // label.
            sb.Append("  ItemNo: ").Append(ItemNo).Append("\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  TournamentNodeId: ").Append(TournamentNodeId).Append("\n");
            sb.Append("  AffectsResults: ").Append(AffectsResults).Append("\n");
            sb.Append("  AffectsSchedule: ").Append(AffectsSchedule).Append("\n");
            sb.Append("  AffectsOther: ").Append(AffectsOther).Append("\n");
            sb.Append("  Language: ").Append(Language).Append("\n");
            sb.Append("  Status: ").Append(Status).Append("\n");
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
            // No rules are checked: required strings may be null or empty, and Language and Status
            // are not checked for length or allowed values.
            yield break;
        }
    }
}
