/*
 * Converts the ThrowLongInformation model to and from JSON with System.Text.Json. Each property is
 * wrapped in an Option, which records whether the property appeared at all. Read walks the direct
 * properties of the current object and fills one Option local per known name. It then rejects some
 * set-but-null values and passes all nineteen Options to the model's constructor. Write opens an
 * object and delegates to WriteProperties, which emits only properties whose Option is set, in a
 * fixed order; the static formats shape only the written startTime and endTime text.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A JsonConverter for type `ThrowLongInformation`
    /// </summary>
    public class ThrowLongInformationJsonConverter : JsonConverter<ThrowLongInformation>
    {

        /// <summary>
        /// The format to use to serialize StartTime
        /// </summary>
        public static string StartTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";
        /// <summary>
        /// The format to use to serialize EndTime
        /// </summary>
        public static string EndTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// Returns a ThrowLongInformation from the Json object
        /// </summary>
        public override ThrowLongInformation Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the anchor. The loop ends at the closing token of
            // that same depth, and only property names one level deeper count as this object's
            // own. This works whether the value is the document root or nested inside a larger
            // document.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a string or number, cannot be mapped to the model
            // and fails at once with JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // Kept so the loop knows which end token closes the value. A starting array is
            // accepted, but property names inside its element objects sit two levels below the
            // anchor. For input like [{"after":1}], no property is picked up and every Option
            // stays unset.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // A default Option is unset, meaning the property was absent. The model receives these
            // wrappers, so it can tell absent properties from present ones.
            Option<DateTime?> startTime = default;
            Option<DateTime?> endTime = default;
            Option<int?> after = default;
            Option<int?> of = default;
            Option<TournamentNodeStatus?> scheduleStatus = default;
            Option<bool?> isFinal = default;
            Option<bool?> isPreFinal = default;
            Option<bool?> isPartOfCombinedEvent = default;
            Option<bool?> areResultsByPosition = default;
            Option<List<AdvancePhaseInformation>> previousPhases = default;
            Option<List<AdvancePhaseInformation>> nextPhases = default;
            Option<string> odfQualificationCode = default;
            Option<List<ThrowLongAttemptIndex>> lastCompetitor = default;
            Option<List<ThrowLongAttemptIndex>> currentCompetitor = default;
            Option<List<ThrowLongAttemptIndex>> nextCompetitor = default;
            Option<int?> noRounds = default;
            Option<string> qualificationPerformance = default;
            Option<int?> noQualifiers = default;
            Option<bool?> startInPools = default;

            // Tokens not consumed by a Deserialize call, such as the contents of an unknown
            // property's object value, pass through this loop and are ignored because their depth
            // does not match.
            while (utf8JsonReader.Read())
            {
                // Stops only at the EndObject whose depth equals the anchor. The EndObject of a
                // nested object has a greater depth and is stepped over.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // Same stop rule for a value that started as an array.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // Only direct child property names are handled. The Read that follows moves the
                // reader from the name onto the property's value token.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string localVarJsonPropertyName = utf8JsonReader.GetString();
                    utf8JsonReader.Read();

                    // The string switch matches names exactly and case-sensitively. A key like
                    // "StartTime" falls to default and its value is skipped.
                    switch (localVarJsonPropertyName)
                    {
                        // For most properties a JSON null is treated like absence: the Option
                        // stays unset rather than holding null. Dates are parsed by JsonSerializer
                        // with the given options, not with StartTimeFormat.
                        case "startTime":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                startTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "endTime":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                endTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // GetInt32 reads the current number token. It throws if the token is not a
                        // number or the value does not fit an int, for example 1.5.
                        case "after":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                after = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "of":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                of = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        // Unlike the neighbouring cases there is no token-type check. GetString
                        // returns null for a JSON null, which leaves the Option unset, and throws
                        // for non-string tokens. The text is mapped by
                        // TournamentNodeStatusValueConverter, and a null result is caught by the
                        // check after the loop.
                        case "scheduleStatus":
                            string scheduleStatusRawValue = utf8JsonReader.GetString();
                            if (scheduleStatusRawValue != null)
                                scheduleStatus = new Option<TournamentNodeStatus?>(TournamentNodeStatusValueConverter.FromStringOrDefault(scheduleStatusRawValue));
                            break;
                        // GetBoolean accepts only true or false tokens and throws on anything
                        // else, including the strings "true" and "false".
                        case "isFinal":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isFinal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isPreFinal":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isPreFinal = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isPartOfCombinedEvent":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isPartOfCombinedEvent = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "areResultsByPosition":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                areResultsByPosition = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        // Deserialize consumes the whole array and leaves the reader on its
                        // closing token, so the outer loop's next Read continues after the list.
                        case "previousPhases":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                previousPhases = new Option<List<AdvancePhaseInformation>>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nextPhases":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                nextPhases = new Option<List<AdvancePhaseInformation>>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // This case sets the Option even for a JSON null. odfQualificationCode
                        // then counts as set with a null value, and Write emits an explicit null
                        // instead of omitting it.
                        case "odfQualificationCode":
                            odfQualificationCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // A null token leaves the list unset here. The competitor lists are later
                        // required to be non-null whenever they are set.
                        case "lastCompetitor":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                lastCompetitor = new Option<List<ThrowLongAttemptIndex>>(JsonSerializer.Deserialize<List<ThrowLongAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "currentCompetitor":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                currentCompetitor = new Option<List<ThrowLongAttemptIndex>>(JsonSerializer.Deserialize<List<ThrowLongAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nextCompetitor":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                nextCompetitor = new Option<List<ThrowLongAttemptIndex>>(JsonSerializer.Deserialize<List<ThrowLongAttemptIndex>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Same integer handling as after. noRounds is also among the properties
                        // checked for null below.
                        case "noRounds":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noRounds = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        // Like odfQualificationCode, this case sets the Option even when the token
                        // is null.
                        case "qualificationPerformance":
                            qualificationPerformance = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "noQualifiers":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noQualifiers = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startInPools":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                startInPools = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        // Unknown names are ignored, so extra properties in the input do not cause
                        // an error.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object has been read, and they name the local
            // in the exception. They cover after, of, scheduleStatus, the three flags, the three
            // competitor lists and noRounds. The dates, areResultsByPosition, the phase lists,
            // both strings, noQualifiers and startInPools are not checked.
            if (after.IsSet && after.Value == null)
                throw new ArgumentNullException(nameof(after), "Property is not nullable for class ThrowLongInformation.");

            if (of.IsSet && of.Value == null)
                throw new ArgumentNullException(nameof(of), "Property is not nullable for class ThrowLongInformation.");

            if (scheduleStatus.IsSet && scheduleStatus.Value == null)
                throw new ArgumentNullException(nameof(scheduleStatus), "Property is not nullable for class ThrowLongInformation.");

            if (isFinal.IsSet && isFinal.Value == null)
                throw new ArgumentNullException(nameof(isFinal), "Property is not nullable for class ThrowLongInformation.");

            if (isPreFinal.IsSet && isPreFinal.Value == null)
                throw new ArgumentNullException(nameof(isPreFinal), "Property is not nullable for class ThrowLongInformation.");

            if (isPartOfCombinedEvent.IsSet && isPartOfCombinedEvent.Value == null)
                throw new ArgumentNullException(nameof(isPartOfCombinedEvent), "Property is not nullable for class ThrowLongInformation.");

            if (lastCompetitor.IsSet && lastCompetitor.Value == null)
                throw new ArgumentNullException(nameof(lastCompetitor), "Property is not nullable for class ThrowLongInformation.");

            if (currentCompetitor.IsSet && currentCompetitor.Value == null)
                throw new ArgumentNullException(nameof(currentCompetitor), "Property is not nullable for class ThrowLongInformation.");

            if (nextCompetitor.IsSet && nextCompetitor.Value == null)
                throw new ArgumentNullException(nameof(nextCompetitor), "Property is not nullable for class ThrowLongInformation.");

            if (noRounds.IsSet && noRounds.Value == null)
                throw new ArgumentNullException(nameof(noRounds), "Property is not nullable for class ThrowLongInformation.");

            // Arguments are positional, so their order must match the constructor's parameter
            // list. The Options pass through unchanged, so absent properties stay unset in the
            // model.
            return new ThrowLongInformation(startTime, endTime, after, of, scheduleStatus, isFinal, isPreFinal, isPartOfCombinedEvent, areResultsByPosition, previousPhases, nextPhases, odfQualificationCode, lastCompetitor, currentCompetitor, nextCompetitor, noRounds, qualificationPerformance, noQualifiers, startInPools);
        }

        /// <summary>
        /// Serializes a ThrowLongInformation
        /// </summary>
        public override void Write(Utf8JsonWriter writer, ThrowLongInformation throwLongInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write only frames the object. WriteProperties expects an object to be open already,
            // so callers using it directly must open and close one themselves.
            writer.WriteStartObject();

            WriteProperties(writer, throwLongInformation, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of ThrowLongInformation
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, ThrowLongInformation throwLongInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // The three competitor lists are validated before any property is written. A set
            // Option holding null throws ArgumentNullException while the writer holds only the
            // opening brace from Write.
            if (throwLongInformation.LastCompetitorOption.IsSet && throwLongInformation.LastCompetitor == null)
                throw new ArgumentNullException(nameof(throwLongInformation.LastCompetitor), "Property is required for class ThrowLongInformation.");

            if (throwLongInformation.CurrentCompetitorOption.IsSet && throwLongInformation.CurrentCompetitor == null)
                throw new ArgumentNullException(nameof(throwLongInformation.CurrentCompetitor), "Property is required for class ThrowLongInformation.");

            if (throwLongInformation.NextCompetitorOption.IsSet && throwLongInformation.NextCompetitor == null)
                throw new ArgumentNullException(nameof(throwLongInformation.NextCompetitor), "Property is required for class ThrowLongInformation.");

            // With the default StartTimeFormat, seven fractional digits are written, and K adds Z
            // for UTC values, an offset for local ones and nothing for unspecified ones. A set
            // null Option writes an explicit null; an unset one omits the property.
            if (throwLongInformation.StartTimeOption.IsSet)
                if (throwLongInformation.StartTimeOption.Value != null)
                    writer.WriteString("startTime", throwLongInformation.StartTimeOption.Value.Value.ToString(StartTimeFormat));
                else
                    writer.WriteNull("startTime");

            // Uses EndTimeFormat. Both formats are static and settable, so changing either affects
            // every conversion in the process.
            if (throwLongInformation.EndTimeOption.IsSet)
                if (throwLongInformation.EndTimeOption.Value != null)
                    writer.WriteString("endTime", throwLongInformation.EndTimeOption.Value.Value.ToString(EndTimeFormat));
                else
                    writer.WriteNull("endTime");

            // No null branch here: a set Option holding null makes .Value throw
            // InvalidOperationException. This matches Read's refusal of null for after and of.
            if (throwLongInformation.AfterOption.IsSet)
                writer.WriteNumber("after", throwLongInformation.AfterOption.Value!.Value);

            if (throwLongInformation.OfOption.IsSet)
                writer.WriteNumber("of", throwLongInformation.OfOption.Value!.Value);

            // Reads the ScheduleStatus property rather than the Option value, then turns it into
            // text with TournamentNodeStatusValueConverter.ToJsonValue. A set but null status
            // throws on .Value.
            if (throwLongInformation.ScheduleStatusOption.IsSet)
            {
                string scheduleStatusRawValue = TournamentNodeStatusValueConverter.ToJsonValue(throwLongInformation.ScheduleStatus!.Value);
                writer.WriteString("scheduleStatus", scheduleStatusRawValue);
            }
            // The three flags follow the same non-null rule as after.
            if (throwLongInformation.IsFinalOption.IsSet)
                writer.WriteBoolean("isFinal", throwLongInformation.IsFinalOption.Value!.Value);

            if (throwLongInformation.IsPreFinalOption.IsSet)
                writer.WriteBoolean("isPreFinal", throwLongInformation.IsPreFinalOption.Value!.Value);

            if (throwLongInformation.IsPartOfCombinedEventOption.IsSet)
                writer.WriteBoolean("isPartOfCombinedEvent", throwLongInformation.IsPartOfCombinedEventOption.Value!.Value);

            // areResultsByPosition allows null, so a set null Option becomes an explicit JSON
            // null.
            if (throwLongInformation.AreResultsByPositionOption.IsSet)
                if (throwLongInformation.AreResultsByPositionOption.Value != null)
                    writer.WriteBoolean("areResultsByPosition", throwLongInformation.AreResultsByPositionOption.Value.Value);
                else
                    writer.WriteNull("areResultsByPosition");

            // The property name is written first, then JsonSerializer writes the list as its
            // value. It uses the same options, so converters registered there apply to the
            // elements.
            if (throwLongInformation.PreviousPhasesOption.IsSet)
                if (throwLongInformation.PreviousPhasesOption.Value != null)
                {
                    writer.WritePropertyName("previousPhases");
                    JsonSerializer.Serialize(writer, throwLongInformation.PreviousPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("previousPhases");

            if (throwLongInformation.NextPhasesOption.IsSet)
                if (throwLongInformation.NextPhasesOption.Value != null)
                {
                    writer.WritePropertyName("nextPhases");
                    JsonSerializer.Serialize(writer, throwLongInformation.NextPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("nextPhases");

            // Holds whatever Read stored, so input {"odfQualificationCode":null} is written back
            // as the same explicit null.
            if (throwLongInformation.OdfQualificationCodeOption.IsSet)
                if (throwLongInformation.OdfQualificationCodeOption.Value != null)
                    writer.WriteString("odfQualificationCode", throwLongInformation.OdfQualificationCode);
                else
                    writer.WriteNull("odfQualificationCode");

            // No null branch is needed because the check at the top already rejected a set null
            // list. An empty list is written as [].
            if (throwLongInformation.LastCompetitorOption.IsSet)
            {
                writer.WritePropertyName("lastCompetitor");
                JsonSerializer.Serialize(writer, throwLongInformation.LastCompetitor, jsonSerializerOptions);
            }
            if (throwLongInformation.CurrentCompetitorOption.IsSet)
            {
                writer.WritePropertyName("currentCompetitor");
                JsonSerializer.Serialize(writer, throwLongInformation.CurrentCompetitor, jsonSerializerOptions);
            }
            if (throwLongInformation.NextCompetitorOption.IsSet)
            {
                writer.WritePropertyName("nextCompetitor");
                JsonSerializer.Serialize(writer, throwLongInformation.NextCompetitor, jsonSerializerOptions);
            }
            // Same non-null rule as after.
            if (throwLongInformation.NoRoundsOption.IsSet)
                writer.WriteNumber("noRounds", throwLongInformation.NoRoundsOption.Value!.Value);

            // qualificationPerformance, noQualifiers and startInPools write explicit nulls when
            // set with null. All properties come out in this fixed order, whatever order they had
            // in the input.
            if (throwLongInformation.QualificationPerformanceOption.IsSet)
                if (throwLongInformation.QualificationPerformanceOption.Value != null)
                    writer.WriteString("qualificationPerformance", throwLongInformation.QualificationPerformance);
                else
                    writer.WriteNull("qualificationPerformance");

            if (throwLongInformation.NoQualifiersOption.IsSet)
                if (throwLongInformation.NoQualifiersOption.Value != null)
                    writer.WriteNumber("noQualifiers", throwLongInformation.NoQualifiersOption.Value.Value);
                else
                    writer.WriteNull("noQualifiers");

            if (throwLongInformation.StartInPoolsOption.IsSet)
                if (throwLongInformation.StartInPoolsOption.Value != null)
                    writer.WriteBoolean("startInPools", throwLongInformation.StartInPoolsOption.Value.Value);
                else
                    writer.WriteNull("startInPools");
        }
    }
}
