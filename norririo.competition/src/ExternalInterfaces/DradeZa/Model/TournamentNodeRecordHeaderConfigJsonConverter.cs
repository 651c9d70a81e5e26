/*
 * Converts TournamentNodeRecordHeaderConfig to and from JSON with System.Text.Json, treating each
 * of its nine members as an optional list of RecordHeaderConfig. Read walks the tokens of one JSON
 * value and picks out the known top-level property names. It deserializes each non-null value into
 * an Option and passes all nine options to the model's constructor. Write opens an object and
 * hands off to WriteProperties, which first checks every set member for null and then emits only
 * the members whose option is set, in a fixed order. A JSON null and an absent property both leave
 * the option unset, so both are written back as an omitted property.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using FileParameter = norririo.competition.ExternalInterfaces.DradeZa.Client.FileParameter;
using OpenAPIDateConverter = norririo.competition.ExternalInterfaces.DradeZa.Client.OpenAPIDateConverter;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    /// <summary>
    /// Members are matched by exact, case-sensitive names in the switch and written under the same
    /// literal names. The options' naming policy plays no part in these names, though the options
    /// are passed on whenever a list is read or written.
    /// </summary>
    public class TournamentNodeRecordHeaderConfigJsonConverter : JsonConverter<TournamentNodeRecordHeaderConfig> {
        /// <summary>
        /// Expects the reader on the opening token and returns with it on the matching end token,
        /// which is where JsonConverter requires the reader to be left so the caller can continue
        /// after this value.
        /// </summary>
        public override TournamentNodeRecordHeaderConfig Read(ref Utf8JsonReader utf8JsonReader, System.Type typeToConvert, JsonSerializerOptions jsonSerializerOptions) {
            // The depth of the opening token is the reference: the end token at this same depth
            // closes the value, and only property names exactly one level deeper belong to this
            // object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other start, such as a string, number or null, fails at once with a
            // JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray) {
                throw new JsonException(); }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts at its default, meaning the member was not seen; only a set
            // option later makes WriteProperties emit the property.
            Option<List<RecordHeaderConfig>> lOCAL = default;
            Option<List<RecordHeaderConfig>> oDF = default;
            Option<List<RecordHeaderConfig>> mIS = default;
            Option<List<RecordHeaderConfig>> pRINT = default;
            Option<List<RecordHeaderConfig>> sCB = default;
            Option<List<RecordHeaderConfig>> tVG = default;
            Option<List<RecordHeaderConfig>> fULL = default;
            Option<List<RecordHeaderConfig>> pIC = default;
            Option<List<RecordHeaderConfig>> cODE = default;

            // Each Read advances one token. The values of unknown properties are walked through
            // token by token here, and the depth checks keep their inner names and end tokens from
            // being taken as this object's own.
            while (utf8JsonReader.Read()) {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // With the opening brace at depth 0, a top-level name such as LOCAL sits at depth
                // 1 and passes this test, while a name inside a nested element sits at depth 2 or
                // more and is ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == (utf8JsonReader.CurrentDepth - 1)) {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the property name onto its value, so each case below sees the
                    // value's first token.
                    utf8JsonReader.Read();

                    // A name that is repeated in the input is handled again, so the later value
                    // replaces the earlier one.
                    switch (propertyName) {
                        case "LOCAL":
                            // A JSON null leaves the option unset, so {"LOCAL":null} reads the
                            // same as an object with no LOCAL at all.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing bracket, so the loop's next Read lands on the following
                            // token. The same options are passed so any converters registered for
                            // RecordHeaderConfig apply.
                            lOCAL = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "ODF":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            oDF = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "MIS":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            mIS = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PRINT":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            pRINT = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "SCB":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            sCB = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "TVG":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            tVG = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "FULL":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            fULL = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PIC":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            pIC = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CODE":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) {
                                break;
                            }
                            
                            cODE = new Option<List<RecordHeaderConfig>>(JsonSerializer.Deserialize<List<RecordHeaderConfig>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // An unknown name is skipped here, and its value's tokens are passed over
                        // by the loop as described above.
                        default:
                            break;
                    }
                }
            }
            // After the loop, a set option that holds a null list is rejected, with the local
            // variable's name as the parameter name; the same check repeats for each of the nine
            // members.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException("lOCAL", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException("oDF", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException("mIS", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException("pRINT", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException("sCB", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException("tVG", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException("fULL", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException("pIC", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                
            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException("cODE", "Property is not nullable for class TournamentNodeRecordHeaderConfig.");
                

            // The options are passed in the constructor's parameter order, LOCAL first and CODE
            // last. All nine share one type, so swapping two would store lists under the wrong
            // member without any error.
            return new TournamentNodeRecordHeaderConfig(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

        /// <summary>
        /// Produces a complete object: the braces come from this method and the members from
        /// WriteProperties.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, TournamentNodeRecordHeaderConfig tournamentNodeRecordHeaderConfig, JsonSerializerOptions jsonSerializerOptions) {
            writer.WriteStartObject();

            WriteProperties(writer, tournamentNodeRecordHeaderConfig, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Emits members only, without braces, so the writer must already be inside an object.
        /// Every null check runs before any member is written, so a failure leaves no partial
        /// member list from this method, though Write has already opened the object.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, TournamentNodeRecordHeaderConfig tournamentNodeRecordHeaderConfig, JsonSerializerOptions jsonSerializerOptions) {
            // A member whose option is set but whose list is null cannot be written and raises
            // ArgumentNullException named after its JSON property.
            if (tournamentNodeRecordHeaderConfig.LOCALOption.IsSet && tournamentNodeRecordHeaderConfig.LOCAL == null)
                throw new ArgumentNullException("LOCAL", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.ODFOption.IsSet && tournamentNodeRecordHeaderConfig.ODF == null)
                throw new ArgumentNullException("ODF", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.MISOption.IsSet && tournamentNodeRecordHeaderConfig.MIS == null)
                throw new ArgumentNullException("MIS", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.PRINTOption.IsSet && tournamentNodeRecordHeaderConfig.PRINT == null)
                throw new ArgumentNullException("PRINT", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.SCBOption.IsSet && tournamentNodeRecordHeaderConfig.SCB == null)
                throw new ArgumentNullException("SCB", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.TVGOption.IsSet && tournamentNodeRecordHeaderConfig.TVG == null)
                throw new ArgumentNullException("TVG", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.FULLOption.IsSet && tournamentNodeRecordHeaderConfig.FULL == null)
                throw new ArgumentNullException("FULL", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.PICOption.IsSet && tournamentNodeRecordHeaderConfig.PIC == null)
                throw new ArgumentNullException("PIC", "Property is required for class TournamentNodeRecordHeaderConfig.");
            
            if (tournamentNodeRecordHeaderConfig.CODEOption.IsSet && tournamentNodeRecordHeaderConfig.CODE == null)
                throw new ArgumentNullException("CODE", "Property is required for class TournamentNodeRecordHeaderConfig.");
            

            // Unset members are omitted entirely rather than written as null. The output order is
            // always LOCAL, ODF, MIS, PRINT, SCB, TVG, FULL, PIC, CODE, whatever the input order.
            // For example, reading {"ODF":[],"LOCAL":null} and writing it back gives {"ODF":[]}.
            if (tournamentNodeRecordHeaderConfig.LOCALOption.IsSet) {
                writer.WritePropertyName("LOCAL");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.LOCAL, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.ODFOption.IsSet) {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.ODF, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.MISOption.IsSet) {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.MIS, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.PRINTOption.IsSet) {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.PRINT, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.SCBOption.IsSet) {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.SCB, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.TVGOption.IsSet) {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.TVG, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.FULLOption.IsSet) {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.FULL, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.PICOption.IsSet) {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.PIC, jsonSerializerOptions);
            }
            if (tournamentNodeRecordHeaderConfig.CODEOption.IsSet) {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, tournamentNodeRecordHeaderConfig.CODE, jsonSerializerOptions);
            }
        }
    }
}
