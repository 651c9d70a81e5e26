using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// The set of names for a ranking entry, one BaseFormattedName per key; each property remembers
    /// whether it was given so serialization can tell unset from null.
    /// </summary>
    public class RankingResultNames : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RankingResultNames" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        public RankingResultNames(Option<BaseFormattedName> lOCAL = default, Option<BaseFormattedName> oDF = default, Option<BaseFormattedName> mIS = default, Option<BaseFormattedName> pRINT = default, Option<BaseFormattedName> sCB = default, Option<BaseFormattedName> tVG = default, Option<BaseFormattedName> fULL = default, Option<BaseFormattedName> pIC = default, Option<BaseFormattedName> cODE = default)
        {
            // Storing the options as passed keeps the default, unset state for every name not
            // supplied by the constructor caller.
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
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> LOCALOption { get; private set; }

        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("LOCAL")]
        public BaseFormattedName LOCAL { get { return this.LOCALOption; } set { this.LOCALOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of ODF
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> ODFOption { get; private set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("ODF")]
        public BaseFormattedName ODF { get { return this.ODFOption; } set { this.ODFOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of MIS
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> MISOption { get; private set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("MIS")]
        public BaseFormattedName MIS { get { return this.MISOption; } set { this.MISOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of PRINT
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PRINTOption { get; private set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("PRINT")]
        public BaseFormattedName PRINT { get { return this.PRINTOption; } set { this.PRINTOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of SCB
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> SCBOption { get; private set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("SCB")]
        public BaseFormattedName SCB { get { return this.SCBOption; } set { this.SCBOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of TVG
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> TVGOption { get; private set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("TVG")]
        public BaseFormattedName TVG { get { return this.TVGOption; } set { this.TVGOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of FULL
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> FULLOption { get; private set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("FULL")]
        public BaseFormattedName FULL { get { return this.FULLOption; } set { this.FULLOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of PIC
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PICOption { get; private set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("PIC")]
        public BaseFormattedName PIC { get { return this.PICOption; } set { this.PICOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of CODE
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> CODEOption { get; private set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        /// <remarks>
        /// This should only be used to retrieve the value, never to set it
        /// </remarks>
        [JsonPropertyName("CODE")]
        public BaseFormattedName CODE { get { return this.CODEOption; } set { this.CODEOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Unset and null names both print as empty text, so this output cannot tell them
            // apart.
            StringBuilder sb = new StringBuilder();
            sb.Append("class RankingResultNames {\n");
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
            // There are no rules to check, so validation always succeeds for any combination of
            // set or unset names.
            yield break;
        }
    }
}
