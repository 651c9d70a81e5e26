/*
 * Converts ThrowLongRound values to and from JSON for System.Text.Json. Each of the thirty
 * properties is carried as an Option, so a property missing from the JSON, a property given as
 * null and a property with a value stay distinct. Read walks the tokens of one value and fills a
 * local Option for each known property name. It then rejects nulls for the properties the model
 * does not allow to be null and passes all options to the ThrowLongRound constructor. Write opens
 * an object and hands over to WriteProperties, which runs the same kind of not-null checks and
 * then emits only the set properties, in a fixed order.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="ThrowLongRound" />
    /// </summary>
    public class ThrowLongRoundJsonConverter : JsonConverter<ThrowLongRound>
    {
        /// <summary>
        /// Deserializes json to <see cref="ThrowLongRound" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override ThrowLongRound Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is kept so the loop can tell this value's own closing
            // token and direct property names apart from those of nested objects and arrays.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array may start the value; any other token, such as a number or a
            // string, makes Read throw JsonException before anything is consumed.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // Remembered so the loop ends on the closing token that matches the opening one. For
            // an array start, property names inside its elements lie two levels below the start,
            // so none pass the depth test further down and every option stays unset.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each option stays at its default until its property name is read, and the
            // constructor receives that default for every property absent from the JSON. Int and
            // bool properties use nullable types, so the model can express a set-but-null state.
            Option<int?> round = default;
            Option<string> attempt = default;
            Option<string> attemptImperial = default;
            Option<string> windSpeed = default;
            Option<bool?> windyNoRecord = default;
            Option<string> footBeforeBoard = default;
            Option<string> hop = default;
            Option<string> step = default;
            Option<string> jump = default;
            Option<string> runwaySpeed = default;
            Option<CombinedResultRelatedRankings> relatedRankings = default;
            Option<string> rankAfterRound = default;
            Option<bool?> tieRankAfterRound = default;
            Option<int?> displayOrderAfterRound = default;
            Option<string> resultBeforeAttempt = default;
            Option<string> resultAfterAttempt = default;
            Option<string> rankBeforeAttempt = default;
            Option<bool?> tieRankBeforeAttempt = default;
            Option<string> rankAfterAttempt = default;
            Option<bool?> tieRankAfterAttempt = default;
            Option<string> recordFlagsAttempt = default;
            Option<string> recordFlagsRound = default;
            Option<string> recordFlagsAfterAttempt = default;
            Option<string> recordFlagsBeforeAttempt = default;
            Option<int?> bestRoundBeforeAttempt = default;
            Option<int?> bestRoundAfterAttempt = default;
            Option<int?> bestRoundBeforeAttemptLegalWind = default;
            Option<int?> bestRoundAfterAttemptLegalWind = default;
            Option<string> startTimestamp = default;
            Option<string> endTimestamp = default;

            // Each pass advances one token. Tokens that belong to unknown properties or nested
            // values are passed over one by one, since only property names at the right depth are
            // acted on.
            while (utf8JsonReader.Read())
            {
                // Stops at the EndObject at the starting depth, for example depth 0 for a
                // top-level object. This leaves the reader on the value's last token, which is
                // where a System.Text.Json converter's Read must leave it.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names exactly one level below the start are this object's own properties.
                // For a top-level object at depth 0 these sit at depth 1, while names inside a
                // nested value, at depth 2 or deeper, are ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token, so each case below reads the value that the name
                    // refers to.
                    utf8JsonReader.Read();

                    // Names are matched by exact, case-sensitive comparison, so the serializer's
                    // naming-policy and case-insensitivity options have no effect here. When a
                    // name appears twice, the later value replaces the earlier one.
                    switch (propertyName)
                    {
                        case "round":
                            // For int and bool properties, a JSON null is skipped, which leaves
                            // the option unset rather than set to null. GetInt32 throws if the
                            // token is not a number that fits in an Int32, for example 2.5 or
                            // 3000000000.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                round = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "attempt":
                            // GetString returns null for a JSON null, so string options become set
                            // with a null value. A token that is neither a string nor null, such
                            // as a number, makes GetString throw.
                            attempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "attemptImperial":
                            attemptImperial = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "windSpeed":
                            windSpeed = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "windyNoRecord":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                windyNoRecord = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "footBeforeBoard":
                            footBeforeBoard = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "hop":
                            hop = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "step":
                            step = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "jump":
                            jump = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "runwaySpeed":
                            runwaySpeed = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "relatedRankings":
                            // The nested object is read by JsonSerializer with the same options,
                            // which leaves the reader on its closing token. The next loop pass
                            // resumes after it, so the depth test never sees any nested property
                            // name.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                relatedRankings = new Option<CombinedResultRelatedRankings>(JsonSerializer.Deserialize<CombinedResultRelatedRankings>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "rankAfterRound":
                            rankAfterRound = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tieRankAfterRound":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                tieRankAfterRound = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "displayOrderAfterRound":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                displayOrderAfterRound = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "resultBeforeAttempt":
                            resultBeforeAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultAfterAttempt":
                            resultAfterAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankBeforeAttempt":
                            rankBeforeAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tieRankBeforeAttempt":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                tieRankBeforeAttempt = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankAfterAttempt":
                            rankAfterAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tieRankAfterAttempt":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                tieRankAfterAttempt = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "recordFlagsAttempt":
                            recordFlagsAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordFlagsRound":
                            recordFlagsRound = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordFlagsAfterAttempt":
                            recordFlagsAfterAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "recordFlagsBeforeAttempt":
                            recordFlagsBeforeAttempt = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "bestRoundBeforeAttempt":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                bestRoundBeforeAttempt = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "bestRoundAfterAttempt":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                bestRoundAfterAttempt = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "bestRoundBeforeAttemptLegalWind":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                bestRoundBeforeAttemptLegalWind = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "bestRoundAfterAttemptLegalWind":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                bestRoundAfterAttemptLegalWind = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startTimestamp":
                            startTimestamp = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "endTimestamp":
                            endTimestamp = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unknown names are ignored; their value tokens, including any nested
                        // object or array, are stepped over by the following loop passes.
                        default:
                            break;
                    }
                }
            }

            // After reading, these properties may be absent but not null: round, attempt,
            // attemptImperial, relatedRankings, displayOrderAfterRound, resultAfterAttempt,
            // rankBeforeAttempt and rankAfterAttempt. If any of them is set to null, Read throws
            // ArgumentNullException rather than a JsonException.
            if (round.IsSet)
                if (round.Value == null)
                    throw new ArgumentNullException(nameof(round), "Property is not nullable for class ThrowLongRound.");

            // A JSON null for attempt sets the option with a null value through GetString. So an
            // attempt given as null fails here, while leaving attempt out entirely passes.
            if (attempt.IsSet)
                if (attempt.Value == null)
                    throw new ArgumentNullException(nameof(attempt), "Property is not nullable for class ThrowLongRound.");

            if (attemptImperial.IsSet)
                if (attemptImperial.Value == null)
                    throw new ArgumentNullException(nameof(attemptImperial), "Property is not nullable for class ThrowLongRound.");

            // relatedRankings is only set from a non-null token, so this check fails only if the
            // nested deserialization itself yields null.
            if (relatedRankings.IsSet && relatedRankings.Value == null)
                throw new ArgumentNullException(nameof(relatedRankings), "Property is not nullable for class ThrowLongRound.");

            if (displayOrderAfterRound.IsSet)
                if (displayOrderAfterRound.Value == null)
                    throw new ArgumentNullException(nameof(displayOrderAfterRound), "Property is not nullable for class ThrowLongRound.");

            if (resultAfterAttempt.IsSet)
                if (resultAfterAttempt.Value == null)
                    throw new ArgumentNullException(nameof(resultAfterAttempt), "Property is not nullable for class ThrowLongRound.");

            if (rankBeforeAttempt.IsSet)
                if (rankBeforeAttempt.Value == null)
                    throw new ArgumentNullException(nameof(rankBeforeAttempt), "Property is not nullable for class ThrowLongRound.");

            if (rankAfterAttempt.IsSet)
                if (rankAfterAttempt.Value == null)
                    throw new ArgumentNullException(nameof(rankAfterAttempt), "Property is not nullable for class ThrowLongRound.");

            // Every option, set or not, is passed through. This lets the constructed model keep
            // the absent, null and value distinction that WriteProperties later tests through the
            // option properties.
            return new ThrowLongRound(round, attempt, attemptImperial, windSpeed, windyNoRecord, footBeforeBoard, hop, step, jump, runwaySpeed, relatedRankings, rankAfterRound, tieRankAfterRound, displayOrderAfterRound, resultBeforeAttempt, resultAfterAttempt, rankBeforeAttempt, tieRankBeforeAttempt, rankAfterAttempt, tieRankAfterAttempt, recordFlagsAttempt, recordFlagsRound, recordFlagsAfterAttempt, recordFlagsBeforeAttempt, bestRoundBeforeAttempt, bestRoundAfterAttempt, bestRoundBeforeAttemptLegalWind, bestRoundAfterAttemptLegalWind, startTimestamp, endTimestamp);
        }

        /// <summary>
        /// Serializes a <see cref="ThrowLongRound" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="throwLongRound"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, ThrowLongRound throwLongRound, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write always produces a JSON object; the model's own properties are written between
            // the braces by WriteProperties.
            writer.WriteStartObject();

            // Any exception thrown from WriteProperties leaves the writer with an object opened
            // but not closed.
            WriteProperties(writer, throwLongRound, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="ThrowLongRound" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="throwLongRound"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, ThrowLongRound throwLongRound, JsonSerializerOptions jsonSerializerOptions)
        {
            // All not-null checks run before the first property is written, so a model that breaks
            // them throws without writing any property. Unlike Read, this list does not include
            // round or displayOrderAfterRound; those two are handled where they are written.
            if (throwLongRound.AttemptOption.IsSet && throwLongRound.Attempt == null)
                throw new ArgumentNullException(nameof(throwLongRound.Attempt), "Property is required for class ThrowLongRound.");

            if (throwLongRound.AttemptImperialOption.IsSet && throwLongRound.AttemptImperial == null)
                throw new ArgumentNullException(nameof(throwLongRound.AttemptImperial), "Property is required for class ThrowLongRound.");

            if (throwLongRound.RelatedRankingsOption.IsSet && throwLongRound.RelatedRankings == null)
                throw new ArgumentNullException(nameof(throwLongRound.RelatedRankings), "Property is required for class ThrowLongRound.");

            if (throwLongRound.ResultAfterAttemptOption.IsSet && throwLongRound.ResultAfterAttempt == null)
                throw new ArgumentNullException(nameof(throwLongRound.ResultAfterAttempt), "Property is required for class ThrowLongRound.");

            if (throwLongRound.RankBeforeAttemptOption.IsSet && throwLongRound.RankBeforeAttempt == null)
                throw new ArgumentNullException(nameof(throwLongRound.RankBeforeAttempt), "Property is required for class ThrowLongRound.");

            if (throwLongRound.RankAfterAttemptOption.IsSet && throwLongRound.RankAfterAttempt == null)
                throw new ArgumentNullException(nameof(throwLongRound.RankAfterAttempt), "Property is required for class ThrowLongRound.");

            // round is written from the nullable inside its option without a null check. So
            // whenever the option is set it must hold a number; a set option holding null makes
            // Nullable.Value throw InvalidOperationException. An unset option omits the property
            // entirely.
            if (throwLongRound.RoundOption.IsSet)
                writer.WriteNumber("round", throwLongRound.RoundOption.Value.Value);

            if (throwLongRound.AttemptOption.IsSet)
                writer.WriteString("attempt", throwLongRound.Attempt);

            if (throwLongRound.AttemptImperialOption.IsSet)
                writer.WriteString("attemptImperial", throwLongRound.AttemptImperial);

            // Nullable string properties have three outcomes. An unset option writes nothing, an
            // option set to null writes an explicit JSON null, and otherwise the string is
            // written. For example, an unset windSpeed is omitted, while one set to null produces
            // windSpeed with a null value.
            if (throwLongRound.WindSpeedOption.IsSet)
            {
                if (throwLongRound.WindSpeedOption.Value != null)
                    writer.WriteString("windSpeed", throwLongRound.WindSpeed);
                else
                    writer.WriteNull("windSpeed");
            }

            // Booleans follow the same three-way pattern using HasValue, since the option holds a
            // bool? rather than a reference.
            if (throwLongRound.WindyNoRecordOption.IsSet)
            {
                if (throwLongRound.WindyNoRecordOption.Value.HasValue)
                    writer.WriteBoolean("windyNoRecord", throwLongRound.WindyNoRecordOption.Value.Value);
                else
                    writer.WriteNull("windyNoRecord");
            }

            if (throwLongRound.FootBeforeBoardOption.IsSet)
            {
                if (throwLongRound.FootBeforeBoardOption.Value != null)
                    writer.WriteString("footBeforeBoard", throwLongRound.FootBeforeBoard);
                else
                    writer.WriteNull("footBeforeBoard");
            }

            if (throwLongRound.HopOption.IsSet)
            {
                if (throwLongRound.HopOption.Value != null)
                    writer.WriteString("hop", throwLongRound.Hop);
                else
                    writer.WriteNull("hop");
            }

            if (throwLongRound.StepOption.IsSet)
            {
                if (throwLongRound.StepOption.Value != null)
                    writer.WriteString("step", throwLongRound.Step);
                else
                    writer.WriteNull("step");
            }

            if (throwLongRound.JumpOption.IsSet)
            {
                if (throwLongRound.JumpOption.Value != null)
                    writer.WriteString("jump", throwLongRound.Jump);
                else
                    writer.WriteNull("jump");
            }

            if (throwLongRound.RunwaySpeedOption.IsSet)
            {
                if (throwLongRound.RunwaySpeedOption.Value != null)
                    writer.WriteString("runwaySpeed", throwLongRound.RunwaySpeed);
                else
                    writer.WriteNull("runwaySpeed");
            }

            // The property name is written first, and then the nested value is serialized with the
            // caller's options directly into the open object. The set-but-null case was rejected
            // by the check at the top.
            if (throwLongRound.RelatedRankingsOption.IsSet)
            {
                writer.WritePropertyName("relatedRankings");
                JsonSerializer.Serialize(writer, throwLongRound.RelatedRankings, jsonSerializerOptions);
            }

            if (throwLongRound.RankAfterRoundOption.IsSet)
            {
                if (throwLongRound.RankAfterRoundOption.Value != null)
                    writer.WriteString("rankAfterRound", throwLongRound.RankAfterRound);
                else
                    writer.WriteNull("rankAfterRound");
            }

            if (throwLongRound.TieRankAfterRoundOption.IsSet)
            {
                if (throwLongRound.TieRankAfterRoundOption.Value.HasValue)
                    writer.WriteBoolean("tieRankAfterRound", throwLongRound.TieRankAfterRoundOption.Value.Value);
                else
                    writer.WriteNull("tieRankAfterRound");
            }

            // Like round, displayOrderAfterRound must hold a number whenever its option is set,
            // because it is written without a null branch.
            if (throwLongRound.DisplayOrderAfterRoundOption.IsSet)
                writer.WriteNumber("displayOrderAfterRound", throwLongRound.DisplayOrderAfterRoundOption.Value.Value);

            if (throwLongRound.ResultBeforeAttemptOption.IsSet)
            {
                if (throwLongRound.ResultBeforeAttemptOption.Value != null)
                    writer.WriteString("resultBeforeAttempt", throwLongRound.ResultBeforeAttempt);
                else
                    writer.WriteNull("resultBeforeAttempt");
            }

            // resultAfterAttempt, and below it rankBeforeAttempt and rankAfterAttempt, were
            // checked for null at the top, so they are written without a null branch.
            if (throwLongRound.ResultAfterAttemptOption.IsSet)
                writer.WriteString("resultAfterAttempt", throwLongRound.ResultAfterAttempt);

            if (throwLongRound.RankBeforeAttemptOption.IsSet)
                writer.WriteString("rankBeforeAttempt", throwLongRound.RankBeforeAttempt);

            if (throwLongRound.TieRankBeforeAttemptOption.IsSet)
            {
                if (throwLongRound.TieRankBeforeAttemptOption.Value.HasValue)
                    writer.WriteBoolean("tieRankBeforeAttempt", throwLongRound.TieRankBeforeAttemptOption.Value.Value);
                else
                    writer.WriteNull("tieRankBeforeAttempt");
            }

            if (throwLongRound.RankAfterAttemptOption.IsSet)
                writer.WriteString("rankAfterAttempt", throwLongRound.RankAfterAttempt);

            if (throwLongRound.TieRankAfterAttemptOption.IsSet)
            {
                if (throwLongRound.TieRankAfterAttemptOption.Value.HasValue)
                    writer.WriteBoolean("tieRankAfterAttempt", throwLongRound.TieRankAfterAttemptOption.Value.Value);
                else
                    writer.WriteNull("tieRankAfterAttempt");
            }

            // Record flag strings are passed through unchanged in both directions, with no
            // interpretation of their content.
            if (throwLongRound.RecordFlagsAttemptOption.IsSet)
            {
                if (throwLongRound.RecordFlagsAttemptOption.Value != null)
                    writer.WriteString("recordFlagsAttempt", throwLongRound.RecordFlagsAttempt);
                else
                    writer.WriteNull("recordFlagsAttempt");
            }

            if (throwLongRound.RecordFlagsRoundOption.IsSet)
            {
                if (throwLongRound.RecordFlagsRoundOption.Value != null)
                    writer.WriteString("recordFlagsRound", throwLongRound.RecordFlagsRound);
                else
                    writer.WriteNull("recordFlagsRound");
            }

            if (throwLongRound.RecordFlagsAfterAttemptOption.IsSet)
            {
                if (throwLongRound.RecordFlagsAfterAttemptOption.Value != null)
                    writer.WriteString("recordFlagsAfterAttempt", throwLongRound.RecordFlagsAfterAttempt);
                else
                    writer.WriteNull("recordFlagsAfterAttempt");
            }

            if (throwLongRound.RecordFlagsBeforeAttemptOption.IsSet)
            {
                if (throwLongRound.RecordFlagsBeforeAttemptOption.Value != null)
                    writer.WriteString("recordFlagsBeforeAttempt", throwLongRound.RecordFlagsBeforeAttempt);
                else
                    writer.WriteNull("recordFlagsBeforeAttempt");
            }

            // Nullable integers write a number, an explicit null, or nothing. Read leaves an int
            // option unset when it meets a JSON null, so a null written here reads back as unset
            // rather than as set to null.
            if (throwLongRound.BestRoundBeforeAttemptOption.IsSet)
            {
                if (throwLongRound.BestRoundBeforeAttemptOption.Value.HasValue)
                    writer.WriteNumber("bestRoundBeforeAttempt", throwLongRound.BestRoundBeforeAttemptOption.Value.Value);
                else
                    writer.WriteNull("bestRoundBeforeAttempt");
            }

            if (throwLongRound.BestRoundAfterAttemptOption.IsSet)
            {
                if (throwLongRound.BestRoundAfterAttemptOption.Value.HasValue)
                    writer.WriteNumber("bestRoundAfterAttempt", throwLongRound.BestRoundAfterAttemptOption.Value.Value);
                else
                    writer.WriteNull("bestRoundAfterAttempt");
            }

            if (throwLongRound.BestRoundBeforeAttemptLegalWindOption.IsSet)
            {
                if (throwLongRound.BestRoundBeforeAttemptLegalWindOption.Value.HasValue)
                    writer.WriteNumber("bestRoundBeforeAttemptLegalWind", throwLongRound.BestRoundBeforeAttemptLegalWindOption.Value.Value);
                else
                    writer.WriteNull("bestRoundBeforeAttemptLegalWind");
            }

            if (throwLongRound.BestRoundAfterAttemptLegalWindOption.IsSet)
            {
                if (throwLongRound.BestRoundAfterAttemptLegalWindOption.Value.HasValue)
                    writer.WriteNumber("bestRoundAfterAttemptLegalWind", throwLongRound.BestRoundAfterAttemptLegalWindOption.Value.Value);
                else
                    writer.WriteNull("bestRoundAfterAttemptLegalWind");
            }

            // Both timestamps are handled as plain strings; no date parsing or formatting happens
            // in either direction.
            if (throwLongRound.StartTimestampOption.IsSet)
            {
                if (throwLongRound.StartTimestampOption.Value != null)
                    writer.WriteString("startTimestamp", throwLongRound.StartTimestamp);
                else
                    writer.WriteNull("startTimestamp");
            }

            if (throwLongRound.EndTimestampOption.IsSet)
            {
                if (throwLongRound.EndTimestampOption.Value != null)
                    writer.WriteString("endTimestamp", throwLongRound.EndTimestamp);
                else
                    writer.WriteNull("endTimestamp");
            }
        }
    }
}
