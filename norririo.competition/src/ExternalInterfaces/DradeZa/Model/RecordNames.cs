/*
 * Holds up to nine optional BaseFormattedName entries keyed LOCAL, ODF, MIS, PRINT, SCB, TVG,
 * FULL, PIC and CODE, and converts them to and from JSON. Each entry is stored in an Option, so
 * the object keeps whether it was given at all, separately from its value. The public property
 * reads through that Option, and its setter wraps the new value in a fresh Option.
 * RecordNamesJsonConverter.Read fills the nine Options from matching top-level JSON members, hands
 * each value to the serializer, and passes the Options to the constructor. WriteProperties emits
 * only the entries whose Option is set, and both directions reject an entry that is set but null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// No entry is required, and Validate reports nothing, so any combination of entries is
    /// accepted, including none.
    /// </summary>
    public class RecordNames : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordNames" /> class.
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
        public RecordNames(Option<BaseFormattedName?> lOCAL = default, Option<BaseFormattedName?> oDF = default, Option<BaseFormattedName?> mIS = default, Option<BaseFormattedName?> pRINT = default, Option<BaseFormattedName?> sCB = default, Option<BaseFormattedName?> tVG = default, Option<BaseFormattedName?> fULL = default, Option<BaseFormattedName?> pIC = default, Option<BaseFormattedName?> cODE = default)
        {
            // Each argument defaults to the default Option, which the converter's IsSet checks
            // treat as not given. The Options are stored as passed, so presence read from JSON
            // carries over unchanged into the instance and back out on Write.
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
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> LOCALOption { get; private set; }

        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        [JsonPropertyName("LOCAL")]
        public BaseFormattedName? LOCAL { get { return this.LOCALOption; } set { this.LOCALOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> ODFOption { get; private set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [JsonPropertyName("ODF")]
        public BaseFormattedName? ODF { get { return this.ODFOption; } set { this.ODFOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> MISOption { get; private set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [JsonPropertyName("MIS")]
        public BaseFormattedName? MIS { get { return this.MISOption; } set { this.MISOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> PRINTOption { get; private set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [JsonPropertyName("PRINT")]
        public BaseFormattedName? PRINT { get { return this.PRINTOption; } set { this.PRINTOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> SCBOption { get; private set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [JsonPropertyName("SCB")]
        public BaseFormattedName? SCB { get { return this.SCBOption; } set { this.SCBOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> TVGOption { get; private set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [JsonPropertyName("TVG")]
        public BaseFormattedName? TVG { get { return this.TVGOption; } set { this.TVGOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> FULLOption { get; private set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [JsonPropertyName("FULL")]
        public BaseFormattedName? FULL { get { return this.FULLOption; } set { this.FULLOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> PICOption { get; private set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [JsonPropertyName("PIC")]
        public BaseFormattedName? PIC { get { return this.PICOption; } set { this.PICOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Used to track if the JSON value is null or undefined.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName?> CODEOption { get; private set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [JsonPropertyName("CODE")]
        public BaseFormattedName? CODE { get { return this.CODEOption; } set { this.CODEOption = new Option<BaseFormattedName?>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each entry is appended through its property. StringBuilder.Append of a null object
            // adds nothing, so an absent or null entry shows only its label. Otherwise the text is
            // whatever BaseFormattedName.ToString returns.
            StringBuilder sb = new StringBuilder();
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
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // The sequence is empty, so validating this object always succeeds regardless of which
            // entries are set.
            yield break;
        }
    }

    /// <summary>
    /// Reads and writes RecordNames as a JSON object whose direct member names are the nine keys,
    /// matched exactly and case-sensitively by the switch in Read.
    /// </summary>
    public class RecordNamesJsonConverter : JsonConverter<RecordNames>
    {
        /// <summary>
        /// Deserializes json to <see cref="RecordNames"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override RecordNames Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth marks both the closing token to stop at and the level of the
            // direct members; a reader starting at depth 0 sees member names at depth 1.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array start is accepted; a bare value throws JsonException before
            // anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // All nine start unset, and each changes only if its key appears with a non-null
            // value.
            Option<BaseFormattedName?> lOCAL = default;
            Option<BaseFormattedName?> oDF = default;
            Option<BaseFormattedName?> mIS = default;
            Option<BaseFormattedName?> pRINT = default;
            Option<BaseFormattedName?> sCB = default;
            Option<BaseFormattedName?> tVG = default;
            Option<BaseFormattedName?> fULL = default;
            Option<BaseFormattedName?> pIC = default;
            Option<BaseFormattedName?> cODE = default;
            
            while (utf8JsonReader.Read())
            {
                // A nested object's EndObject sits deeper than the start, so it does not end the
                // loop early.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Names deeper than one level belong to nested values and are skipped, so only the
                // nine keys at the top level of this object are recognised.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();
                    // Advances from the name to its value, so each case below sees the value's
                    // first token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        // Deserialize consumes the whole nested value and leaves the reader on its
                        // last token, so the loop's next Read lands on the following member.
                        case "LOCAL":
                            // A JSON null is skipped and leaves the Option unset, so "LOCAL": null
                            // reads back the same as a missing LOCAL, and Write later omits it
                            // instead of writing null. The other eight keys follow the same rule.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                lOCAL = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "ODF":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                oDF = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "MIS":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                mIS = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PRINT":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                pRINT = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "SCB":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                sCB = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "TVG":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                tVG = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "FULL":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                fULL = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PIC":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                pIC = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CODE":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                cODE = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown keys are ignored. If their value is an object or array, the loop
                        // walks its tokens, which are all deeper and never match a member name.
                        default:
                            break;
                    }
                }
            }

            // Rejects an entry that is set but null. Because JSON nulls were filtered out above,
            // this can only trigger when the serializer returns null for a non-null token.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException(nameof(lOCAL), "Property is not nullable for class RecordNames.");

            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException(nameof(oDF), "Property is not nullable for class RecordNames.");

            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException(nameof(mIS), "Property is not nullable for class RecordNames.");

            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException(nameof(pRINT), "Property is not nullable for class RecordNames.");

            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException(nameof(sCB), "Property is not nullable for class RecordNames.");

            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException(nameof(tVG), "Property is not nullable for class RecordNames.");

            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException(nameof(fULL), "Property is not nullable for class RecordNames.");

            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException(nameof(pIC), "Property is not nullable for class RecordNames.");

            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException(nameof(cODE), "Property is not nullable for class RecordNames.");

            // The Options go in as they are, so the new instance keeps exactly which entries were
            // present in the JSON.
            return new RecordNames(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

        /// <summary>
        /// Serializes a <see cref="RecordNames"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, RecordNames recordNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // The braces are written here, and WriteProperties adds only the members between them.
            writer.WriteStartObject();

            WriteProperties(writer, recordNames, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RecordNames"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, RecordNames recordNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // All nine entries are checked before any member is written. Assigning null through a
            // setter wraps null in a new Option, which these checks see as set and null, so
            // serialization throws. An entry that was never set passes and is simply left out.
            if (recordNames.LOCALOption.IsSet && recordNames.LOCAL == null)
                throw new ArgumentNullException(nameof(recordNames.LOCAL), "Property is required for class RecordNames.");

            if (recordNames.ODFOption.IsSet && recordNames.ODF == null)
                throw new ArgumentNullException(nameof(recordNames.ODF), "Property is required for class RecordNames.");

            if (recordNames.MISOption.IsSet && recordNames.MIS == null)
                throw new ArgumentNullException(nameof(recordNames.MIS), "Property is required for class RecordNames.");

            if (recordNames.PRINTOption.IsSet && recordNames.PRINT == null)
                throw new ArgumentNullException(nameof(recordNames.PRINT), "Property is required for class RecordNames.");

            if (recordNames.SCBOption.IsSet && recordNames.SCB == null)
                throw new ArgumentNullException(nameof(recordNames.SCB), "Property is required for class RecordNames.");

            if (recordNames.TVGOption.IsSet && recordNames.TVG == null)
                throw new ArgumentNullException(nameof(recordNames.TVG), "Property is required for class RecordNames.");

            if (recordNames.FULLOption.IsSet && recordNames.FULL == null)
                throw new ArgumentNullException(nameof(recordNames.FULL), "Property is required for class RecordNames.");

            if (recordNames.PICOption.IsSet && recordNames.PIC == null)
                throw new ArgumentNullException(nameof(recordNames.PIC), "Property is required for class RecordNames.");

            if (recordNames.CODEOption.IsSet && recordNames.CODE == null)
                throw new ArgumentNullException(nameof(recordNames.CODE), "Property is required for class RecordNames.");

            // Entries are written in a fixed order, LOCAL first and CODE last, whatever order they
            // were read in. Each value goes through JsonSerializer with the same options, so
            // BaseFormattedName's own contract or converter decides its shape. For example, an
            // instance with only FULL set writes {"FULL": {...}}.
            if (recordNames.LOCALOption.IsSet)
            {
                writer.WritePropertyName("LOCAL");
                JsonSerializer.Serialize(writer, recordNames.LOCAL, jsonSerializerOptions);
            }
            if (recordNames.ODFOption.IsSet)
            {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, recordNames.ODF, jsonSerializerOptions);
            }
            if (recordNames.MISOption.IsSet)
            {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, recordNames.MIS, jsonSerializerOptions);
            }
            if (recordNames.PRINTOption.IsSet)
            {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, recordNames.PRINT, jsonSerializerOptions);
            }
            if (recordNames.SCBOption.IsSet)
            {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, recordNames.SCB, jsonSerializerOptions);
            }
            if (recordNames.TVGOption.IsSet)
            {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, recordNames.TVG, jsonSerializerOptions);
            }
            if (recordNames.FULLOption.IsSet)
            {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, recordNames.FULL, jsonSerializerOptions);
            }
            if (recordNames.PICOption.IsSet)
            {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, recordNames.PIC, jsonSerializerOptions);
            }
            if (recordNames.CODEOption.IsSet)
            {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, recordNames.CODE, jsonSerializerOptions);
            }
        }
    }
}
