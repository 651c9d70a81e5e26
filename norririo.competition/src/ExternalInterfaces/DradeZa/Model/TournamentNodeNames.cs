/*
 * Holds up to nine optional formatted names, keyed LOCAL, ODF, MIS, PRINT, SCB, TVG, FULL, PIC and
 * CODE, and converts them to and from JSON with a hand-written System.Text.Json converter. Each
 * value lives in an Option wrapper, so the model can tell a key that was never supplied from one
 * that was assigned. The converter's Read walks the tokens of one object and fills an Option only
 * for recognised keys with non-null values. It then rejects any set-but-null value and passes the
 * results to the constructor. Write and WriteProperties do the reverse: they first reject any set
 * key holding null, then emit only the set keys, so absent keys stay absent on a round trip.
 */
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
    /// TournamentNodeNames
    /// </summary>
    public class TournamentNodeNames : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TournamentNodeNames" /> class.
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
        public TournamentNodeNames(Option<BaseFormattedName> lOCAL = default, Option<BaseFormattedName> oDF = default, Option<BaseFormattedName> mIS = default, Option<BaseFormattedName> pRINT = default, Option<BaseFormattedName> sCB = default, Option<BaseFormattedName> tVG = default, Option<BaseFormattedName> fULL = default, Option<BaseFormattedName> pIC = default, Option<BaseFormattedName> cODE = default)
        {
            // The constructor copies each Option as given, so a default argument leaves that key
            // unset. The public setters instead wrap any assigned value, null included, in a new
            // Option, which marks the key set; a set null later makes WriteProperties throw. The
            // getters turn the Option back into its value through the conversion that Option
            // defines.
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
        public Option<BaseFormattedName> LOCALOption { get; private set; }

        /// <summary>
        /// Gets or Sets LOCAL
        /// </summary>
        [JsonPropertyName("LOCAL")]
        public BaseFormattedName LOCAL { get { return this.LOCALOption; } set { this.LOCALOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of ODF
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> ODFOption { get; private set; }

        /// <summary>
        /// Gets or Sets ODF
        /// </summary>
        [JsonPropertyName("ODF")]
        public BaseFormattedName ODF { get { return this.ODFOption; } set { this.ODFOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of MIS
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> MISOption { get; private set; }

        /// <summary>
        /// Gets or Sets MIS
        /// </summary>
        [JsonPropertyName("MIS")]
        public BaseFormattedName MIS { get { return this.MISOption; } set { this.MISOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of PRINT
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PRINTOption { get; private set; }

        /// <summary>
        /// Gets or Sets PRINT
        /// </summary>
        [JsonPropertyName("PRINT")]
        public BaseFormattedName PRINT { get { return this.PRINTOption; } set { this.PRINTOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of SCB
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> SCBOption { get; private set; }

        /// <summary>
        /// Gets or Sets SCB
        /// </summary>
        [JsonPropertyName("SCB")]
        public BaseFormattedName SCB { get { return this.SCBOption; } set { this.SCBOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of TVG
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> TVGOption { get; private set; }

        /// <summary>
        /// Gets or Sets TVG
        /// </summary>
        [JsonPropertyName("TVG")]
        public BaseFormattedName TVG { get { return this.TVGOption; } set { this.TVGOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of FULL
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> FULLOption { get; private set; }

        /// <summary>
        /// Gets or Sets FULL
        /// </summary>
        [JsonPropertyName("FULL")]
        public BaseFormattedName FULL { get { return this.FULLOption; } set { this.FULLOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of PIC
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> PICOption { get; private set; }

        /// <summary>
        /// Gets or Sets PIC
        /// </summary>
        [JsonPropertyName("PIC")]
        public BaseFormattedName PIC { get { return this.PICOption; } set { this.PICOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Used to track the state of CODE
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<BaseFormattedName> CODEOption { get; private set; }

        /// <summary>
        /// Gets or Sets CODE
        /// </summary>
        [JsonPropertyName("CODE")]
        public BaseFormattedName CODE { get { return this.CODEOption; } set { this.CODEOption = new Option<BaseFormattedName>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each name is appended through StringBuilder.Append(object), which uses the value's
            // own ToString and appends nothing for null, so a null value prints as an empty field
            // after its label.
            var sb = new StringBuilder();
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
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked here, so validating this type reports no errors whatever the
            // nine keys hold; null checks happen only in the converter.
            yield break;
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="TournamentNodeNames" />
    /// </summary>
    public class TournamentNodeNamesJsonConverter : JsonConverter<TournamentNodeNames>
    {
        /// <summary>
        /// Deserializes json to <see cref="TournamentNodeNames" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override TournamentNodeNames Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the reference point: the loop ends at the end
            // token back at this depth, and only property names exactly one level deeper belong to
            // this object. For a top-level object the start is at depth 0 and its own keys sit at
            // depth 1.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a string or number, cannot hold the keys and is
            // rejected with a JsonException before anything else is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // An array start is accepted, but an array holds values rather than property names, so
            // its own level never matches the key check below and an array yields an instance with
            // no key set.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every local starts at default and is replaced by a constructed Option only when its
            // key appears with a non-null value, which is how an absent key stays unset all the
            // way to the constructor.
            Option<BaseFormattedName> lOCAL = default;
            Option<BaseFormattedName> oDF = default;
            Option<BaseFormattedName> mIS = default;
            Option<BaseFormattedName> pRINT = default;
            Option<BaseFormattedName> sCB = default;
            Option<BaseFormattedName> tVG = default;
            Option<BaseFormattedName> fULL = default;
            Option<BaseFormattedName> pIC = default;
            Option<BaseFormattedName> cODE = default;

            // Each pass reads one token. Tokens of values that no Deserialize call consumes, such
            // as those of unknown keys, are simply walked past on later passes.
            while (utf8JsonReader.Read())
            {
                // Both end checks also compare depth, so the end token of a nested object or array
                // inside an unknown key does not stop the loop early.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // An array start can only finish here at its matching end token, since no key
                // inside it is ever collected.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Names at other depths belong to nested values and are ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // This Read moves the reader from the name onto the first token of its value,
                    // which the case below inspects or hands to the serializer.
                    utf8JsonReader.Read();

                    // Matching is exact and case-sensitive; a repeated key is read again, and the
                    // later value replaces the earlier one.
                    switch (propertyName)
                    {
                        case "LOCAL":
                            // Inside the switch, continue goes on to the next loop pass rather
                            // than leaving the switch. A JSON null therefore leaves the Option
                            // unset and is treated the same as a missing key: for example,
                            // {"LOCAL": null} gives an instance whose LOCALOption is not set.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Deserialize consumes the whole value and leaves the reader on its
                            // last token, such as the closing brace of an object, so the next loop
                            // pass starts after it; the same holds for each case that follows.
                            lOCAL = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "ODF":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            oDF = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "MIS":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            mIS = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PRINT":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            pRINT = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "SCB":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            sCB = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "TVG":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            tVG = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "FULL":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            fULL = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PIC":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            pIC = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CODE":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            cODE = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown keys are skipped without error: the reader stays on their
                        // value's first token, and the loop steps through the rest of that value.
                        default:
                            break;
                    }
                }
            }

            // A key counts as an error only when it was set yet its deserialized value came out
            // null. A JSON null never reaches here because it was skipped above, so this catches a
            // nested converter that returned null. The nine checks run in the order shown, and the
            // first failure throws.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException(nameof(lOCAL), "Property is not nullable for class TournamentNodeNames.");

            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException(nameof(oDF), "Property is not nullable for class TournamentNodeNames.");

            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException(nameof(mIS), "Property is not nullable for class TournamentNodeNames.");

            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException(nameof(pRINT), "Property is not nullable for class TournamentNodeNames.");

            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException(nameof(sCB), "Property is not nullable for class TournamentNodeNames.");

            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException(nameof(tVG), "Property is not nullable for class TournamentNodeNames.");

            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException(nameof(fULL), "Property is not nullable for class TournamentNodeNames.");

            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException(nameof(pIC), "Property is not nullable for class TournamentNodeNames.");

            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException(nameof(cODE), "Property is not nullable for class TournamentNodeNames.");

            // The Options are passed positionally in the constructor's parameter order, so
            // reordering either list would attach names to the wrong keys.
            return new TournamentNodeNames(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

        /// <summary>
        /// Serializes a <see cref="TournamentNodeNames" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="tournamentNodeNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, TournamentNodeNames tournamentNodeNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // The object braces are written here, while WriteProperties emits only the name and
            // value pairs between them.
            writer.WriteStartObject();

            WriteProperties(writer, tournamentNodeNames, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes <see cref="TournamentNodeNames" /> properties
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="tournamentNodeNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, TournamentNodeNames tournamentNodeNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // All nine checks run before any pair is written, so a set-but-null key throws after
            // the opening brace but before any property output. A key becomes set-but-null when a
            // caller assigns null through a public setter.
            if (tournamentNodeNames.LOCALOption.IsSet && tournamentNodeNames.LOCAL == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.LOCAL), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.ODFOption.IsSet && tournamentNodeNames.ODF == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.ODF), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.MISOption.IsSet && tournamentNodeNames.MIS == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.MIS), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.PRINTOption.IsSet && tournamentNodeNames.PRINT == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.PRINT), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.SCBOption.IsSet && tournamentNodeNames.SCB == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.SCB), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.TVGOption.IsSet && tournamentNodeNames.TVG == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.TVG), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.FULLOption.IsSet && tournamentNodeNames.FULL == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.FULL), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.PICOption.IsSet && tournamentNodeNames.PIC == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.PIC), "Property is required for class TournamentNodeNames.");

            if (tournamentNodeNames.CODEOption.IsSet && tournamentNodeNames.CODE == null)
                throw new ArgumentNullException(nameof(tournamentNodeNames.CODE), "Property is required for class TournamentNodeNames.");

            // Only set keys are written, in this fixed order regardless of the order they were
            // read in. An unset key produces no name at all, so reading and then writing an object
            // with only LOCAL and CODE yields just those two properties.
            if (tournamentNodeNames.LOCALOption.IsSet)
            {
                writer.WritePropertyName("LOCAL");
                // The value goes through JsonSerializer with the caller's options, so whatever
                // converter those options hold for BaseFormattedName also shapes the output here
                // and for each key below.
                JsonSerializer.Serialize(writer, tournamentNodeNames.LOCAL, jsonSerializerOptions);
            }
            if (tournamentNodeNames.ODFOption.IsSet)
            {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, tournamentNodeNames.ODF, jsonSerializerOptions);
            }
            if (tournamentNodeNames.MISOption.IsSet)
            {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, tournamentNodeNames.MIS, jsonSerializerOptions);
            }
            if (tournamentNodeNames.PRINTOption.IsSet)
            {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, tournamentNodeNames.PRINT, jsonSerializerOptions);
            }
            if (tournamentNodeNames.SCBOption.IsSet)
            {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, tournamentNodeNames.SCB, jsonSerializerOptions);
            }
            if (tournamentNodeNames.TVGOption.IsSet)
            {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, tournamentNodeNames.TVG, jsonSerializerOptions);
            }
            if (tournamentNodeNames.FULLOption.IsSet)
            {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, tournamentNodeNames.FULL, jsonSerializerOptions);
            }
            if (tournamentNodeNames.PICOption.IsSet)
            {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, tournamentNodeNames.PIC, jsonSerializerOptions);
            }
            if (tournamentNodeNames.CODEOption.IsSet)
            {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, tournamentNodeNames.CODE, jsonSerializerOptions);
            }
        }
    }
}
