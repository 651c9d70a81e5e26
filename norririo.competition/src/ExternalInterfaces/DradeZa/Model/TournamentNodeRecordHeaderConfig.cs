using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// TournamentNodeRecordHeaderConfig
    /// </summary>
    public class TournamentNodeRecordHeaderConfig : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentNodeRecordHeaderConfig" /> class.
        /// </summary>
        /// <param name="lOCAL"></param>
        /// <param name="oDF"></param>
        /// <param name="mIS"></param>
        /// <param name="pRINT"></param>
        /// <param name="sCB"></param>
        /// <param name="tVG"></param>
        /// <param name="fULL"></param>
        /// <param name="pIC"></param>
        /// <param name="cODE"></param>
        [JsonConstructor]
        public TournamentNodeRecordHeaderConfig(Option<List<RecordHeaderConfig>> lOCAL = default, Option<List<RecordHeaderConfig>> oDF = default, Option<List<RecordHeaderConfig>> mIS = default, Option<List<RecordHeaderConfig>> pRINT = default, Option<List<RecordHeaderConfig>> sCB = default, Option<List<RecordHeaderConfig>> tVG = default, Option<List<RecordHeaderConfig>> fULL = default, Option<List<RecordHeaderConfig>> pIC = default, Option<List<RecordHeaderConfig>> cODE = default)
        {
            // The lists are stored exactly as passed. Their contents are not copied or checked, so
            // changes made elsewhere to a list show up in this object.
            LOCALOption = lOCAL;
            ODFOption = oDF;
            MISOption = mIS;
            PRINTOption = pRINT;
            SCBOption = sCB;
            TVGOption = tVG;
            FULLOption = fULL;
            PICOption = pIC;
            CODEOption = cODE;
        }

        /// <summary>
        /// Used to track the state of LOCAL
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> LOCALOption { get; private set; }

        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        [JsonPropertyName("LOCAL")]
        public List<RecordHeaderConfig> LOCAL { get { return this.LOCALOption; } set { this.LOCALOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of ODF
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> ODFOption { get; private set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [JsonPropertyName("ODF")]
        public List<RecordHeaderConfig> ODF { get { return this.ODFOption; } set { this.ODFOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of MIS
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> MISOption { get; private set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [JsonPropertyName("MIS")]
        public List<RecordHeaderConfig> MIS { get { return this.MISOption; } set { this.MISOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of PRINT
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> PRINTOption { get; private set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [JsonPropertyName("PRINT")]
        public List<RecordHeaderConfig> PRINT { get { return this.PRINTOption; } set { this.PRINTOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of SCB
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> SCBOption { get; private set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [JsonPropertyName("SCB")]
        public List<RecordHeaderConfig> SCB { get { return this.SCBOption; } set { this.SCBOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of TVG
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> TVGOption { get; private set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [JsonPropertyName("TVG")]
        public List<RecordHeaderConfig> TVG { get { return this.TVGOption; } set { this.TVGOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of FULL
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> FULLOption { get; private set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [JsonPropertyName("FULL")]
        public List<RecordHeaderConfig> FULL { get { return this.FULLOption; } set { this.FULLOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of PIC
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> PICOption { get; private set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [JsonPropertyName("PIC")]
        public List<RecordHeaderConfig> PIC { get { return this.PICOption; } set { this.PICOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Used to track the state of CODE
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<List<RecordHeaderConfig>> CODEOption { get; private set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [JsonPropertyName("CODE")]
        public List<RecordHeaderConfig> CODE { get { return this.CODEOption; } set { this.CODEOption = new Option<List<RecordHeaderConfig>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A List does not override ToString, so the lists here print only their type name and
            // not their contents. An unset or null list appends nothing after its label.
            var sb = new StringBuilder();
            sb.Append("class TournamentNodeRecordHeaderConfig {\n");
            sb.Append("  LOCAL: ").Append(LOCAL).Append("\n");
            sb.Append("  ODF: ").Append(ODF).Append("\n");
            sb.Append("  MIS: ").Append(MIS).Append("\n");
            sb.Append("  PRINT: ").Append(PRINT).Append("\n");
            sb.Append("  SCB: ").Append(SCB).Append("\n");
            sb.Append("  TVG: ").Append(TVG).Append("\n");
            sb.Append("  FULL: ").Append(FULL).Append("\n");
            sb.Append("  PIC: ").Append(PIC).Append("\n");
            sb.Append("  CODE: ").Append(CODE).Append("\n");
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
            // No rules are checked. A list that is null or empty, and null entries inside a list,
            // all pass validation.
            yield break;
        }
    }
}
