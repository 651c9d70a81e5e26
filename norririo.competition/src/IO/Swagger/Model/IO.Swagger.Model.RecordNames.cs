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
    /// RecordNames
    /// </summary>
    [DataContract]
    public partial class RecordNames : IEquatable<RecordNames>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordNames" /> class.
        /// </summary>
        /// <param name="LOCAL">LOCAL.</param>
        /// <param name="ODF">ODF.</param>
        /// <param name="MIS">MIS.</param>
        /// <param name="PRINT">PRINT.</param>
        /// <param name="SCB">SCB.</param>
        /// <param name="TVG">TVG.</param>
        /// <param name="FULL">FULL.</param>
        /// <param name="PIC">PIC.</param>
        /// <param name="CODE">CODE.</param>
        public RecordNames(BaseFormattedName lOCAL = default(BaseFormattedName), BaseFormattedName oDF = default(BaseFormattedName), BaseFormattedName mIS = default(BaseFormattedName), BaseFormattedName pRINT = default(BaseFormattedName), BaseFormattedName sCB = default(BaseFormattedName), BaseFormattedName tVG = default(BaseFormattedName), BaseFormattedName fULL = default(BaseFormattedName), BaseFormattedName pIC = default(BaseFormattedName), BaseFormattedName cODE = default(BaseFormattedName))
        {
            // All nine name formats are optional; a format left out of the call keeps its default
            // value. With EmitDefaultValue set to false on every member, a format holding its
            // default is not written to the JSON at all.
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
        [DataMember(Name = "LOCAL", EmitDefaultValue = false)]
        public BaseFormattedName LOCAL { get; set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [DataMember(Name = "ODF", EmitDefaultValue = false)]
        public BaseFormattedName ODF { get; set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [DataMember(Name = "MIS", EmitDefaultValue = false)]
        public BaseFormattedName MIS { get; set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [DataMember(Name = "PRINT", EmitDefaultValue = false)]
        public BaseFormattedName PRINT { get; set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [DataMember(Name = "SCB", EmitDefaultValue = false)]
        public BaseFormattedName SCB { get; set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [DataMember(Name = "TVG", EmitDefaultValue = false)]
        public BaseFormattedName TVG { get; set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [DataMember(Name = "FULL", EmitDefaultValue = false)]
        public BaseFormattedName FULL { get; set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [DataMember(Name = "PIC", EmitDefaultValue = false)]
        public BaseFormattedName PIC { get; set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [DataMember(Name = "CODE", EmitDefaultValue = false)]
        public BaseFormattedName CODE { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This text is meant for logs and debugging. Each format is written through its own
            // ToString, and a null format leaves nothing after its label.
            var sb = new StringBuilder();
            sb.Append("class RecordNames {\n");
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
            // Newtonsoft.Json honours the DataContract and DataMember attributes, so keys are the
            // DataMember names ("LOCAL", "ODF", "MIS" and so on). Members holding their default
            // value are skipped because of EmitDefaultValue = false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // A null argument or an object of any other type makes the cast yield null, so the
            // result is false rather than an exception.
            return this.Equals(input as RecordNames);
        }

        /// <summary>
        /// Returns true if RecordNames instances are equal
        /// </summary>
        /// <param name="input">Instance of RecordNames to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RecordNames input)
        {
            if (input == null)
                return false;

            // A format counts as equal in three cases: both sides hold the same reference, both
            // are null, or this side is non-null and its Equals accepts the other. A null on only
            // one side makes the whole result false.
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
                // The hash starts at 41, multiplies by 59 for each step, and skips null formats.
                // An instance with every format null hashes to 41. One with only LOCAL set to a
                // name hashing to 7 gives 41 * 59 + 7 = 2426. The seed term alone passes the int
                // range at the fifth set format, because 41 * 59^5 is about 29.3 billion. Since
                // nulls are skipped, "only LOCAL = x" and "only ODF = x" hash the same, but Equals
                // still tells them apart.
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
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This method never reports an error, so no format is required and no format's content
            // is checked. It is an explicit interface member, so it can only be reached through
            // IValidatableObject, as Validator does.
            yield break;
        }
    }

}
