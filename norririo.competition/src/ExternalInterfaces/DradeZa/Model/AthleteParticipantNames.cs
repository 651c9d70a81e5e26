using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// This holds one optional formatted name per output variant under fixed upper-case JSON keys.
    /// Each Option records whether that key was supplied.
    /// </summary>
    public class AthleteParticipantNames : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AthleteParticipantNames" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public AthleteParticipantNames(Option<BaseFormattedName> lOCAL= default, Option<BaseFormattedName> oDF= default, Option<BaseFormattedName> mIS= default, Option<BaseFormattedName> pRINT= default, Option<BaseFormattedName> sCB= default, Option<BaseFormattedName> tVG= default, Option<BaseFormattedName> fULL= default, Option<BaseFormattedName> pIC= default, Option<BaseFormattedName> cODE= default)
        {
            // Storing the Options as given, rather than only their values, keeps track of which
            // variants were absent so that each one can be told apart from a variant set to null.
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
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> LOCALOption { get; private set; }

        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        [JsonPropertyName("LOCAL")]
        public BaseFormattedName LOCAL { get { return (BaseFormattedName) this.LOCALOption; } set { this.LOCALOption = new(value); } }
        /// <summary>
        /// Used to track the state of ODF
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> ODFOption { get; private set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [JsonPropertyName("ODF")]
        public BaseFormattedName ODF { get { return (BaseFormattedName) this.ODFOption; } set { this.ODFOption = new(value); } }
        /// <summary>
        /// Used to track the state of MIS
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> MISOption { get; private set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [JsonPropertyName("MIS")]
        public BaseFormattedName MIS { get { return (BaseFormattedName) this.MISOption; } set { this.MISOption = new(value); } }
        /// <summary>
        /// Used to track the state of PRINT
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PRINTOption { get; private set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [JsonPropertyName("PRINT")]
        public BaseFormattedName PRINT { get { return (BaseFormattedName) this.PRINTOption; } set { this.PRINTOption = new(value); } }
        /// <summary>
        /// Used to track the state of SCB
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> SCBOption { get; private set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [JsonPropertyName("SCB")]
        public BaseFormattedName SCB { get { return (BaseFormattedName) this.SCBOption; } set { this.SCBOption = new(value); } }
        /// <summary>
        /// Used to track the state of TVG
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> TVGOption { get; private set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [JsonPropertyName("TVG")]
        public BaseFormattedName TVG { get { return (BaseFormattedName) this.TVGOption; } set { this.TVGOption = new(value); } }
        /// <summary>
        /// Used to track the state of FULL
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> FULLOption { get; private set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [JsonPropertyName("FULL")]
        public BaseFormattedName FULL { get { return (BaseFormattedName) this.FULLOption; } set { this.FULLOption = new(value); } }
        /// <summary>
        /// Used to track the state of PIC
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PICOption { get; private set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [JsonPropertyName("PIC")]
        public BaseFormattedName PIC { get { return (BaseFormattedName) this.PICOption; } set { this.PICOption = new(value); } }
        /// <summary>
        /// Used to track the state of CODE
        /// </summary>
        [JsonIgnoreAttribute]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> CODEOption { get; private set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [JsonPropertyName("CODE")]
        public BaseFormattedName CODE { get { return (BaseFormattedName) this.CODEOption; } set { this.CODEOption = new(value); } }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class AthleteParticipantNames {\n");
            // Unset or null variants are appended as empty text. The dump therefore shows every
            // key even when its value is missing.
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
            // No rules are checked here. Every combination of set, unset and null variants counts
            // as valid.
            yield break;
        }
    }
}
