/*
 * Converts the HeightRound model to and from JSON with System.Text.Json, using Option wrappers to
 * record whether each property was present at all. Read walks the tokens of one value and collects
 * the known direct-child properties into locals. It then checks that height, attempts and
 * resultAfterRound are present and non-null before calling the HeightRound constructor. Write
 * opens an object and hands off to WriteProperties, which validates null rules first and then
 * emits the three required strings followed by only those optional properties whose Option is set.
 * Nested rankings and lists go back through JsonSerializer with the same options.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for the HeightRound object.
    /// </summary>
    public class HeightRoundJsonConverter : JsonConverter<HeightRound>
    {
        /// <summary>
        /// Returns a HeightRound from the Json object
        /// </summary>
        public override HeightRound Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth identifies two things: the matching closing token, and the level
            // at which this value's own property names sit, which is one deeper.
            int startDepth = utf8JsonReader.CurrentDepth;
            // The reader must already sit on the opening token of the value; a bare null, string
            // or number is rejected with a JsonException before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartArray && utf8JsonReader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }
            // Remembered so the loop stops only on a closing token of the same kind as the opener.
            JsonTokenType startToken = utf8JsonReader.TokenType;

            // Each local starts as a default Option, meaning not present, and becomes set only
            // when its property is read. This lets the checks after the loop tell a missing
            // property from one that was given.
            Option<string> height = default;
            Option<string> attempts = default;
            Option<string> resultAfterRound = default;
            Option<int?> round = default;
            Option<CombinedResultRelatedRankings> relatedRankings = default;
            Option<string> rankAfterRound = default;
            Option<bool?> tieRankAfterRound = default;
            Option<int?> displayOrderAfterRound = default;
            Option<List<string>> rankBeforeAttempt = default;
            Option<List<bool>> tieRankBeforeAttempt = default;
            Option<List<string>> rankAfterAttempt = default;
            Option<List<bool>> tieRankAfterAttempt = default;
            Option<string> recordFlagsRound = default;
            Option<List<string>> recordFlagsBeforeAttempt = default;
            Option<List<string>> recordFlagsAfterAttempt = default;
            Option<List<string>> startTimestamp = default;
            Option<List<string>> endTimestamp = default;

            // Every token of the value is visited, including the contents of property values that
            // no case consumes.
            while (utf8JsonReader.Read())
            {
                // Stop at the token that closes the opener; closing tokens of nested content have
                // a greater depth and are passed over.
                if (startToken == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && startDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                if(startToken == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && startDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // Only property names exactly one level below the opener count as this value's
                // properties. For {"height":"2.10","extra":{"height":"x"}} read from depth 0, the
                // outer height is at depth 1 and is taken, while the inner height is at depth 2
                // and ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && startDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token that the cases read. A nested object or array is
                    // consumed by JsonSerializer.Deserialize, which leaves the reader on the
                    // value's closing token, so the next Read continues after it.
                    utf8JsonReader.Read();
                    
                    switch (propertyName)
                    {
                        // String cases store whatever GetString returns, and a null token yields
                        // null. The checks after the loop then reject null for height, attempts
                        // and resultAfterRound, but keep it for rankAfterRound and
                        // recordFlagsRound.
                        case "height":
                            height = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "attempts":
                            attempts = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultAfterRound":
                            resultAfterRound = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "round":
                            // On a null token, continue applies to the enclosing while loop, so
                            // round stays unset rather than holding null. A token that is not a
                            // number makes GetInt32 throw.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            round = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "relatedRankings":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // The nested rankings object is deserialized with the caller's
                            // options, so any converter registered in them for
                            // CombinedResultRelatedRankings takes part.
                            relatedRankings = new Option<CombinedResultRelatedRankings>(JsonSerializer.Deserialize<CombinedResultRelatedRankings>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankAfterRound":
                            rankAfterRound = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tieRankAfterRound":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            tieRankAfterRound = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "displayOrderAfterRound":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            displayOrderAfterRound = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "rankBeforeAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            // List properties follow one pattern: a null token leaves them unset;
                            // otherwise the whole array is deserialized in a single call.
                            rankBeforeAttempt = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "tieRankBeforeAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            tieRankBeforeAttempt = new Option<List<bool>>(JsonSerializer.Deserialize<List<bool>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankAfterAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            rankAfterAttempt = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "tieRankAfterAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            tieRankAfterAttempt = new Option<List<bool>>(JsonSerializer.Deserialize<List<bool>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "recordFlagsRound":
                            recordFlagsRound = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordFlagsBeforeAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            recordFlagsBeforeAttempt = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "recordFlagsAfterAttempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            recordFlagsAfterAttempt = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "startTimestamp":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;
                            startTimestamp = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "endTimestamp":
                            // Written as an if rather than continue, but with the same effect: a
                            // null token leaves endTimestamp unset.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                endTimestamp = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown property names are ignored. If their value is an object or
                        // array, the loop walks its tokens without matching them, because of the
                        // depth check.
                        default:
                            break;
                    }
                }
            }

            // A missing required property raises ArgumentException naming the local, not a
            // JsonException.
            if (!height.IsSet)
                throw new ArgumentException("Property is required for class HeightRound.", nameof(height));

            if (!attempts.IsSet)
                throw new ArgumentException("Property is required for class HeightRound.", nameof(attempts));

            if (!resultAfterRound.IsSet)
                throw new ArgumentException("Property is required for class HeightRound.", nameof(resultAfterRound));

            // A required string that is present but null raises ArgumentNullException. For
            // {"height":null,"attempts":"XO","resultAfterRound":"2.10"}, height is set holding
            // null, and this check throws.
            if (height.IsSet && height.Value == null)
                throw new ArgumentNullException(nameof(height), "Property is not nullable for class HeightRound.");

            if (attempts.IsSet && attempts.Value == null)
                throw new ArgumentNullException(nameof(attempts), "Property is not nullable for class HeightRound.");

            if (resultAfterRound.IsSet && resultAfterRound.Value == null)
                throw new ArgumentNullException(nameof(resultAfterRound), "Property is not nullable for class HeightRound.");

            // The same non-null rule covers every remaining Option except rankAfterRound,
            // recordFlagsRound, recordFlagsBeforeAttempt and recordFlagsAfterAttempt, which may
            // carry null into the model.
            if (round.IsSet && round.Value == null)
                throw new ArgumentNullException(nameof(round), "Property is not nullable for class HeightRound.");

            if (relatedRankings.IsSet && relatedRankings.Value == null)
                throw new ArgumentNullException(nameof(relatedRankings), "Property is not nullable for class HeightRound.");

            if (tieRankAfterRound.IsSet && tieRankAfterRound.Value == null)
                throw new ArgumentNullException(nameof(tieRankAfterRound), "Property is not nullable for class HeightRound.");

            if (displayOrderAfterRound.IsSet && displayOrderAfterRound.Value == null)
                throw new ArgumentNullException(nameof(displayOrderAfterRound), "Property is not nullable for class HeightRound.");

            if (rankBeforeAttempt.IsSet && rankBeforeAttempt.Value == null)
                throw new ArgumentNullException(nameof(rankBeforeAttempt), "Property is not nullable for class HeightRound.");

            if (tieRankBeforeAttempt.IsSet && tieRankBeforeAttempt.Value == null)
                throw new ArgumentNullException(nameof(tieRankBeforeAttempt), "Property is not nullable for class HeightRound.");

            if (rankAfterAttempt.IsSet && rankAfterAttempt.Value == null)
                throw new ArgumentNullException(nameof(rankAfterAttempt), "Property is not nullable for class HeightRound.");

            if (tieRankAfterAttempt.IsSet && tieRankAfterAttempt.Value == null)
                throw new ArgumentNullException(nameof(tieRankAfterAttempt), "Property is not nullable for class HeightRound.");

            if (startTimestamp.IsSet && startTimestamp.Value == null)
                throw new ArgumentNullException(nameof(startTimestamp), "Property is not nullable for class HeightRound.");

            if (endTimestamp.IsSet && endTimestamp.Value == null)
                throw new ArgumentNullException(nameof(endTimestamp), "Property is not nullable for class HeightRound.");

            // Required strings are passed unwrapped, while each optional value is passed as its
            // Option so the model keeps whether it was present.
            return new HeightRound(height.Value, attempts.Value, resultAfterRound.Value, round, relatedRankings, rankAfterRound, tieRankAfterRound, displayOrderAfterRound, rankBeforeAttempt, tieRankBeforeAttempt, rankAfterAttempt, tieRankAfterAttempt, recordFlagsRound, recordFlagsBeforeAttempt, recordFlagsAfterAttempt, startTimestamp, endTimestamp);
        }

        /// <summary>
        /// Serializes a HeightRound
        /// </summary>
        public override void Write(Utf8JsonWriter writer, HeightRound heightRound, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write produces a complete object. WriteProperties writes only the members, so it can
            // also add them to an object already opened on the writer.
            writer.WriteStartObject();

            WriteProperties(writer, heightRound, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of HeightRound
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, HeightRound heightRound, JsonSerializerOptions jsonSerializerOptions)
        {
            // All validation runs before the first property is written. A failure therefore leaves
            // at most the opening brace from Write, never a partial list of members.
            if (heightRound.Height == null)
                throw new ArgumentNullException(nameof(heightRound.Height), "Property is required for class HeightRound.");

            if (heightRound.Attempts == null)
                throw new ArgumentNullException(nameof(heightRound.Attempts), "Property is required for class HeightRound.");

            if (heightRound.ResultAfterRound == null)
                throw new ArgumentNullException(nameof(heightRound.ResultAfterRound), "Property is required for class HeightRound.");

            // A set Option holding a null object or list is rejected here, while an unset Option
            // is simply omitted below.
            if (heightRound.RelatedRankingsOption.IsSet && heightRound.RelatedRankings == null)
                throw new ArgumentNullException(nameof(heightRound.RelatedRankings), "Property is required for class HeightRound.");

            if (heightRound.RankBeforeAttemptOption.IsSet && heightRound.RankBeforeAttempt == null)
                throw new ArgumentNullException(nameof(heightRound.RankBeforeAttempt), "Property is required for class HeightRound.");

            if (heightRound.TieRankBeforeAttemptOption.IsSet && heightRound.TieRankBeforeAttempt == null)
                throw new ArgumentNullException(nameof(heightRound.TieRankBeforeAttempt), "Property is required for class HeightRound.");

            if (heightRound.RankAfterAttemptOption.IsSet && heightRound.RankAfterAttempt == null)
                throw new ArgumentNullException(nameof(heightRound.RankAfterAttempt), "Property is required for class HeightRound.");

            if (heightRound.TieRankAfterAttemptOption.IsSet && heightRound.TieRankAfterAttempt == null)
                throw new ArgumentNullException(nameof(heightRound.TieRankAfterAttempt), "Property is required for class HeightRound.");

            if (heightRound.StartTimestampOption.IsSet && heightRound.StartTimestamp == null)
                throw new ArgumentNullException(nameof(heightRound.StartTimestamp), "Property is required for class HeightRound.");

            if (heightRound.EndTimestampOption.IsSet && heightRound.EndTimestamp == null)
                throw new ArgumentNullException(nameof(heightRound.EndTimestamp), "Property is required for class HeightRound.");

            // The three required strings are always written first and in this order. Unset options
            // below produce no output, so an absent property stays absent instead of becoming
            // null.
            writer.WriteString("height", heightRound.Height);

            writer.WriteString("attempts", heightRound.Attempts);

            writer.WriteString("resultAfterRound", heightRound.ResultAfterRound);

            if (heightRound.RoundOption.IsSet)
            {
                // Round is written only when set; the inner .Value unwraps the nullable number, so
                // a set option is expected to hold one.
                writer.WriteNumber("round", heightRound.RoundOption.Value.Value);
            }

            if (heightRound.RelatedRankingsOption.IsSet)
            {
                writer.WritePropertyName("relatedRankings");
                // Nested values are serialized with the caller's options, matching how Read
                // deserializes them.
                JsonSerializer.Serialize(writer, heightRound.RelatedRankings, jsonSerializerOptions);
            }

            if (heightRound.RankAfterRoundOption.IsSet)
            {
                // rankAfterRound may be set to null, and that is written as an explicit JSON null
                // rather than omitted.
                if (heightRound.RankAfterRoundOption.Value != null)
                    writer.WriteString("rankAfterRound", heightRound.RankAfterRound);
                else
                    writer.WriteNull("rankAfterRound");
            }

            if (heightRound.TieRankAfterRoundOption.IsSet)
            {
                // Unwrapped the same way as round; a set option is expected to hold a boolean.
                writer.WriteBoolean("tieRankAfterRound", heightRound.TieRankAfterRoundOption.Value.Value);
            }

            if (heightRound.DisplayOrderAfterRoundOption.IsSet)
            {
                writer.WriteNumber("displayOrderAfterRound", heightRound.DisplayOrderAfterRoundOption.Value.Value);
            }

            // These lists already passed the null check above, so a set option is always written
            // as an array.
            if (heightRound.RankBeforeAttemptOption.IsSet)
            {
                writer.WritePropertyName("rankBeforeAttempt");
                JsonSerializer.Serialize(writer, heightRound.RankBeforeAttempt, jsonSerializerOptions);
            }

            if (heightRound.TieRankBeforeAttemptOption.IsSet)
            {
                writer.WritePropertyName("tieRankBeforeAttempt");
                JsonSerializer.Serialize(writer, heightRound.TieRankBeforeAttempt, jsonSerializerOptions);
            }

            if (heightRound.RankAfterAttemptOption.IsSet)
            {
                writer.WritePropertyName("rankAfterAttempt");
                JsonSerializer.Serialize(writer, heightRound.RankAfterAttempt, jsonSerializerOptions);
            }

            if (heightRound.TieRankAfterAttemptOption.IsSet)
            {
                writer.WritePropertyName("tieRankAfterAttempt");
                JsonSerializer.Serialize(writer, heightRound.TieRankAfterAttempt, jsonSerializerOptions);
            }

            if (heightRound.RecordFlagsRoundOption.IsSet)
            {
                // Like rankAfterRound, a set recordFlagsRound holding null becomes an explicit
                // JSON null.
                if (heightRound.RecordFlagsRoundOption.Value != null)
                    writer.WriteString("recordFlagsRound", heightRound.RecordFlagsRound);
                else
                    writer.WriteNull("recordFlagsRound");
            }

            if (heightRound.RecordFlagsBeforeAttemptOption.IsSet)
            {
                // The two record flag lists are the only lists allowed to be set to null, and they
                // are written as JSON null. When Read meets that null token, it leaves the option
                // unset.
                if (heightRound.RecordFlagsBeforeAttemptOption.Value != null)
                {
                    writer.WritePropertyName("recordFlagsBeforeAttempt");
                    JsonSerializer.Serialize(writer, heightRound.RecordFlagsBeforeAttempt, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("recordFlagsBeforeAttempt");
            }

            if (heightRound.RecordFlagsAfterAttemptOption.IsSet)
            {
                if (heightRound.RecordFlagsAfterAttemptOption.Value != null)
                {
                    writer.WritePropertyName("recordFlagsAfterAttempt");
                    JsonSerializer.Serialize(writer, heightRound.RecordFlagsAfterAttempt, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("recordFlagsAfterAttempt");
            }

            // Both timestamp lists were checked for null above and are written as arrays only when
            // their option is set.
            if (heightRound.StartTimestampOption.IsSet)
            {
                writer.WritePropertyName("startTimestamp");
                JsonSerializer.Serialize(writer, heightRound.StartTimestamp, jsonSerializerOptions);
            }

            if (heightRound.EndTimestampOption.IsSet)
            {
                writer.WritePropertyName("endTimestamp");
                JsonSerializer.Serialize(writer, heightRound.EndTimestamp, jsonSerializerOptions);
            }
        }
    }
}
