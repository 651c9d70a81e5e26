using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// RecordsRoot
    /// </summary>
    [DataContract]
    public partial class RecordsRoot : IEquatable<RecordsRoot>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="historicalAthletes">historicalAthletes.</param>
        /// <param name="historicalTeams">historicalTeams.</param>
        /// <param name="records">records.</param>
        public RecordsRoot(string documentKey = default(string), DocumentKeyType documentKeyType = default(DocumentKeyType), List<AthleteParticipant> historicalAthletes = default(List<AthleteParticipant>), List<TeamParticipant> historicalTeams = default(List<TeamParticipant>), List<Record> records = default(List<Record>))
        {
            // All members are optional. The three lists are stored by reference, not copied. Items
            // the caller later adds to or removes from them therefore show up here, and ToJson
            // writes them.
            this.DocumentKey = documentKey;
            this.DocumentKeyType = documentKeyType;
            this.HistoricalAthletes = historicalAthletes;
            this.HistoricalTeams = historicalTeams;
            this.Records = records;
        }
        
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [DataMember(Name = "documentKey", EmitDefaultValue = false)]
        public string DocumentKey { get; set; }

        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [DataMember(Name = "documentKeyType", EmitDefaultValue = false)]
        public DocumentKeyType DocumentKeyType { get; set; }

        /// <summary>
        /// Gets or Sets HistoricalAthletes
        /// </summary>
        [DataMember(Name = "historicalAthletes", EmitDefaultValue = false)]
        public List<AthleteParticipant> HistoricalAthletes { get; set; }

        /// <summary>
        /// Gets or Sets HistoricalTeams
        /// </summary>
        [DataMember(Name = "historicalTeams", EmitDefaultValue = false)]
        public List<TeamParticipant> HistoricalTeams { get; set; }

        /// <summary>
        /// Gets or Sets Records
        /// </summary>
        [DataMember(Name = "records", EmitDefaultValue = false)]
        public List<Record> Records { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A List is appended through List's own ToString, which gives its type name rather
            // than its items. Use ToJson to see the athletes, teams and records themselves.
            var sb = new StringBuilder();
            sb.Append("class RecordsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  HistoricalAthletes: ").Append(HistoricalAthletes).Append("\n");
            sb.Append("  HistoricalTeams: ").Append(HistoricalTeams).Append("\n");
            sb.Append("  Records: ").Append(Records).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Keys follow the DataMember names (documentKey, historicalAthletes, records and so
            // on). A null list is left out entirely, while an empty list is not a default value
            // and is written as [].
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any object that is not a RecordsRoot, including null, compares unequal.
            return this.Equals(input as RecordsRoot);
        }

        /// <summary>
        /// Returns true if RecordsRoot instances are equal
        /// </summary>
        /// <param name="input">Instance of RecordsRoot to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RecordsRoot input)
        {
            if (input == null)
                return false;

            // Lists are compared element by element with SequenceEqual, so order matters: the same
            // records in a different order are unequal. A null list never equals an empty list,
            // and lists of different length are always unequal.
            return 
                (
                    this.DocumentKey == input.DocumentKey ||
                    (this.DocumentKey != null &&
                    this.DocumentKey.Equals(input.DocumentKey))
                ) && 
                (
                    this.DocumentKeyType == input.DocumentKeyType ||
                    (this.DocumentKeyType != null &&
                    this.DocumentKeyType.Equals(input.DocumentKeyType))
                ) && 
                (
                    this.HistoricalAthletes == input.HistoricalAthletes ||
                    this.HistoricalAthletes != null &&
                    input.HistoricalAthletes != null &&
                    this.HistoricalAthletes.SequenceEqual(input.HistoricalAthletes)
                ) && 
                (
                    this.HistoricalTeams == input.HistoricalTeams ||
                    this.HistoricalTeams != null &&
                    input.HistoricalTeams != null &&
                    this.HistoricalTeams.SequenceEqual(input.HistoricalTeams)
                ) && 
                (
                    this.Records == input.Records ||
                    this.Records != null &&
                    input.Records != null &&
                    this.Records.SequenceEqual(input.Records)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41, multiplies by 59 for each member, and skips null members.
                // With only DocumentKey set to a string hashing to 10, the result is 41 * 59 + 10
                // = 2429. With nothing set, it is 41.
                int hashCode = 41;
                if (this.DocumentKey != null)
                    hashCode = hashCode * 59 + this.DocumentKey.GetHashCode();
                if (this.DocumentKeyType != null)
                    hashCode = hashCode * 59 + this.DocumentKeyType.GetHashCode();
                if (this.HistoricalAthletes != null)
                    hashCode = hashCode * 59 + this.HistoricalAthletes.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.HistoricalTeams != null)
                    hashCode = hashCode * 59 + this.HistoricalTeams.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.Records != null)
                    hashCode = hashCode * 59 + this.Records.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This method never reports an error. Validation therefore does not catch null lists,
            // null entries or repeated athletes, teams or records.
            yield break;
        }
    }

}
