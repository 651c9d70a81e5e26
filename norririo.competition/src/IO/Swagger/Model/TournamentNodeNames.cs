using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// Possible representations of the name. The name of the qualifying object (person) is part of the formatted names.
    /// </summary>
    [DataContract]
    public class TournamentNodeNames : IEquatable<TournamentNodeNames>, IValidatableObject
    {

        /// <summary>
        /// All nine slots are optional and default to null. No slot is required, none is filled
        /// from another, and each argument is stored as given.
        /// </summary>
        public TournamentNodeNames( BaseFormattedName lOCAL = default(BaseFormattedName), BaseFormattedName oDF = default(BaseFormattedName), BaseFormattedName mIS = default(BaseFormattedName), BaseFormattedName pRINT = default(BaseFormattedName), BaseFormattedName sCB = default(BaseFormattedName), BaseFormattedName tVG = default(BaseFormattedName), BaseFormattedName fULL = default(BaseFormattedName), BaseFormattedName pIC = default(BaseFormattedName), BaseFormattedName cODE = default(BaseFormattedName))
        {
            LOCAL = lOCAL;
            ODF = oDF;
            MIS = mIS;
            PRINT = pRINT;
            SCB = sCB;
            TVG = tVG;
            FULL = fULL;
            PIC = pIC;
            CODE = cODE;
        }
        
        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        [DataMember(Name="LOCAL", EmitDefaultValue=false)]
        public BaseFormattedName LOCAL { get; set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [DataMember(Name="ODF", EmitDefaultValue=false)]
        public BaseFormattedName ODF { get; set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [DataMember(Name="MIS", EmitDefaultValue=false)]
        public BaseFormattedName MIS { get; set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [DataMember(Name="PRINT", EmitDefaultValue=false)]
        public BaseFormattedName PRINT { get; set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [DataMember(Name="SCB", EmitDefaultValue=false)]
        public BaseFormattedName SCB { get; set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [DataMember(Name="TVG", EmitDefaultValue=false)]
        public BaseFormattedName TVG { get; set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [DataMember(Name="FULL", EmitDefaultValue=false)]
        public BaseFormattedName FULL { get; set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [DataMember(Name="PIC", EmitDefaultValue=false)]
        public BaseFormattedName PIC { get; set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [DataMember(Name="CODE", EmitDefaultValue=false)]
        public BaseFormattedName CODE { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null slot prints as its label with nothing after it. Each set slot prints whatever
            // its BaseFormattedName.ToString returns.
            StringBuilder sb = new StringBuilder();
            sb.Append("class TournamentNodeNames {\n");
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
        /// Get the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // The JSON keys are the upper-case DataMember names exactly as written ("LOCAL",
            // "ODF", "MIS", ...), and null slots are left out. An instance with only PRINT set
            // therefore serializes to a single "PRINT" property.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Anything that is not a TournamentNodeNames becomes null here and compares unequal.
            return this.Equals(input as TournamentNodeNames);
        }

        /// <summary>
        /// Returns true if TournamentNodeNames instances are equal
        /// </summary>
        /// <param name="input">Instance of TournamentNodeNames to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(TournamentNodeNames input)
        {
            if (input == null)
                return false;

            // Two instances are equal only when all nine slots match pairwise. A null slot matches
            // only another null slot, and non-null slots are compared with
            // BaseFormattedName.Equals.
            return 
                (
                    this.LOCAL == input.LOCAL ||
                    (this.LOCAL != null &&
                    this.LOCAL.Equals(input.LOCAL))
                ) && 
                (
                    this.ODF == input.ODF ||
                    (this.ODF != null &&
                    this.ODF.Equals(input.ODF))
                ) && 
                (
                    this.MIS == input.MIS ||
                    (this.MIS != null &&
                    this.MIS.Equals(input.MIS))
                ) && 
                (
                    this.PRINT == input.PRINT ||
                    (this.PRINT != null &&
                    this.PRINT.Equals(input.PRINT))
                ) && 
                (
                    this.SCB == input.SCB ||
                    (this.SCB != null &&
                    this.SCB.Equals(input.SCB))
                ) && 
                (
                    this.TVG == input.TVG ||
                    (this.TVG != null &&
                    this.TVG.Equals(input.TVG))
                ) && 
                (
                    this.FULL == input.FULL ||
                    (this.FULL != null &&
                    this.FULL.Equals(input.FULL))
                ) && 
                (
                    this.PIC == input.PIC ||
                    (this.PIC != null &&
                    this.PIC.Equals(input.PIC))
                ) && 
                (
                    this.CODE == input.CODE ||
                    (this.CODE != null &&
                    this.CODE.Equals(input.CODE))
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
                // The same seed-41, multiply-by-59 scheme applies here. Because null slots are
                // skipped, a slot's hash is not tied to which slot holds it. An instance with only
                // LOCAL set and one with only ODF set to an equal value both hash to 2419 plus
                // that value's hash, yet Equals tells them apart.
                int hashCode = 41;
                if (this.LOCAL != null)
                    hashCode = hashCode * 59 + this.LOCAL.GetHashCode();
                if (this.ODF != null)
                    hashCode = hashCode * 59 + this.ODF.GetHashCode();
                if (this.MIS != null)
                    hashCode = hashCode * 59 + this.MIS.GetHashCode();
                if (this.PRINT != null)
                    hashCode = hashCode * 59 + this.PRINT.GetHashCode();
                if (this.SCB != null)
                    hashCode = hashCode * 59 + this.SCB.GetHashCode();
                if (this.TVG != null)
                    hashCode = hashCode * 59 + this.TVG.GetHashCode();
                if (this.FULL != null)
                    hashCode = hashCode * 59 + this.FULL.GetHashCode();
                if (this.PIC != null)
                    hashCode = hashCode * 59 + this.PIC.GetHashCode();
                if (this.CODE != null)
                    hashCode = hashCode * 59 + this.CODE.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// This always yields an empty sequence, so DataAnnotations validation reports no
        /// object-level errors for any combination of slots.
        /// </summary>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }
}
