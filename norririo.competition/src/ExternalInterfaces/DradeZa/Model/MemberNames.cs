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
    /// MemberNames
    /// </summary>
    public class MemberNames : IValidatableObject
    {
        /// <summary>
        /// Used to track the state of LOCAL
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<BaseFormattedName> LOCALOption { get; private set; }

        /// <summary>
        /// If participant is a team, complete team name in local language, capitalized according to local standards. Capitalization
        /// responsibility rests with the data sender.  Hyphens are used as spaces in natural language, though they will be replaced
        /// with spaces as needed before being sent to a character encoding that doesn&#x27;t supported Unicode.
        /// </summary>
        /// <value>If participant is a team, complete team name in local language, capitalized according to local standards. Capitalization
        /// responsibility rests with the data sender.  Hyphens are used as spaces in natural language, though they will be replaced
        /// with spaces as needed before being sent to a character encoding that doesn&#x27;t supported Unicode.</value>
        [JsonPropertyName("LOCAL")]
        public BaseFormattedName LOCAL { get { return (BaseFormattedName)LOCALOption; } set { LOCALOption = new(value); } }

        /// <summary>
        /// Used to track the state of ODF
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> ODFOption { get; private set; }

        /// <summary>
        /// If participant is a team, complete lower case team name in the base French alphabet with common nonassimilable diacritics
        /// preserved (ISO Latin1 plus &#x27;OE&#x27; ligature), with hyperlinks preserved.
        /// </summary>
        /// <value>If participant is a team, complete lower case team name in the base French alphabet with common nonassimilable diacritics
        /// preserved (ISO Latin1 plus &#x27;OE&#x27; ligature), with hyperlinks preserved.</value>
        [JsonPropertyName("ODF")]
        public BaseFormattedName ODF { get { return (BaseFormattedName)ODFOption; } set { ODFOption = new(value); } }

        /// <summary>
        /// Used to track the state of MIS
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> MISOption { get; private set; }

        /// <summary>
        /// Last name with initial caps and the rest lower case. In other words, title case for the last name. 
        /// </summary>
        /// <value>Last name with initial caps and the rest lower case. In other words, title case for the last name. </value>
        [JsonPropertyName("MIS")]
        public BaseFormattedName MIS { get { return (BaseFormattedName)MISOption; } set { MISOption = new(value); } }

        /// <summary>
        /// Used to track the state of PRINT
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> PRINTOption { get; private set; }

        /// <summary>
        /// If participant is an individual, complete name with given name, family name and any general name suffix, written with all
        /// keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations
        /// for given name and any general suffix provided by the rules of the receiving venue.
        /// </summary>
        /// <value>If participant is an individual, complete name with given name, family name and any general name suffix, written with all
        /// keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations
        /// for given name and any general suffix provided by the rules of the receiving venue.</value>
        [JsonPropertyName("PRINT")]
        public BaseFormattedName PRINT { get { return (BaseFormattedName)PRINTOption; } set { PRINTOption = new(value); } }

        /// <summary>
        /// Used to track the state of SCB
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> SCBOption { get; private set; }

        /// <summary>
        /// Order of family and given name and any suffix is per TAG data reference rules.
        /// </summary>
        /// <value>Order of family and given name and any suffix is per TAG data reference rules.</value>
        [JsonPropertyName("SCB")]
        public BaseFormattedName SCB { get { return (BaseFormattedName)SCBOption; } set { SCBOption = new(value); } }

        /// <summary>
        /// Used to track the state of TVG
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> TVGOption { get; private set; }

        /// <summary>
        /// If participant is an individual, any name suffix abbreviations will reflect the sport data reference from the venue.
        /// </summary>
        /// <value>If participant is an individual, any name suffix abbreviations will reflect the sport data reference from the venue.</value>
        [JsonPropertyName("TVG")]
        public BaseFormattedName TVG { get { return (BaseFormattedName)TVGOption; } set { TVGOption = new(value); } }

        /// <summary>
        /// Used to track the state of FULL
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> FULLOption { get; private set; }

        /// <summary>
        /// If participant is an individual, complete name with given name and family name and any general name suffix, written with
        /// any conventional Latin-1 diacritical marks and abbreviations  for given name and any general suffix provided by the
        /// rules of the receiving venue.
        /// </summary>
        /// <value>If participant is an individual, complete name with given name and family name and any general name suffix, written with
        /// any conventional Latin-1 diacritical marks and abbreviations  for given name and any general suffix provided by the
        /// rules of the receiving venue.</value>
        [JsonPropertyName("FULL")]
        public BaseFormattedName FULL { get { return (BaseFormattedName)FULLOption; } set { FULLOption = new(value); } }

        /// <summary>
        /// Used to track the state of PIC
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> PICOption { get; private set; }

        /// <summary>
        /// If participant is an individual, given name initial, family name, any general name suffix abbreviations, written with all
        /// keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations
        /// for given name and any general suffix provided by the rules of the receiving venue. The initial can be a single letter
        /// or a digraph that is treated as a single letter, but the format chosen is that for the most common letter display representation
        /// of the given name of this participant.
        /// </summary>
        /// <value>If participant is an individual, given name initial, family name, any general name suffix abbreviations, written with all
        /// keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations
        /// for given name and any general suffix provided by the rules of the receiving venue. The initial can be a single letter
        /// or a digraph that is treated as a single letter, but the format chosen is that for the most common letter display representation
        /// of the given name of this participant.</value>
        [JsonPropertyName("PIC")]
        public BaseFormattedName PIC { get { return (BaseFormattedName)PICOption; } set { PICOption = new(value); } }

        /// <summary>
        /// Used to track the state of CODE
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public Option<BaseFormattedName> CODEOption { get; private set; }

        /// <summary>
        /// If participant is a national team, IOC Country code from sport data reference data supplied by racemap file creator, written
        /// with all letters in capital letters, in a non-parseable format.  If participant is a team of different countries or
        /// if the country doesn&#x27;t have an IOC Country Code, a title oriented string is used in the most common language of the venue.
        /// </summary>
        /// <value>If participant is a national team, IOC Country code from sport data reference data supplied by racemap file creator, written
        /// with all letters in capital letters, in a non-parseable format.  If participant is a team of different countries or
        /// if the country doesn&#x27;t have an IOC Country Code, a title oriented string is used in the most common language of the venue.</value>
        /// <example>SWP PR</example>
        [JsonPropertyName("CODE")]
        public BaseFormattedName CODE { get { return (BaseFormattedName)CODEOption; } set { CODEOption = new(value); } }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberNames" /> class.
        /// </summary>
        /// <param name="lOCAL">If participant is a team, complete team name in local language, capitalized according to local standards. Capitalization responsibility rests with the data sender.  Hyphens are used as spaces in natural language, though they will be replaced with spaces as needed before being sent to a character encoding that doesn&#x27;t supported Unicode. (required).</param>
        /// <param name="oDF">If participant is a team, complete lower case team name in the base French alphabet with common nonassimilable diacritics preserved (ISO Latin1 plus &#x27;OE&#x27; ligature), with hyperlinks preserved. (required).</param>
        /// <param name="mIS">Last name with initial caps and the rest lower case. In other words, title case for the last name.  (required).</param>
        /// <param name="pRINT">If participant is an individual, complete name with given name, family name and any general name suffix, written with all keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations for given name and any general suffix provided by the rules of the receiving venue. (required).</param>
        /// <param name="sCB">Order of family and given name and any suffix is per TAG data reference rules. (required).</param>
        /// <param name="tVG">If participant is an individual, any name suffix abbreviations will reflect the sport data reference from the venue. (required).</param>
        /// <param name="fULL">If participant is an individual, complete name with given name and family name and any general name suffix, written with any conventional Latin-1 diacritical marks and abbreviations  for given name and any general suffix provided by the rules of the receiving venue. (required).</param>
        /// <param name="pIC">If participant is an individual, given name initial, family name, any general name suffix abbreviations, written with all keys words (and only key words) in capital letters, with any conventional Latin-1 diacritical marks and abbreviations for given name and any general suffix provided by the rules of the receiving venue. The initial can be a single letter or a digraph that is treated as a single letter, but the format chosen is that for the most common letter display representation of the given name of this participant. (required).</param>
        /// <param name="cODE">If participant is a national team, IOC Country code from sport data reference data supplied by racemap file creator, written with all letters in capital letters, in a non-parseable format.  If participant is a team of different countries or if the country doesn&#x27;t have an IOC Country Code, a title oriented string is used in the most common language of the venue. (required).</param>
        [JsonConstructorAttribute]
        public MemberNames(Option<BaseFormattedName> lOCAL = default, Option<BaseFormattedName> oDF = default, Option<BaseFormattedName> mIS = default, Option<BaseFormattedName> pRINT = default, Option<BaseFormattedName> sCB = default, Option<BaseFormattedName> tVG = default, Option<BaseFormattedName> fULL = default, Option<BaseFormattedName> pIC = default, Option<BaseFormattedName> cODE = default)
        {
            // Options are stored as given, so the object remembers which names were supplied; a
            // default option means the name was absent.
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
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class MemberNames {\n");
            // The property getters cast from the option; unset names are expected to print as
            // their default.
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
            // No validation rules apply to this type, so validation always succeeds.
            yield break;
        }
    }

    /// <summary>
    /// A Converter for type <see cref="MemberNames" />
    /// </summary>
    public class MemberNamesJsonConverter : JsonConverter<MemberNames>
    {
        /// <summary>
        /// Deserializes json to <see cref="MemberNames" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <exception cref="JsonException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        public override MemberNames Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Remembers the depth of the opening token so only this object's own closing token
            // ends the loop, not that of a nested name object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must be on the start of an object or array; anything else is not a names
            // value.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each display format starts unset, so formats missing from the JSON stay absent when
            // the object is written back.
            Option<BaseFormattedName> lOCAL = default;
            Option<BaseFormattedName> oDF = default;
            Option<BaseFormattedName> mIS = default;
            Option<BaseFormattedName> pRINT = default;
            Option<BaseFormattedName> sCB = default;
            Option<BaseFormattedName> tVG = default;
            Option<BaseFormattedName> fULL = default;
            Option<BaseFormattedName> pIC = default;
            Option<BaseFormattedName> cODE = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only keys one level below the opening token are names formats; keys inside each
                // nested formatted name are skipped here.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Advances onto the value so each case sees the formatted name object or a
                    // null.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "LOCAL":
                            // A null format is treated like a missing one and left unset;
                            // otherwise the nested serializer reads the whole object and leaves
                            // the reader on its closing brace.
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                lOCAL = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "ODF":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                oDF = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "MIS":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                mIS = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PRINT":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                pRINT = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "SCB":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                sCB = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "TVG":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                tVG = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "FULL":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                fULL = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PIC":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                pIC = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CODE":
                            if(utf8JsonReader.TokenType != JsonTokenType.Null)
                                cODE = new Option<BaseFormattedName?>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown format keys are ignored so new formats from the service do not
                        // break reading.
                        default:
                            break;
                    }
                }
            }

            // A format may only be set with a real value; since nulls were left unset above, these
            // checks fail only if the nested deserialize yields null.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException(nameof(lOCAL), "Property is not nullable for class MemberNames.");

            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException(nameof(oDF), "Property is not nullable for class MemberNames.");

            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException(nameof(mIS), "Property is not nullable for class MemberNames.");

            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException(nameof(pRINT), "Property is not nullable for class MemberNames.");

            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException(nameof(sCB), "Property is not nullable for class MemberNames.");

            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException(nameof(tVG), "Property is not nullable for class MemberNames.");

            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException(nameof(fULL), "Property is not nullable for class MemberNames.");

            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException(nameof(pIC), "Property is not nullable for class MemberNames.");

            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException(nameof(cODE), "Property is not nullable for class MemberNames.");

            // The options, including which formats were present, go straight into the constructor.
            return new MemberNames(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

        /// <summary>
        /// Serializes a <see cref="MemberNames" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="memberNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, MemberNames memberNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // Braces are written here so WriteProperties can be reused to emit the formats inside
            // another object.
            writer.WriteStartObject();

            WriteProperties(writer, memberNames, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a <see cref="MemberNames" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="memberNames"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, MemberNames memberNames, JsonSerializerOptions jsonSerializerOptions)
        {
            // Every set format is checked before any output, so a null format stops the write
            // without emitting part of the object.
            if (memberNames.LOCALOption.IsSet && memberNames.LOCAL == null)
                throw new ArgumentNullException(nameof(memberNames.LOCAL), "Property is required for class MemberNames.");

            if (memberNames.ODFOption.IsSet && memberNames.ODF == null)
                throw new ArgumentNullException(nameof(memberNames.ODF), "Property is required for class MemberNames.");

            if (memberNames.MISOption.IsSet && memberNames.MIS == null)
                throw new ArgumentNullException(nameof(memberNames.MIS), "Property is required for class MemberNames.");

            if (memberNames.PRINTOption.IsSet && memberNames.PRINT == null)
                throw new ArgumentNullException(nameof(memberNames.PRINT), "Property is required for class MemberNames.");

            if (memberNames.SCBOption.IsSet && memberNames.SCB == null)
                throw new ArgumentNullException(nameof(memberNames.SCB), "Property is required for class MemberNames.");

            if (memberNames.TVGOption.IsSet && memberNames.TVG == null)
                throw new ArgumentNullException(nameof(memberNames.TVG), "Property is required for class MemberNames.");

            if (memberNames.FULLOption.IsSet && memberNames.FULL == null)
                throw new ArgumentNullException(nameof(memberNames.FULL), "Property is required for class MemberNames.");

            if (memberNames.PICOption.IsSet && memberNames.PIC == null)
                throw new ArgumentNullException(nameof(memberNames.PIC), "Property is required for class MemberNames.");

            if (memberNames.CODEOption.IsSet && memberNames.CODE == null)
                throw new ArgumentNullException(nameof(memberNames.CODE), "Property is required for class MemberNames.");

            // Only set formats are written, in a fixed order; unset ones are left out entirely
            // rather than written as null.
            if (memberNames.LOCALOption.IsSet)
            {
                writer.WritePropertyName("LOCAL");
                // Each format is handed to the serializer with the same options, so any converter
                // registered for the formatted name type is used.
                JsonSerializer.Serialize(writer, memberNames.LOCAL, jsonSerializerOptions);
            }

            if (memberNames.ODFOption.IsSet)
            {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, memberNames.ODF, jsonSerializerOptions);
            }

            if (memberNames.MISOption.IsSet)
            {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, memberNames.MIS, jsonSerializerOptions);
            }

            if (memberNames.PRINTOption.IsSet)
            {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, memberNames.PRINT, jsonSerializerOptions);
            }

            if (memberNames.SCBOption.IsSet)
            {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, memberNames.SCB, jsonSerializerOptions);
            }

            if (memberNames.TVGOption.IsSet)
            {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, memberNames.TVG, jsonSerializerOptions);
            }

            if (memberNames.FULLOption.IsSet)
            {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, memberNames.FULL, jsonSerializerOptions);
            }

            if (memberNames.PICOption.IsSet)
            {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, memberNames.PIC, jsonSerializerOptions);
            }

            if (memberNames.CODEOption.IsSet)
            {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, memberNames.CODE, jsonSerializerOptions);
            }
        }
    }
}
