/*
 * Holds one document of records together with the athletes and teams they refer to, plus a key and
 * a key type. Each field is stored as an Option, so a property missing from the JSON can be told
 * apart from one that was present. Each plain property reads through its Option, and each setter
 * replaces that Option with a new one. RecordsRootJsonConverter checks IsSet on these Options to
 * decide what to write, and it builds instances through the constructor.
 */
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
    /// Implements IValidatableObject but returns no results, so RecordsRootJsonConverter is the
    /// only thing that enforces non-null rules.
    /// </summary>
    public class RecordsRoot : IValidatableObject
    {
        /// <summary>
        /// Every parameter has a default, so a call with no arguments is valid. Each argument is
        /// stored as given with no null checks, which keeps the set-or-absent state the converter
        /// read.
        /// </summary>
        [JsonConstructorAttribute]
        public RecordsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<AthleteParticipant>> historicalAthletes = default, Option<List<TeamParticipant>> historicalTeams = default, Option<List<Record>> records = default)
        {
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            HistoricalAthletesOption = historicalAthletes;
            HistoricalTeamsOption = historicalTeams;
            RecordsOption = records;
        }

        /// <summary>
        /// The Option properties are hidden from JSON and from editor completion, and their setters
        /// are private. Outside code changes a value only through the plain property, whose setter
        /// always wraps the value in a new Option.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }
        /// <summary>
        /// Defines DocumentKeyType
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Key used as reference by compagnion documents (links)
        /// </summary>
        /// <value>Key used as reference by compagnion documents (links)</value>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// After assignment through the setter, if this Option reports IsSet while holding null,
        /// RecordsRootJsonConverter.WriteProperties throws ArgumentNullException instead of writing
        /// JSON null.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<AthleteParticipant>> HistoricalAthletesOption { get; private set; }
        /// <summary>
        /// List of athletes
        /// </summary>
        /// <value>List of athletes</value>
        [JsonPropertyName("historicalAthletes")]
        public List<AthleteParticipant> HistoricalAthletes { get { return this.HistoricalAthletesOption; } set { this.HistoricalAthletesOption = new Option<List<AthleteParticipant>>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<TeamParticipant>> HistoricalTeamsOption { get; private set; }
        /// <summary>
        /// List of teams
        /// </summary>
        /// <value>List of teams</value>
        [JsonPropertyName("historicalTeams")]
        public List<TeamParticipant> HistoricalTeams { get { return this.HistoricalTeamsOption; } set { this.HistoricalTeamsOption = new Option<List<TeamParticipant>>(value); } }

        /// <summary>
        /// The same rule holds for the other two lists: if the Option is set but holds null,
        /// serialization throws.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<Record>> RecordsOption { get; private set; }
        /// <summary>
        /// Records
        /// </summary>
        /// <value>Records</value>
        [JsonPropertyName("records")]
        public List<Record> Records { get { return this.RecordsOption; } set { this.RecordsOption = new Option<List<Record>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds readable text for logs and debugging; the output is not JSON.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("class RecordsRoot {\n");
            stringBuilder.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            stringBuilder.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // The lists go through StringBuilder.Append(object), which prints the list's type name
            // rather than its elements, and a null list appends nothing.
            stringBuilder.Append("  HistoricalAthletes: ").Append(HistoricalAthletes).Append("\n");
            stringBuilder.Append("  HistoricalTeams: ").Append(HistoricalTeams).Append("\n");
            stringBuilder.Append("  Records: ").Append(Records).Append("\n");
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
            // Yields an empty sequence, so validating a RecordsRoot always succeeds.
            yield break;
        }
    }
}
