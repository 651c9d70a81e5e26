/*
 * Converts HeightInformation to and from JSON for System.Text.Json. Read walks the tokens of one
 * object or array and collects each of the nineteen known properties into an Option local. A
 * property that is absent, or for most properties given as JSON null, leaves its local untouched.
 * After a few non-null checks, Read passes all the locals to the HeightInformation constructor.
 * Write opens an object and hands off to WriteProperties, which emits a property only when its
 * Option is set. The startTime and endTime output formats are static and settable, so a change
 * affects every instance of this converter.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// A Json converter for type <see cref="HeightInformation" />
    /// </summary>
    public class HeightInformationJsonConverter : JsonConverter<HeightInformation>
    {
        /// <summary>
        /// The format to serialize startTime. If not provided, '2023-07-12T16:13:27.8219248+02:00' will be used.
        /// </summary>
        public static string StartTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// The format to serialize endTime. If not provided, '2023-07-12T16:13:27.8219248+02:00' will be used.
        /// </summary>
        public static string EndTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// Returns a <see cref="HeightInformation" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override HeightInformation Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token, used in two ways. It matches the closing token of the
            // same object or array. It also picks out only its direct property names, which sit
            // one level deeper: if the object opens at depth 0, its names are at depth 1, and
            // names inside nested values (depth 2 and more) are ignored.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Precondition: the reader must be positioned on the opening token of the value;
            // anything else, such as a bare string or number, raises JsonException before any
            // reading.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Remembered so the loop stops only on the end token of the same kind as the one it
            // started on.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local starts as default and is replaced only when its property is read with a
            // usable value, which lets the constructor tell a missing property from a supplied
            // one.
            Option<DateTime?> startTime = default;
            Option<DateTime?> endTime = default;
            Option<int?> after = default;
            Option<int?> of = default;
            Option<TournamentNodeStatus?> scheduleStatus = default;
            Option<bool?> isFinal = default;
            Option<bool?> isPreFinal = default;
            Option<bool?> isPartOfCombinedEvent = default;
            Option<bool?> areResultsByPosition = default;
            Option<List<AdvancePhaseInformation>?> previousPhases = default;
            Option<List<AdvancePhaseInformation>?> nextPhases = default;
            Option<string?> odfQualificationCode = default;
            Option<List<HeightAttemptIndex>?> lastCompetitor = default;
            Option<List<HeightAttemptIndex>?> currentCompetitor = default;
            Option<List<HeightAttemptIndex>?> nextCompetitor = default;
            Option<int?> noRounds = default;
            Option<List<string>?> heightTable = default;
            Option<string?> qualificationPerformance = default;
            Option<int?> noQualifiers = default;

            // Ends either on the matching end token below or when the input runs out.
            while (utf8JsonReader.Read())
            {
                // The depth test matters: EndObject tokens of nested objects, such as those inside
                // previousPhases arrays, occur at greater depths and must not end the loop early.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Unknown properties are not skipped explicitly. Their value tokens are simply
                // walked by this loop, and any property names nested inside them fail this depth
                // test.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token; every case below reads from that value, not from
                    // the name.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "startTime":
                            // A JSON null is treated like an absent property here: startTime stays
                            // unset rather than being set to null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            // Parsing goes through the serializer with the caller's options, so
                            // the incoming text is not required to match StartTimeFormat; that
                            // format is used only when writing.
                            startTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "endTime":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            endTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "after":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            // GetInt32 throws InvalidOperationException if the token is not a
                            // number and FormatException if the number does not fit in an Int32,
                            // for example 3000000000 or 1.5.
                            after = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "of":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            of = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "scheduleStatus":
                            // Unlike the other cases there is no token-type check: GetString
                            // returns null for a JSON null, handled just below, and throws
                            // InvalidOperationException for non-string tokens such as a number.
                            string? scheduleStatusRawValue = utf8JsonReader.GetString();

                            if (scheduleStatusRawValue == null)
                                break;

                            // Whatever FromStringOrDefault returns is wrapped, including null; a
                            // null result is rejected after the loop with ArgumentNullException.
                            scheduleStatus = new Option<TournamentNodeStatus?>(TournamentNodeStatusValueConverter.FromStringOrDefault(scheduleStatusRawValue));
                            break;
                        case "isFinal":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            // GetBoolean accepts only true or false tokens; a string such as
                            // "true" throws InvalidOperationException.
                            isFinal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isPreFinal":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            isPreFinal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isPartOfCombinedEvent":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            isPartOfCombinedEvent = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "areResultsByPosition":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            areResultsByPosition = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "previousPhases":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            // Deserialize consumes the whole array and leaves the reader on its
                            // EndArray. That token sits one level deeper than the starting depth,
                            // so the loop's end checks pass over it and reading continues with the
                            // next property.
                            previousPhases = new Option<List<AdvancePhaseInformation>?>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nextPhases":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            nextPhases = new Option<List<AdvancePhaseInformation>?>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "odfQualificationCode":
                            // No null check: an explicit JSON null is stored as a set Option
                            // holding null, so Write emits it again as null instead of dropping
                            // it.
                            odfQualificationCode = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "lastCompetitor":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            lastCompetitor = new Option<List<HeightAttemptIndex>?>(JsonSerializer.Deserialize<List<HeightAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "currentCompetitor":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            currentCompetitor = new Option<List<HeightAttemptIndex>?>(JsonSerializer.Deserialize<List<HeightAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nextCompetitor":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            nextCompetitor = new Option<List<HeightAttemptIndex>?>(JsonSerializer.Deserialize<List<HeightAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "noRounds":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            noRounds = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "heightTable":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;

                            heightTable = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "qualificationPerformance":
                            // Same as odfQualificationCode: an explicit null is kept as
                            // set-but-null and written back as null.
                            qualificationPerformance = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        case "noQualifiers":
                            // Written with an inverted condition, but behaves like the other
                            // integer cases: null leaves noQualifiers unset.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noQualifiers = new Option<int?>(utf8JsonReader.GetInt32());

                            break;
                        // Unrecognised property names are ignored without error.
                        default:
                            break;
                    }
                }
            }

            // For properties that may not be null, a set Option holding null raises
            // ArgumentNullException rather than JsonException. Callers that catch only
            // JsonException will not handle it.
            if (after.IsSet && after.Value == null)
                throw new ArgumentNullException(nameof(after), "Property is not nullable for class HeightInformation.");
            
            if (of.IsSet && of.Value == null)
                throw new ArgumentNullException(nameof(of), "Property is not nullable for class HeightInformation.");
            
            // This is the check that catches a null result from FromStringOrDefault for
            // scheduleStatus.
            if (scheduleStatus.IsSet && scheduleStatus.Value == null)
                throw new ArgumentNullException(nameof(scheduleStatus), "Property is not nullable for class HeightInformation.");
            
            if (isFinal.IsSet && isFinal.Value == null)
                throw new ArgumentNullException(nameof(isFinal), "Property is not nullable for class HeightInformation.");
            
            if (isPreFinal.IsSet && isPreFinal.Value == null)
                throw new ArgumentNullException(nameof(isPreFinal), "Property is not nullable for class HeightInformation.");
            
            if (isPartOfCombinedEvent.IsSet && isPartOfCombinedEvent.Value == null)
                throw new ArgumentNullException(nameof(isPartOfCombinedEvent), "Property is not nullable for class HeightInformation.");
            
            if (lastCompetitor.IsSet && lastCompetitor.Value == null)
                throw new ArgumentNullException(nameof(lastCompetitor), "Property is not nullable for class HeightInformation.");
            
            if (currentCompetitor.IsSet && currentCompetitor.Value == null)
                throw new ArgumentNullException(nameof(currentCompetitor), "Property is not nullable for class HeightInformation.");
            
            if (nextCompetitor.IsSet && nextCompetitor.Value == null)
                throw new ArgumentNullException(nameof(nextCompetitor), "Property is not nullable for class HeightInformation.");
            
            if (noRounds.IsSet && noRounds.Value == null)
                throw new ArgumentNullException(nameof(noRounds), "Property is not nullable for class HeightInformation.");
            
            if (heightTable.IsSet && heightTable.Value == null)
                throw new ArgumentNullException(nameof(heightTable), "Property is not nullable for class HeightInformation.");
            
            // The Options, not plain values, are passed on, so HeightInformation keeps the
            // set-or-unset state of each property for Write to use later.
            return new HeightInformation(startTime, endTime, after, of, scheduleStatus, isFinal, isPreFinal, isPartOfCombinedEvent, areResultsByPosition, previousPhases, nextPhases, odfQualificationCode, lastCompetitor, currentCompetitor, nextCompetitor, noRounds, heightTable, qualificationPerformance, noQualifiers);
        }

        /// <summary>
        /// Serializes a <see cref="HeightInformation" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightInformation"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, HeightInformation heightInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // WriteProperties writes no braces itself, so it can also be called alone to add these
            // properties into an object the caller has already opened.
            writer.WriteStartObject();
            WriteProperties(writer, heightInformation, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of type <see cref="HeightInformation" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="heightInformation"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, HeightInformation heightInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // The four list properties are checked before any property is written, so a failure
            // stops before any property of this object reaches the writer; only the opening brace
            // from Write precedes it.
            if (heightInformation.LastCompetitorOption.IsSet && heightInformation.LastCompetitor == null)
                throw new ArgumentNullException(nameof(heightInformation.LastCompetitor), "Property is required for class HeightInformation.");
            
            if (heightInformation.CurrentCompetitorOption.IsSet && heightInformation.CurrentCompetitor == null)
                throw new ArgumentNullException(nameof(heightInformation.CurrentCompetitor), "Property is required for class HeightInformation.");
            
            if (heightInformation.NextCompetitorOption.IsSet && heightInformation.NextCompetitor == null)
                throw new ArgumentNullException(nameof(heightInformation.NextCompetitor), "Property is required for class HeightInformation.");
            
            if (heightInformation.HeightTableOption.IsSet && heightInformation.HeightTable == null)
                throw new ArgumentNullException(nameof(heightInformation.HeightTable), "Property is required for class HeightInformation.");
            
            // Three-way pattern used for the nullable properties: unset means the property is
            // omitted, set with a value writes the value, and set with null writes an explicit
            // JSON null.
            if (heightInformation.StartTimeOption.IsSet)
            {
                // With the default format, "fffffff" gives seven fractional-second digits. "K"
                // depends on the value's DateTimeKind: a Utc value ends in Z, a Local value ends
                // in an offset such as +02:00, and an Unspecified value gets no suffix.
                if (heightInformation.StartTimeOption.Value != null)
                    writer.WriteString("startTime", heightInformation.StartTimeOption.Value.Value.ToString(StartTimeFormat));
                else
                    writer.WriteNull("startTime");
            }

            if (heightInformation.EndTimeOption.IsSet)
            {
                if (heightInformation.EndTimeOption.Value != null)
                    writer.WriteString("endTime", heightInformation.EndTimeOption.Value.Value.ToString(EndTimeFormat));
                else
                    writer.WriteNull("endTime");
            }

            // No null branch here: a set Option holding null fails at Nullable.Value with
            // InvalidOperationException instead of writing null. The same holds for of, isFinal,
            // isPreFinal, isPartOfCombinedEvent and noRounds.
            if (heightInformation.AfterOption.IsSet)
                writer.WriteNumber("after", heightInformation.AfterOption.Value!.Value);

            if (heightInformation.OfOption.IsSet)
                writer.WriteNumber("of", heightInformation.OfOption.Value!.Value);

            if (heightInformation.ScheduleStatusOption.IsSet)
            {
                // Reads the ScheduleStatus property rather than the Option's value. The string
                // returned by ToJsonValue is written as is; a null result becomes a JSON null
                // through WriteString.
                string? scheduleStatusRawValue = TournamentNodeStatusValueConverter.ToJsonValue(heightInformation.ScheduleStatus!.Value);
                writer.WriteString("scheduleStatus", scheduleStatusRawValue);
            }

            if (heightInformation.IsFinalOption.IsSet)
                writer.WriteBoolean("isFinal", heightInformation.IsFinalOption.Value!.Value);

            if (heightInformation.IsPreFinalOption.IsSet)
                writer.WriteBoolean("isPreFinal", heightInformation.IsPreFinalOption.Value!.Value);

            if (heightInformation.IsPartOfCombinedEventOption.IsSet)
                writer.WriteBoolean("isPartOfCombinedEvent", heightInformation.IsPartOfCombinedEventOption.Value!.Value);

            if (heightInformation.AreResultsByPositionOption.IsSet)
            {
                // Unlike isFinal and its siblings, areResultsByPosition may be written as an
                // explicit null.
                if (heightInformation.AreResultsByPositionOption.Value != null)
                    writer.WriteBoolean("areResultsByPosition", heightInformation.AreResultsByPositionOption.Value.Value);
                else
                    writer.WriteNull("areResultsByPosition");
            }

            if (heightInformation.PreviousPhasesOption.IsSet)
            {
                if (heightInformation.PreviousPhasesOption.Value != null)
                {
                    writer.WritePropertyName("previousPhases");
                    // The list goes through the serializer with the caller's options, so each
                    // element is written by whatever converter those options supply for
                    // AdvancePhaseInformation.
                    JsonSerializer.Serialize(writer, heightInformation.PreviousPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("previousPhases");
            }

            if (heightInformation.NextPhasesOption.IsSet)
            {
                if (heightInformation.NextPhasesOption.Value != null)
                {
                    writer.WritePropertyName("nextPhases");
                    JsonSerializer.Serialize(writer, heightInformation.NextPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("nextPhases");
            }

            if (heightInformation.OdfQualificationCodeOption.IsSet)
            {
                // The value written is the OdfQualificationCode property, whose non-null state is
                // assumed to match the Option value tested on the line above.
                if (heightInformation.OdfQualificationCodeOption.Value != null)
                    writer.WriteString("odfQualificationCode", heightInformation.OdfQualificationCode);
                else
                    writer.WriteNull("odfQualificationCode");
            }

            // Because the checks at the top already threw for a set-but-null list, the null test
            // here only means that a set list is written and an unset one is omitted.
            if (heightInformation.LastCompetitorOption.IsSet && heightInformation.LastCompetitor != null)
            {
                writer.WritePropertyName("lastCompetitor");
                JsonSerializer.Serialize(writer, heightInformation.LastCompetitor, jsonSerializerOptions);
            }

            if (heightInformation.CurrentCompetitorOption.IsSet && heightInformation.CurrentCompetitor != null)
            {
                writer.WritePropertyName("currentCompetitor");
                JsonSerializer.Serialize(writer, heightInformation.CurrentCompetitor, jsonSerializerOptions);
            }

            if (heightInformation.NextCompetitorOption.IsSet && heightInformation.NextCompetitor != null)
            {
                writer.WritePropertyName("nextCompetitor");
                JsonSerializer.Serialize(writer, heightInformation.NextCompetitor, jsonSerializerOptions);
            }

            // noRounds has no null branch, matching the rule in Read that forbids a null noRounds.
            if (heightInformation.NoRoundsOption.IsSet)
                writer.WriteNumber("noRounds", heightInformation.NoRoundsOption.Value!.Value);

            // heightTable is written as an array of strings through the serializer, mirroring how
            // Read deserializes it.
            if (heightInformation.HeightTableOption.IsSet && heightInformation.HeightTable != null)
            {
                writer.WritePropertyName("heightTable");
                JsonSerializer.Serialize(writer, heightInformation.HeightTable, jsonSerializerOptions);
            }

            if (heightInformation.QualificationPerformanceOption.IsSet)
            {
                // Keeps the explicit null that Read stored for qualificationPerformance, so an
                // input null reappears as null in the output.
                if (heightInformation.QualificationPerformanceOption.Value != null)
                    writer.WriteString("qualificationPerformance", heightInformation.QualificationPerformance);
                else
                    writer.WriteNull("qualificationPerformance");
            }

            // noQualifiers is nullable on output even though Read never stores a null for it; an
            // explicit null appears only if the model was built with a set-but-null Option.
            if (heightInformation.NoQualifiersOption.IsSet)
            {
                if (heightInformation.NoQualifiersOption.Value != null)
                    writer.WriteNumber("noQualifiers", heightInformation.NoQualifiersOption.Value.Value);
                else
                    writer.WriteNull("noQualifiers");
            }
        }
    }
}
