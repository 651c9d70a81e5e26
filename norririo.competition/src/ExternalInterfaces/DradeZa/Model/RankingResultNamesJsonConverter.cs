/*
 * Converts RankingResultNames to and from JSON through nine optional members, each a
 * BaseFormattedName stored under an upper-case property name. Read walks the tokens of one object
 * and hands each recognised value to JsonSerializer, so that converters registered for
 * BaseFormattedName do the nested work. It collects the results in Option locals, which stay unset
 * when a key is absent or its value is JSON null. After the walk it rejects any Option that was
 * set yet holds null, then passes all nine to the RankingResultNames constructor in a fixed order.
 * Write emits the braces and leaves the body to WriteProperties, which validates every member
 * first and then writes only those whose Option is set.
 */
using System;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type RankingResultNames
    /// </summary>
	public class RankingResultNamesJsonConverter : JsonConverter<RankingResultNames>
	{
		/// <summary>
		/// Deserializes json to RankingResultNames
		/// </summary>
		/// <param name="utf8JsonReader"></param>
		/// <param name="typeToConvert"></param>
		/// <param name="jsonSerializerOptions"></param>
		/// <returns></returns>
        /// <exception cref="JsonException"></exception>
		public override RankingResultNames Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
		{
		    // The depth of the opening token controls both when the loop exits and which property
		    // names count. For an object read at depth 0, its own property names sit at depth 1
		    // and its closing brace is back at depth 0.
		    int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array start is accepted; a scalar or a null at this position
            // raises JsonException before any token is consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Remembering which token opened the value decides which closing token, EndObject or
            // EndArray, may end the loop.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each Option starts as default, which is the not-set state. It becomes set only when
            // its key appears with a non-null value, so an absent key and a JSON null both leave
            // the member unset.
            Option<BaseFormattedName> lOCAL = default;
            Option<BaseFormattedName> oDF = default;
            Option<BaseFormattedName> mIS = default;
            Option<BaseFormattedName> pRINT = default;
            Option<BaseFormattedName> sCB = default;
            Option<BaseFormattedName> tVG = default;
            Option<BaseFormattedName> fULL = default;
            Option<BaseFormattedName> pIC = default;
            Option<BaseFormattedName> cODE = default;

            // Each pass advances one token. The loop stops at the closing token that matches the
            // opening one at the same depth, or when Read has no more tokens.
            while (utf8JsonReader.Read())
            {
                // A closing brace deeper than the start belongs to a nested value and is passed
                // over; only the one at the starting depth ends this object.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The same rule holds for an array at the start: only the EndArray at the starting
                // depth ends the loop.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Names are taken only one level below the start, so keys inside nested or unknown
                // values never match. In {"X":{"LOCAL":{}}} read from depth 0, the inner LOCAL
                // sits at depth 2, and the test 0 == 2 - 1 fails.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves the reader from the property name onto the first token of its value,
                    // which each case then inspects or deserializes.
                    utf8JsonReader.Read();

                    // Matching is exact and case-sensitive, so "local" or "Local" falls to the
                    // default branch and is dropped.
                    switch (propertyName)
                    {
                        case "LOCAL":
                            // A JSON null is skipped rather than stored, so the Option stays unset
                            // instead of becoming set with null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Deserialize with the ref reader consumes the whole nested value and
                            // leaves the reader on its last token, so the next Read of the loop
                            // moves past it. Keys inside that value never reach this switch.
                            lOCAL = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "ODF":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            oDF = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "MIS":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            mIS = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PRINT":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            pRINT = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "SCB":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            sCB = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "TVG":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            tVG = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "FULL":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            fULL = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "PIC":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            pIC = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CODE":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            cODE = new Option<BaseFormattedName>(JsonSerializer.Deserialize<BaseFormattedName>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown keys are ignored. If their value is an object or array, the loop
                        // walks through its tokens, and the depth test keeps the inner names from
                        // matching.
                        default:
                            break;
                    }
                }
            }

            // Null tokens never set an Option above, so these checks fire only when
            // deserialization returned null for a non-null token. They throw
            // ArgumentNullException, not JsonException.
            if (lOCAL.IsSet && lOCAL.Value == null)
                throw new ArgumentNullException(nameof(lOCAL), "Property is not nullable for class RankingResultNames.");

            if (oDF.IsSet && oDF.Value == null)
                throw new ArgumentNullException(nameof(oDF), "Property is not nullable for class RankingResultNames.");

            if (mIS.IsSet && mIS.Value == null)
                throw new ArgumentNullException(nameof(mIS), "Property is not nullable for class RankingResultNames.");

            if (pRINT.IsSet && pRINT.Value == null)
                throw new ArgumentNullException(nameof(pRINT), "Property is not nullable for class RankingResultNames.");

            if (sCB.IsSet && sCB.Value == null)
                throw new ArgumentNullException(nameof(sCB), "Property is not nullable for class RankingResultNames.");

            if (tVG.IsSet && tVG.Value == null)
                throw new ArgumentNullException(nameof(tVG), "Property is not nullable for class RankingResultNames.");

            if (fULL.IsSet && fULL.Value == null)
                throw new ArgumentNullException(nameof(fULL), "Property is not nullable for class RankingResultNames.");

            if (pIC.IsSet && pIC.Value == null)
                throw new ArgumentNullException(nameof(pIC), "Property is not nullable for class RankingResultNames.");

            if (cODE.IsSet && cODE.Value == null)
                throw new ArgumentNullException(nameof(cODE), "Property is not nullable for class RankingResultNames.");

            // The constructor takes the Options by position, so this argument order must match its
            // parameter order.
            return new RankingResultNames(lOCAL, oDF, mIS, pRINT, sCB, tVG, fULL, pIC, cODE);
        }

    /// <summary>
    /// Serializes a RankingResultNames
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="rankingResultNames"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, RankingResultNames rankingResultNames, JsonSerializerOptions jsonSerializerOptions)
    {
        // WriteProperties writes only the members, without braces, so a caller that is already
        // inside an object can use it on its own.
        writer.WriteStartObject();
        
        WriteProperties(writer, rankingResultNames, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of RankingResultNames
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="rankingResultNames"></param>
    /// <param name="jsonSerializerOptions"></param>
     public void WriteProperties(Utf8JsonWriter writer, RankingResultNames rankingResultNames, JsonSerializerOptions jsonSerializerOptions)
     {
            // All nine checks run before anything is written. A set member holding null therefore
            // throws ArgumentNullException before any property of this object reaches the writer.
            if (rankingResultNames.LOCALOption.IsSet && rankingResultNames.LOCAL == null)
                throw new ArgumentNullException(nameof(rankingResultNames.LOCAL), "Property is required for class RankingResultNames.");

            if (rankingResultNames.ODFOption.IsSet && rankingResultNames.ODF == null)
                throw new ArgumentNullException(nameof(rankingResultNames.ODF), "Property is required for class RankingResultNames.");

            if (rankingResultNames.MISOption.IsSet && rankingResultNames.MIS == null)
                throw new ArgumentNullException(nameof(rankingResultNames.MIS), "Property is required for class RankingResultNames.");

            if (rankingResultNames.PRINTOption.IsSet && rankingResultNames.PRINT == null)
                throw new ArgumentNullException(nameof(rankingResultNames.PRINT), "Property is required for class RankingResultNames.");

            if (rankingResultNames.SCBOption.IsSet && rankingResultNames.SCB == null)
                throw new ArgumentNullException(nameof(rankingResultNames.SCB), "Property is required for class RankingResultNames.");

            if (rankingResultNames.TVGOption.IsSet && rankingResultNames.TVG == null)
                throw new ArgumentNullException(nameof(rankingResultNames.TVG), "Property is required for class RankingResultNames.");

            if (rankingResultNames.FULLOption.IsSet && rankingResultNames.FULL == null)
                throw new ArgumentNullException(nameof(rankingResultNames.FULL), "Property is required for class RankingResultNames.");

            if (rankingResultNames.PICOption.IsSet && rankingResultNames.PIC == null)
                throw new ArgumentNullException(nameof(rankingResultNames.PIC), "Property is required for class RankingResultNames.");

            if (rankingResultNames.CODEOption.IsSet && rankingResultNames.CODE == null)
                throw new ArgumentNullException(nameof(rankingResultNames.CODE), "Property is required for class RankingResultNames.");

            // A member is written only when its Option is set. An unset member is left out
            // entirely rather than written as null, and members always appear in this order
            // whatever the input order was.
            if (rankingResultNames.LOCALOption.IsSet)
            {
                writer.WritePropertyName("LOCAL");
                // The value is serialized with the same options, so any converters configured
                // there also apply to each nested name.
                JsonSerializer.Serialize(writer, rankingResultNames.LOCAL, jsonSerializerOptions);
            }
            if (rankingResultNames.ODFOption.IsSet)
            {
                writer.WritePropertyName("ODF");
                JsonSerializer.Serialize(writer, rankingResultNames.ODF, jsonSerializerOptions);
            }
            if (rankingResultNames.MISOption.IsSet)
            {
                writer.WritePropertyName("MIS");
                JsonSerializer.Serialize(writer, rankingResultNames.MIS, jsonSerializerOptions);
            }
            if (rankingResultNames.PRINTOption.IsSet)
            {
                writer.WritePropertyName("PRINT");
                JsonSerializer.Serialize(writer, rankingResultNames.PRINT, jsonSerializerOptions);
            }
            if (rankingResultNames.SCBOption.IsSet)
            {
                writer.WritePropertyName("SCB");
                JsonSerializer.Serialize(writer, rankingResultNames.SCB, jsonSerializerOptions);
            }
            if (rankingResultNames.TVGOption.IsSet)
            {
                writer.WritePropertyName("TVG");
                JsonSerializer.Serialize(writer, rankingResultNames.TVG, jsonSerializerOptions);
            }
            if (rankingResultNames.FULLOption.IsSet)
            {
                writer.WritePropertyName("FULL");
                JsonSerializer.Serialize(writer, rankingResultNames.FULL, jsonSerializerOptions);
            }
            if (rankingResultNames.PICOption.IsSet)
            {
                writer.WritePropertyName("PIC");
                JsonSerializer.Serialize(writer, rankingResultNames.PIC, jsonSerializerOptions);
            }
            if (rankingResultNames.CODEOption.IsSet)
            {
                writer.WritePropertyName("CODE");
                JsonSerializer.Serialize(writer, rankingResultNames.CODE, jsonSerializerOptions);
            }
     }
    }
}
