/*
 * Maps the RaceInformation model to and from JSON with System.Text.Json while keeping track of
 * which properties were actually present. Read walks the tokens of one object, picks up only its
 * direct properties, and wraps each value it finds in an Option so that a missing property stays
 * unset. It then checks the properties that may not hold null and passes all the options to the
 * RaceInformation constructor. Write and WriteProperties go the other way: they emit only the
 * options that are set, in a fixed order, whatever the order of the input. The two static date
 * formats are shared by every instance and are used only when writing.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Converts <see cref="RaceInformation" /> to and from JSON
    /// </summary>
    public class RaceInformationJsonConverter : JsonConverter<RaceInformation>
    {
        /// <summary>
        /// Gets or sets the JSON format for model startTime
        /// </summary>
        public static string StartTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <summary>
        /// Gets or sets the JSON format for model endTime
        /// </summary>
        public static string EndTimeFormat { get; set; } = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffffK";

        /// <inheritdoc />
        public override RaceInformation Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is the reference point. Direct properties of this
            // object sit one level deeper, and the matching closing token sits at this same depth.
            var currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or an array may start the value. A bare string, number or null throws
            // here before any field is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject
                && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // Kept so the loop knows which kind of closing token ends this value.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every option starts out unset and is assigned only when its property is read. Write
            // later uses this to tell a missing property from one that is present.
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
            Option<string> lastCompetitor = default;
            Option<string> lastSplit = default;
            Option<string> currentSplit = default;
            Option<string> windSpeed = default;
            Option<int?> noQualifiersByRank = default;
            Option<int?> noQualifiersByTime = default;
            Option<string> startInLanes = default;
            Option<int?> noLanes = default;
            Option<int?> firstLane = default;
            Option<int?> lastLane = default;
            Option<bool?> withReactionTimes = default;
            Option<int?> noLaps = default;
            Option<int?> distance = default;
            Option<bool?> isRoadRace = default;
            Option<int?> noIntermediates = default;
            Option<List<RaceIntermediateInformation>> intermediates = default;

            // Each pass moves the reader one token forward until the closing token of the starting
            // value is reached.
            while (utf8JsonReader.Read())
            {
                // The depth test stops nested objects from ending the loop early. For example,
                // with {"intermediates":[{}]} the inner EndObject is at depth 2 and the outer one
                // at depth 0.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // If the value starts as an array, any property names inside its elements are at
                // least two levels deeper, so none of them match below and every option stays
                // unset.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only property names one level below the start are handled. Names inside nested
                // values, including those of unknown properties, fail this test and are passed
                // over token by token.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves onto the value token. Each case reads from here and leaves the reader
                    // on the last token of that value, so the next loop Read carries on after it.
                    utf8JsonReader.Read();

                    // Names are matched exactly and with case, so "StartTime" would be ignored. If
                    // a name appears twice, the later value replaces the earlier one.
                    switch (propertyName)
                    {
                        // A JSON null leaves the option unset. The date goes through the
                        // serializer with the given options rather than through StartTimeFormat,
                        // so it must be in a form the serializer's DateTime handling accepts.
                        case "startTime":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                startTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "endTime":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                endTime = new Option<DateTime?>(JsonSerializer.Deserialize<DateTime?>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // GetInt32 throws if the token is not a number or does not fit in Int32. A
                        // JSON null is treated the same as a missing property.
                        case "after":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                after = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "of":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                of = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "scheduleStatus":
                            // GetString gives null for a JSON null token and throws for number or
                            // boolean tokens, so a numeric status fails here.
                            string scheduleStatusRawValue = utf8JsonReader.GetString();
                            // The text is mapped through
                            // TournamentNodeStatusValueConverter.FromStringOrDefault. If that
                            // mapping yields null, the option is set with null and the check after
                            // the loop throws.
                            if (scheduleStatusRawValue != null)
                                scheduleStatus = new Option<TournamentNodeStatus?>(TournamentNodeStatusValueConverter.FromStringOrDefault(scheduleStatusRawValue));
                            break;
                        // GetBoolean accepts only the true and false tokens, so a quoted "true"
                        // throws.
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
                        // The serializer consumes the whole array and leaves the reader on its
                        // EndArray. Elements are read by whatever converters are registered in the
                        // options.
                        case "previousPhases":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                previousPhases = new Option<List<AdvancePhaseInformation>>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nextPhases":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                nextPhases = new Option<List<AdvancePhaseInformation>>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unlike the number and boolean fields, string fields are set even for a
                        // JSON null, because GetString returns null. For example,
                        // {"windSpeed":null} gives a set option holding null, which Write echoes
                        // as "windSpeed":null, while {"after":null} leaves after unset and Write
                        // omits it.
                        case "odfQualificationCode":
                            odfQualificationCode = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "lastCompetitor":
                            lastCompetitor = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "lastSplit":
                            lastSplit = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "currentSplit":
                            currentSplit = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "windSpeed":
                            windSpeed = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Nullable counts follow the same rule as the other numbers: a JSON null
                        // leaves them unset instead of set to null.
                        case "noQualifiersByRank":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noQualifiersByRank = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "noQualifiersByTime":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noQualifiersByTime = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "startInLanes":
                            startInLanes = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "noLanes":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noLanes = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "firstLane":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                firstLane = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "lastLane":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                lastLane = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "withReactionTimes":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                withReactionTimes = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "noLaps":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noLaps = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "distance":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                distance = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "isRoadRace":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                isRoadRace = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "noIntermediates":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                noIntermediates = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "intermediates":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                intermediates = new Option<List<RaceIntermediateInformation>>(JsonSerializer.Deserialize<List<RaceIntermediateInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown property names are ignored. If their value is an object or
                        // array, its inner tokens are skipped by the depth test on later passes.
                        default:
                            break;
                    }
                }
            }

            // Checks run after the whole object is read. Each listed property, if present, must
            // hold a value. Because a JSON null leaves the number and boolean options unset, an
            // explicit null for them ends up the same as an absent property.
            if (after.IsSet && !after.Value.HasValue)
                throw new ArgumentNullException(nameof(after), "Property is not nullable for class RaceInformation.");

            if (of.IsSet && !of.Value.HasValue)
                throw new ArgumentNullException(nameof(of), "Property is not nullable for class RaceInformation.");

            // This is the check that catches a status string whose mapping produced null.
            if (scheduleStatus.IsSet && !scheduleStatus.Value.HasValue)
                throw new ArgumentNullException(nameof(scheduleStatus), "Property is not nullable for class RaceInformation.");

            if (isFinal.IsSet && !isFinal.Value.HasValue)
                throw new ArgumentNullException(nameof(isFinal), "Property is not nullable for class RaceInformation.");

            if (isPreFinal.IsSet && !isPreFinal.Value.HasValue)
                throw new ArgumentNullException(nameof(isPreFinal), "Property is not nullable for class RaceInformation.");

            if (isPartOfCombinedEvent.IsSet && !isPartOfCombinedEvent.Value.HasValue)
                throw new ArgumentNullException(nameof(isPartOfCombinedEvent), "Property is not nullable for class RaceInformation.");

            if (noLanes.IsSet && !noLanes.Value.HasValue)
                throw new ArgumentNullException(nameof(noLanes), "Property is not nullable for class RaceInformation.");

            if (noLaps.IsSet && !noLaps.Value.HasValue)
                throw new ArgumentNullException(nameof(noLaps), "Property is not nullable for class RaceInformation.");

            if (distance.IsSet && !distance.Value.HasValue)
                throw new ArgumentNullException(nameof(distance), "Property is not nullable for class RaceInformation.");

            if (isRoadRace.IsSet && !isRoadRace.Value.HasValue)
                throw new ArgumentNullException(nameof(isRoadRace), "Property is not nullable for class RaceInformation.");

            if (noIntermediates.IsSet && !noIntermediates.Value.HasValue)
                throw new ArgumentNullException(nameof(noIntermediates), "Property is not nullable for class RaceInformation.");

            // The list properties are reference types, so this test looks for a null reference
            // instead of HasValue.
            if (intermediates.IsSet && intermediates.Value == null)
                throw new ArgumentNullException(nameof(intermediates), "Property is not nullable for class RaceInformation.");
            
            // The arguments are positional, so their order must follow the constructor. Several
            // neighbours share a type, for example after and of are both Option<int?>, so swapping
            // them would still compile.
            return new RaceInformation(startTime, endTime, after, of, scheduleStatus, isFinal, isPreFinal, isPartOfCombinedEvent, areResultsByPosition, previousPhases, nextPhases, odfQualificationCode, lastCompetitor, lastSplit, currentSplit, windSpeed, noQualifiersByRank, noQualifiersByTime, startInLanes, noLanes, firstLane, lastLane, withReactionTimes, noLaps, distance, isRoadRace, noIntermediates, intermediates);
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, RaceInformation raceInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write owns the enclosing braces, and WriteProperties fills in the body.
            writer.WriteStartObject();

            // WriteProperties emits only name and value pairs. Any caller that uses it directly
            // must already have an open object on the writer.
            WriteProperties(writer, raceInformation, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Write the model properties to the JSON
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="raceInformation"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, RaceInformation raceInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // A set intermediates option holding null is rejected up front, before any property is
            // written.
            if (raceInformation.IntermediatesOption.IsSet && raceInformation.Intermediates == null)
                throw new ArgumentNullException(nameof(raceInformation.Intermediates), "Property is required for class RaceInformation.");

            // Uses the shared StartTimeFormat. With the default, seven fractional digits are
            // written and K adds "Z" for a UTC kind, the offset for a local kind and nothing for
            // an unspecified kind. Changing the static property affects every write in the
            // process, and the result must still parse in Read.
            if (raceInformation.StartTimeOption.IsSet)
                if (raceInformation.StartTimeOption.Value != null)
                    writer.WriteString("startTime", raceInformation.StartTimeOption.Value.Value.ToString(StartTimeFormat));
                else
                    writer.WriteNull("startTime");

            // EndTimeFormat is a separate setting, so the end time can be formatted differently
            // from the start time.
            if (raceInformation.EndTimeOption.IsSet)
                if (raceInformation.EndTimeOption.Value != null)
                    writer.WriteString("endTime", raceInformation.EndTimeOption.Value.Value.ToString(EndTimeFormat));
                else
                    writer.WriteNull("endTime");

            // There is no null branch here. When set, the value must be non-null, because
            // .Value.Value on an empty nullable throws InvalidOperationException. This matches the
            // non-nullable checks in Read.
            if (raceInformation.AfterOption.IsSet)
                writer.WriteNumber("after", raceInformation.AfterOption.Value.Value);

            if (raceInformation.OfOption.IsSet)
                writer.WriteNumber("of", raceInformation.OfOption.Value.Value);

            // The enum is turned into its wire text by
            // TournamentNodeStatusValueConverter.ToJsonValue, the counterpart of the mapping used
            // in Read.
            if (raceInformation.ScheduleStatusOption.IsSet)
            {
                var scheduleStatusRawValue = TournamentNodeStatusValueConverter.ToJsonValue(raceInformation.ScheduleStatusOption.Value.Value);
                writer.WriteString("scheduleStatus", scheduleStatusRawValue);
            }

            if (raceInformation.IsFinalOption.IsSet)
                writer.WriteBoolean("isFinal", raceInformation.IsFinalOption.Value.Value);

            if (raceInformation.IsPreFinalOption.IsSet)
                writer.WriteBoolean("isPreFinal", raceInformation.IsPreFinalOption.Value.Value);

            if (raceInformation.IsPartOfCombinedEventOption.IsSet)
                writer.WriteBoolean("isPartOfCombinedEvent", raceInformation.IsPartOfCombinedEventOption.Value.Value);

            // This field has three states: unset is omitted, set to null writes an explicit null,
            // and otherwise the boolean is written.
            if (raceInformation.AreResultsByPositionOption.IsSet)
                if (raceInformation.AreResultsByPositionOption.Value != null)
                    writer.WriteBoolean("areResultsByPosition", raceInformation.AreResultsByPositionOption.Value.Value);
                else
                    writer.WriteNull("areResultsByPosition");

            // The property name is written first because Serialize writes only a value. The same
            // options are passed on so that element converters apply to the nested list.
            if (raceInformation.PreviousPhasesOption.IsSet)
                if (raceInformation.PreviousPhasesOption.Value != null)
                {
                    writer.WritePropertyName("previousPhases");
                    JsonSerializer.Serialize(writer, raceInformation.PreviousPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("previousPhases");

            if (raceInformation.NextPhasesOption.IsSet)
                if (raceInformation.NextPhasesOption.Value != null)
                {
                    writer.WritePropertyName("nextPhases");
                    JsonSerializer.Serialize(writer, raceInformation.NextPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("nextPhases");

            // String fields write null when they hold null, which keeps the explicit-null round
            // trip from Read.
            if (raceInformation.OdfQualificationCodeOption.IsSet)
                if (raceInformation.OdfQualificationCodeOption.Value != null)
                    writer.WriteString("odfQualificationCode", raceInformation.OdfQualificationCode);
                else
                    writer.WriteNull("odfQualificationCode");

            if (raceInformation.LastCompetitorOption.IsSet)
                if (raceInformation.LastCompetitorOption.Value != null)
                    writer.WriteString("lastCompetitor", raceInformation.LastCompetitor);
                else
                    writer.WriteNull("lastCompetitor");

            if (raceInformation.LastSplitOption.IsSet)
                if (raceInformation.LastSplitOption.Value != null)
                    writer.WriteString("lastSplit", raceInformation.LastSplit);
                else
                    writer.WriteNull("lastSplit");

            if (raceInformation.CurrentSplitOption.IsSet)
                if (raceInformation.CurrentSplitOption.Value != null)
                    writer.WriteString("currentSplit", raceInformation.CurrentSplit);
                else
                    writer.WriteNull("currentSplit");

            if (raceInformation.WindSpeedOption.IsSet)
                if (raceInformation.WindSpeedOption.Value != null)
                    writer.WriteString("windSpeed", raceInformation.WindSpeed);
                else
                    writer.WriteNull("windSpeed");

            if (raceInformation.NoQualifiersByRankOption.IsSet)
                if (raceInformation.NoQualifiersByRankOption.Value != null)
                    writer.WriteNumber("noQualifiersByRank", raceInformation.NoQualifiersByRankOption.Value.Value);
                else
                    writer.WriteNull("noQualifiersByRank");

            if (raceInformation.NoQualifiersByTimeOption.IsSet)
                if (raceInformation.NoQualifiersByTimeOption.Value != null)
                    writer.WriteNumber("noQualifiersByTime", raceInformation.NoQualifiersByTimeOption.Value.Value);
                else
                    writer.WriteNull("noQualifiersByTime");

            if (raceInformation.StartInLanesOption.IsSet)
                if (raceInformation.StartInLanesOption.Value != null)
                    writer.WriteString("startInLanes", raceInformation.StartInLanes);
                else
                    writer.WriteNull("startInLanes");

            // noLanes has no null branch, unlike firstLane and lastLane below, so a set noLanes
            // must hold a number.
            if (raceInformation.NoLanesOption.IsSet)
                writer.WriteNumber("noLanes", raceInformation.NoLanesOption.Value.Value);

            if (raceInformation.FirstLaneOption.IsSet)
                if (raceInformation.FirstLaneOption.Value != null)
                    writer.WriteNumber("firstLane", raceInformation.FirstLaneOption.Value.Value);
                else
                    writer.WriteNull("firstLane");

            if (raceInformation.LastLaneOption.IsSet)
                if (raceInformation.LastLaneOption.Value != null)
                    writer.WriteNumber("lastLane", raceInformation.LastLaneOption.Value.Value);
                else
                    writer.WriteNull("lastLane");

            if (raceInformation.WithReactionTimesOption.IsSet)
                if (raceInformation.WithReactionTimesOption.Value != null)
                    writer.WriteBoolean("withReactionTimes", raceInformation.WithReactionTimesOption.Value.Value);
                else
                    writer.WriteNull("withReactionTimes");

            // noLaps, distance, isRoadRace and noIntermediates likewise need a value whenever they
            // are set.
            if (raceInformation.NoLapsOption.IsSet)
                writer.WriteNumber("noLaps", raceInformation.NoLapsOption.Value.Value);

            if (raceInformation.DistanceOption.IsSet)
                writer.WriteNumber("distance", raceInformation.DistanceOption.Value.Value);

            if (raceInformation.IsRoadRaceOption.IsSet)
                writer.WriteBoolean("isRoadRace", raceInformation.IsRoadRaceOption.Value.Value);

            if (raceInformation.NoIntermediatesOption.IsSet)
                writer.WriteNumber("noIntermediates", raceInformation.NoIntermediatesOption.Value.Value);

            // No null branch is needed because a set option holding null was already rejected at
            // the top of the method.
            if (raceInformation.IntermediatesOption.IsSet)
            {
                writer.WritePropertyName("intermediates");
                // Serialized with the caller's options, so RaceIntermediateInformation elements
                // use whatever converter those options provide.
                JsonSerializer.Serialize(writer, raceInformation.Intermediates, jsonSerializerOptions);
            }
        }
    }
}
