using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using SwaggerDateConverter = IO.Swagger.Client.SwaggerDateConverter;

namespace IO.Swagger.Model
{
    /// <summary>
    /// MemberNames
    /// </summary>
    [DataContract]
    public class MemberNames :  IEquatable<MemberNames>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberNames" /> class.
        /// </summary>
        /// <param name="lOCAL">LOCAL.</param>
        /// <param name="oDF">ODF.</param>
        /// <param name="mIS">MIS.</param>
        /// <param name="pRINT">PRINT.</param>
        /// <param name="sCB">SCB.</param>
        /// <param name="tVG">TVG.</param>
        /// <param name="fULL">FULL.</param>
        /// <param name="pIC">PIC.</param>
        /// <param name="cODE">CODE.</param>
        public MemberNames(BaseFormattedName lOCAL = null, BaseFormattedName oDF = null, BaseFormattedName mIS = null, BaseFormattedName pRINT = null, BaseFormattedName sCB = null, BaseFormattedName tVG = null, BaseFormattedName fULL = null, BaseFormattedName pIC = null, BaseFormattedName cODE = null)
        {
            // Every argument is optional, so any subset of the nine name variants may be left
            // null. Each reference is stored as given, not copied.
            this.LOCAL = lOCAL;
            this.ODF = oDF;
            this.MIS = mIS;
            this.PRINT = pRINT;
            this.SCB = sCB;
            this.TVG = tVG;
            this.FULL = fULL;
            this.PIC = pIC;
            this.CODE = cODE;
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
            // A null variant appends nothing, so it shows as an empty value after its label rather
            // than as the word null.
            var sb = new StringBuilder();
            sb.Append("class MemberNames {\n");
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
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Because the class is a data contract, only members marked DataMember are written,
            // under their Name values such as "LOCAL". A null variant is left out of the JSON
            // entirely.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // An argument of any other type, or null, becomes null under the cast and so compares
            // unequal.
            return this.Equals(input as MemberNames);
        }

        /// <summary>
        /// Returns true if MemberNames instances are equal
        /// </summary>
        /// <param name="input">Instance of MemberNames to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(MemberNames input)
        {
            // Null input is never equal, so x.Equals(null) is false even when every variant of x
            // is null.
            if (input == null)
                return false;

            // Each variant matches when both sides hold the same reference, including both null,
            // or when this side is non-null and its own Equals accepts the other. Evaluation stops
            // at the first variant that fails.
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
                // Seed 41 and multiplier 59. Each non-null variant is folded in as hash * 59 +
                // variantHash, in declaration order. With only LOCAL set, and its hash 10, the
                // result is 41 * 59 + 10 = 2429. With every variant null it stays 41.
                int hashCode = 41;
                // Null variants are skipped rather than mixed in as zero. So LOCAL alone and ODF
                // alone, with equal hashes, give the same result. Such collisions are allowed,
                // because equal hashes never imply Equals.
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
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is checked here, so every instance passes this method whatever its variants
            // hold.
            yield break;
        }
    }
}
