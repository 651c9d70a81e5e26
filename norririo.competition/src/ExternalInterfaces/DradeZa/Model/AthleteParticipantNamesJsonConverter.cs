/*
 * Converts AthleteParticipantNames to and from JSON as an object of up to nine optional members
 * keyed LOCAL, ODF, MIS, PRINT, SCB, TVG, FULL, PIC and CODE, each holding a BaseFormattedName.
 * Read walks the token stream once, fills one Option per key, rejects set-but-null values and then
 * builds the result from the nine options. Write opens an object and hands off to WriteProperties,
 * which checks every set option before emitting any of them and writes only the options that are
 * set. Nested BaseFormattedName values go through JsonSerializer with the caller's options, so
 * whichever converter those options resolve handles them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Keys are matched by exact, case-sensitive string comparison on read and written as fixed
    /// literals, so serializer naming policies do not change these names.
    /// </summary>
    public class AthleteParticipantNamesJsonConverter : JsonConverter<AthleteParticipantNames>
    {
        /// <summary>
        /// Expects the reader on the opening token of the value and finishes on the matching end
        /// token, as a System.Text.Json converter must; the depth recorded first is what identifies
        /// that end token.
        /// </summary>
        public override AthleteParticipantNames Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            var startingDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a string or a number, is rejected with
            // JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            var startingTokenType = utf8JsonReader.TokenType;
            // One slot per key. Each stays at default unless a matching key with a non-null value
            // is met, and a repeated key overwrites the earlier value.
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
                // Stops only on an end token at the starting depth. End tokens of nested
                // BaseFormattedName objects sit deeper and do not match. When the start was an
                // array, its matching EndArray ends the loop.
                if ((startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && startingDepth == utf8JsonReader.CurrentDepth) ||
                    (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && startingDepth == utf8JsonReader.CurrentDepth))
                    break;

                // Only property names exactly one level below the start count. Names inside nested
                // values, including those under unknown keys, are therefore not taken for this
                // object's keys.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && startingDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var jsonPropertyName = utf8JsonReader.GetString();

                    // Moves onto the property's value, so the switch below sees the value token
                    // rather than the name.
                    utf8JsonReader.Read();

                    switch (jsonPropertyName)
                    {
                        case "LOCAL":
                            // continue resumes the outer while loop, not the switch. An explicit
                            // null therefore leaves lOCAL unset, and the key is treated as if it
                            // were absent; the same holds for the other eight keys.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // Deserialize consumes the whole nested value and leaves the reader on
                            // its last token, so the loop's next Read moves on to the following
                            // property.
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
                        // Unknown keys are ignored: the reader stays on the start of their value,
                        // and the depth check above passes over every token inside it. For
                        // example, {"LOCAL":{...},"ODF":null,"XYZ":{"name":"a"}} yields only LOCAL
                        // set, with ODF unset and XYZ dropped.
                        default:
                            break;
                    }
                }
            }

            // A set option holding null raises ArgumentNullException rather than JsonException, so
            // a caller that catches only JsonException will not catch it.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException(nameof(lOCAL), "Property is not nullable for class AthleteParticipantNames.");

            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException(nameof(oDF), "Property is not nullable for class AthleteParticipantNames.");

            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException(nameof(mIS), "Property is not nullable for class AthleteParticipantNames.");

            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException(nameof(pRINT), "Property is not nullable for class AthleteParticipantNames.");

            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException(nameof(sCB), "Property is not nullable for class AthleteParticipantNames.");

            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException(nameof(tVG), "Property is not nullable for class AthleteParticipantNames.");

            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException(nameof(fULL), "Property is not nullable for class AthleteParticipantNames.");

            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException(nameof(pIC), "Property is not nullable for class AthleteParticipantNames.");

            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException(nameof(cODE), "Property is not nullable for class AthleteParticipantNames.");
            
            // Passes the nine options positionally, in the same key order used above.
            return new AthleteParticipantNames(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

        /// <summary>
        /// Brackets the properties with the object's start and end tokens. WriteProperties can also
        /// be called on its own to write these members into an object the caller has already
        /// opened.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, AthleteParticipantNames athleteParticipantNames, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, athleteParticipantNames, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// All nine null checks run before anything is written. A set option whose value is null
        /// throws ArgumentNullException, so no member of this object is emitted, although Write has
        /// already opened the object.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, AthleteParticipantNames athleteParticipantNames, JsonSerializerOptions jsonSerializerOptions)
        {
            if (athleteParticipantNames.LOCALOption.IsSet && athleteParticipantNames.LOCAL == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.LOCAL), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.ODFOption.IsSet && athleteParticipantNames.ODF == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.ODF), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.MISOption.IsSet && athleteParticipantNames.MIS == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.MIS), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.PRINTOption.IsSet && athleteParticipantNames.PRINT == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.PRINT), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.SCBOption.IsSet && athleteParticipantNames.SCB == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.SCB), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.TVGOption.IsSet && athleteParticipantNames.TVG == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.TVG), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.FULLOption.IsSet && athleteParticipantNames.FULL == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.FULL), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.PICOption.IsSet && athleteParticipantNames.PIC == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.PIC), "Property is required for class AthleteParticipantNames.");

            if (athleteParticipantNames.CODEOption.IsSet && athleteParticipantNames.CODE == null)
                throw new ArgumentNullException(nameof(athleteParticipantNames.CODE), "Property is required for class AthleteParticipantNames.");

            // Only set options are written, in the fixed order LOCAL to CODE, and an unset option
            // produces no key at all. A round trip through Read and Write therefore keeps absent
            // keys absent and drops explicit nulls.
            if (athleteParticipantNames.LOCALOption.IsSet)
            {
                writer.WritePropertyName("LOCAL");
                JsonSerializer.Serialize(writer, athleteParticipantNames.LOCAL, jsonSerializerOptions);
            }
            if (athleteParticipantNames.ODFOption.IsSet)
            {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, athleteParticipantNames.ODF, jsonSerializerOptions);
            }
            if (athleteParticipantNames.MISOption.IsSet)
            {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, athleteParticipantNames.MIS, jsonSerializerOptions);
            }
            if (athleteParticipantNames.PRINTOption.IsSet)
            {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, athleteParticipantNames.PRINT, jsonSerializerOptions);
            }
            if (athleteParticipantNames.SCBOption.IsSet)
            {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, athleteParticipantNames.SCB, jsonSerializerOptions);
            }
            if (athleteParticipantNames.TVGOption.IsSet)
            {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, athleteParticipantNames.TVG, jsonSerializerOptions);
            }
            if (athleteParticipantNames.FULLOption.IsSet)
            {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, athleteParticipantNames.FULL, jsonSerializerOptions);
            }
            if (athleteParticipantNames.PICOption.IsSet)
            {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, athleteParticipantNames.PIC, jsonSerializerOptions);
            }
            if (athleteParticipantNames.CODEOption.IsSet)
            {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, athleteParticipantNames.CODE, jsonSerializerOptions);
            }
        }
    }
}
