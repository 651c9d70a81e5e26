/*
 * Converts TournamentNode objects to and from JSON with System.Text.Json, and records for every
 * property whether it appeared at all by wrapping it in an Option. Read walks the tokens of one
 * JSON object and fills an Option for each property name it knows, ignoring the rest. After the
 * loop it rejects properties that are set but null where the model does not allow null, then
 * passes all Options to the TournamentNode constructor. Write opens an object and hands off to
 * WriteProperties, which repeats the required-value checks and then emits only the set Options.
 * Enum-like values go through their ValueConverter classes in both directions, and nested objects
 * and lists go back through JsonSerializer with the same options.
 */
#region

using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

#endregion

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    ///     A JSON converter for <see cref="TournamentNode" />.
    /// </summary>
    public class TournamentNodeJsonConverter : JsonConverter<TournamentNode>
    {
        /// <summary>
        ///     Returns the deserialized object.
        /// </summary>
        public override TournamentNode Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth is taken before any Read call, so it is the depth of the token the
            // converter was handed. The loop compares against it to find the matching closing
            // token and to pick out property names that belong directly to this object rather than
            // to a nested one.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must sit on a StartObject or an EndObject token when Read is entered. A
            // string, number or array start here throws JsonException before any state is built.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.EndObject)
                throw new JsonException();

            // The starting token type selects which of the two break conditions below ends the
            // loop.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every Option starts as default, which the IsSet checks below treat as unset. A
            // property missing from the JSON therefore reaches the constructor unset, not as a
            // null or zero value.
            Option<string> idOption = default;
            Option<Dictionary<string, string>> otherIdOption = default;
            Option<TournamentNodeType?> typeOption = default;
            Option<TournamentNodeRelatedId> relatedIdOption = default;
            Option<string> genderIdOption = default;
            Option<AthEventType?> eventTypeOption = default;
            Option<AthDetailedEventType?> detailedEventTypeOption = default;
            Option<CupType?> cupTypeOption = default;
            Option<bool?> isRoadEventOption = default;
            Option<bool?> isParalympicEventOption = default;
            Option<bool?> isWithGuidesOption = default;
            Option<bool?> isMultipleClassesOption = default;
            Option<bool?> isWithReactionTimesOption = default;
            Option<bool?> isWithWindOption = default;
            Option<bool?> isCombinedSubEventOption = default;
            Option<int?> combinedSubEventNoOption = default;
            Option<TournamentNodeStatus?> scheduleStatusOption = default;
            Option<string> scheduledStartTimeOption = default;
            Option<string> actualStartTimeOption = default;
            Option<string> scheduledFinishTimeOption = default;
            Option<string> actualFinishTimeOption = default;
            Option<string> varTimeZoneOption = default;
            Option<string> callTimeOption = default;
            Option<bool?> hasResultsDocumentOption = default;
            Option<string> scheduleDisplayTypeOption = default;
            Option<TournamentNodeNames> namesOption = default;
            Option<string> nameNoGenderOption = default;
            Option<string> venueCodeOption = default;
            Option<string> locationCodeOption = default;
            Option<string> sessionCodeOption = default;
            Option<MedalType?> medalTypeOption = default;
            Option<int?> worldAthleticsOrderOption = default;
            Option<List<AdvancePhaseInformation>> nextPhasesOption = default;
            Option<TournamentNodeRecordHeaderConfig> recordHeaderConfigOption = default;

            // Each pass advances one token. For an unknown property whose value is an object or
            // array, the loop walks through those nested tokens one by one, because nothing else
            // skips them.
            while (utf8JsonReader.Read())
            {
                // This ends a normal read. If the object starts at depth 0, its own closing brace
                // is also at depth 0, while the closing braces of nested values are at depth 1 or
                // deeper and do not stop the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // When the reader started on an EndObject token, the loop instead stops at a
                // StartArray token at the starting depth.
                if (startingTokenType == JsonTokenType.EndObject && utf8JsonReader.TokenType == JsonTokenType.StartArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start count as this object's properties. With the
                // object at depth 0, "id" sits at depth 1 and is handled. A "name" key inside an
                // unknown nested object sits at depth 2 and is passed over, so it cannot overwrite
                // a top-level value.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string jsonPropertyName = utf8JsonReader.GetString();
                    // This moves onto the value token, so each case below reads the value, not the
                    // name. A repeated property name is read again and the later value replaces
                    // the earlier one.
                    utf8JsonReader.Read();

                    switch (jsonPropertyName)
                    {
                        case "id":
                            // GetString returns null for a JSON null, so "id": null produces a set
                            // Option holding null, and the check after the loop rejects it. A
                            // number or boolean token here makes GetString throw.
                            idOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "otherId":
                            // The continue statement applies to the while loop, so a JSON null
                            // leaves otherIdOption unset. A null here is handled exactly like a
                            // missing property and never reaches the nullability check.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // Deserializing through the same ref reader consumes the whole nested
                            // value and leaves the reader on its last token. The next Read then
                            // moves on to the following property rather than into the dictionary.
                            otherIdOption = new Option<Dictionary<string, string>>(JsonSerializer.Deserialize<Dictionary<string, string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "type":
                            // A JSON null gives a null raw value, and the property is then treated
                            // as absent. Whatever FromStringOrDefault returns, null included, is
                            // wrapped as set, so a null result is rejected by the type check after
                            // the loop.
                            string typeRawValue = utf8JsonReader.GetString();
                            if (typeRawValue == null) continue; // else
                            typeOption = new Option<TournamentNodeType?>(TournamentNodeTypeValueConverter.FromStringOrDefault(typeRawValue));
                            break;
                        case "relatedId":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // As with otherId, the nested value is read by the serializer with the
                            // caller's options, so any converter registered for
                            // TournamentNodeRelatedId in those options takes part.
                            relatedIdOption = new Option<TournamentNodeRelatedId>(JsonSerializer.Deserialize<TournamentNodeRelatedId>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "genderId":
                            // Plain string properties have no null guard. A JSON null becomes a
                            // set Option with a null value, and for genderId that combination is
                            // rejected after the loop.
                            genderIdOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "eventType":
                            // The enum-like properties all follow the same pattern: read the raw
                            // string, treat a JSON null as absent, otherwise map it through the
                            // matching ValueConverter.
                            string eventTypeRawValue = utf8JsonReader.GetString();
                            if (eventTypeRawValue == null) continue; // else
                            eventTypeOption = new Option<AthEventType?>(AthEventTypeValueConverter.FromStringOrDefault(eventTypeRawValue));
                            break;
                        case "detailedEventType":
                            string detailedEventTypeRawValue = utf8JsonReader.GetString();
                            if (detailedEventTypeRawValue == null) continue; // else
                            detailedEventTypeOption = new Option<AthDetailedEventType?>(AthDetailedEventTypeValueConverter.FromStringOrDefault(detailedEventTypeRawValue));
                            break;
                        case "cupType":
                            string cupTypeRawValue = utf8JsonReader.GetString();
                            if (cupTypeRawValue == null) continue; // else
                            cupTypeOption = new Option<CupType?>(CupTypeValueConverter.FromStringOrDefault(cupTypeRawValue));
                            break;
                        case "isRoadEvent":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // GetBoolean accepts only true or false tokens. A quoted "true" or a
                            // number makes it throw instead of being coerced.
                            isRoadEventOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isParalympicEvent":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isParalympicEventOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isWithGuides":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isWithGuidesOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isMultipleClasses":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isMultipleClassesOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isWithReactionTimes":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isWithReactionTimesOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isWithWind":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isWithWindOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "isCombinedSubEvent":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            isCombinedSubEventOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "combinedSubEventNo":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // GetInt32 throws when the number does not fit an int. For example,
                            // 2.5 or 3000000000 fails here instead of being rounded or truncated.
                            combinedSubEventNoOption = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "scheduleStatus":
                            // The raw status string is mapped the same way as type. A null result
                            // from the converter is caught by the scheduleStatus check after the
                            // loop.
                            string scheduleStatusRawValue = utf8JsonReader.GetString();
                            if (scheduleStatusRawValue == null) continue; // else
                            scheduleStatusOption = new Option<TournamentNodeStatus?>(TournamentNodeStatusValueConverter.FromStringOrDefault(scheduleStatusRawValue));
                            break;
                        case "scheduledStartTime":
                            // Time values are kept as the raw strings from the JSON, with no
                            // parsing. A JSON null becomes a set Option holding null, and no check
                            // rejects it, so Write emits it again as an explicit null.
                            scheduledStartTimeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "actualStartTime":
                            actualStartTimeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "scheduledFinishTime":
                            scheduledFinishTimeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "actualFinishTime":
                            actualFinishTimeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "timeZone":
                            // The JSON name "timeZone" is stored in varTimeZoneOption, and Write
                            // maps it back to the same JSON name.
                            varTimeZoneOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "callTime":
                            callTimeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "hasResultsDocument":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // A JSON null is skipped here, so this Option is only ever unset or
                            // set to a real boolean once Read fills it.
                            hasResultsDocumentOption = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "scheduleDisplayType":
                            scheduleDisplayTypeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "names":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // The names object is deserialized in full through the serializer. A
                            // JSON null leaves it unset, in the same way as the other nested
                            // objects.
                            namesOption = new Option<TournamentNodeNames>(JsonSerializer.Deserialize<TournamentNodeNames>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "nameNoGender":
                            nameNoGenderOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "venueCode":
                            venueCodeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "locationCode":
                            locationCodeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "sessionCode":
                            sessionCodeOption = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "medalType":
                            string medalTypeRawValue = utf8JsonReader.GetString();
                            if (medalTypeRawValue == null) continue; // else
                            medalTypeOption = new Option<MedalType?>(MedalTypeValueConverter.FromStringOrDefault(medalTypeRawValue));
                            break;
                        case "worldAthleticsOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // worldAthleticsOrder follows the same integer rules as
                            // combinedSubEventNo, including the exception for values that are not
                            // whole numbers or exceed the int range.
                            worldAthleticsOrderOption = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "nextPhases":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            // The list is read in one call, which consumes the whole array. Its
                            // elements are AdvancePhaseInformation objects deserialized with the
                            // caller's options.
                            nextPhasesOption = new Option<List<AdvancePhaseInformation>>(JsonSerializer.Deserialize<List<AdvancePhaseInformation>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "recordHeaderConfig":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null) continue; // else
                            recordHeaderConfigOption = new Option<TournamentNodeRecordHeaderConfig>(JsonSerializer.Deserialize<TournamentNodeRecordHeaderConfig>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown property names are skipped without error. If such a value is an
                        // object or array, its inner tokens are then stepped over by the enclosing
                        // loop.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object has been read, and they throw for an
            // Option that is set but holds null. Omitted properties and properties skipped because
            // of a JSON null pass.
            if (idOption.IsSet && idOption.Value == null)
                throw new ArgumentNullException("id", "Property is not nullable for class TournamentNode.");

            if (otherIdOption.IsSet && otherIdOption.Value == null)
                throw new ArgumentNullException("otherId", "Property is not nullable for class TournamentNode.");

            // For the enum-like properties, a set Option with a null value can only come from the
            // result of the ValueConverter, because a JSON null was already turned into an unset
            // Option.
            if (typeOption.IsSet)
                if (typeOption.Value == null)
                    throw new ArgumentNullException("type", "Property is not nullable for class TournamentNode.");

            if (relatedIdOption.IsSet && relatedIdOption.Value == null)
                throw new ArgumentNullException("relatedId", "Property is not nullable for class TournamentNode.");

            if (genderIdOption.IsSet && genderIdOption.Value == null)
                throw new ArgumentNullException("genderId", "Property is not nullable for class TournamentNode.");

            if (eventTypeOption.IsSet)
                if (eventTypeOption.Value == null)
                    throw new ArgumentNullException("eventType", "Property is not nullable for class TournamentNode.");

            if (detailedEventTypeOption.IsSet)
                if (detailedEventTypeOption.Value == null)
                    throw new ArgumentNullException("detailedEventType", "Property is not nullable for class TournamentNode.");

            if (cupTypeOption.IsSet)
                if (cupTypeOption.Value == null)
                    throw new ArgumentNullException("cupType", "Property is not nullable for class TournamentNode.");

            if (scheduleStatusOption.IsSet)
                if (scheduleStatusOption.Value == null)
                    throw new ArgumentNullException("scheduleStatus", "Property is not nullable for class TournamentNode.");

            if (hasResultsDocumentOption.IsSet)
                if (hasResultsDocumentOption.Value == null)
                    throw new ArgumentNullException("hasResultsDocument", "Property is not nullable for class TournamentNode.");

            if (namesOption.IsSet && namesOption.Value == null)
                throw new ArgumentNullException("names", "Property is not nullable for class TournamentNode.");

            if (medalTypeOption.IsSet)
                if (medalTypeOption.Value == null)
                    throw new ArgumentNullException("medalType", "Property is not nullable for class TournamentNode.");

            if (recordHeaderConfigOption.IsSet && recordHeaderConfigOption.Value == null)
                throw new ArgumentNullException("recordHeaderConfig", "Property is not nullable for class TournamentNode.");

            // The Options are passed by position, so their order must match the constructor's
            // parameter order. Swapping two of the same type, such as two string Options, would
            // compile but store values in the wrong properties.
            return new TournamentNode(idOption, otherIdOption, typeOption, relatedIdOption, genderIdOption, eventTypeOption, detailedEventTypeOption, cupTypeOption, isRoadEventOption, isParalympicEventOption, isWithGuidesOption, isMultipleClassesOption, isWithReactionTimesOption, isWithWindOption, isCombinedSubEventOption, combinedSubEventNoOption, scheduleStatusOption, scheduledStartTimeOption, actualStartTimeOption, scheduledFinishTimeOption, actualFinishTimeOption, varTimeZoneOption, callTimeOption, hasResultsDocumentOption, scheduleDisplayTypeOption, namesOption, nameNoGenderOption, venueCodeOption, locationCodeOption, sessionCodeOption, medalTypeOption, worldAthleticsOrderOption, nextPhasesOption, recordHeaderConfigOption);
        }

        /// <summary>
        ///     Writes the object to the stream as JSON.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, TournamentNode tournamentNode, JsonSerializerOptions jsonSerializerOptions)
        {
            // The object brackets are written here rather than in WriteProperties, so
            // WriteProperties emits only name/value pairs and can be called for an object that is
            // already open.
            writer.WriteStartObject();

            // If WriteProperties throws a required-value error, the start of the object has
            // already been written to the writer.
            WriteProperties(writer, tournamentNode, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        ///     Write the properties.
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, TournamentNode tournamentNode, JsonSerializerOptions jsonSerializerOptions)
        {
            // All required-value checks run before the first property is written. A node with a
            // set but null Id therefore fails without any of its properties reaching the output.
            if (tournamentNode.IdOption.IsSet && tournamentNode.Id == null)
                throw new ArgumentNullException(nameof(tournamentNode.Id), "Property is required for class TournamentNode.");

            if (tournamentNode.OtherIdOption.IsSet && tournamentNode.OtherId == null)
                throw new ArgumentNullException(nameof(tournamentNode.OtherId), "Property is required for class TournamentNode.");

            if (tournamentNode.RelatedIdOption.IsSet && tournamentNode.RelatedId == null)
                throw new ArgumentNullException(nameof(tournamentNode.RelatedId), "Property is required for class TournamentNode.");

            if (tournamentNode.GenderIdOption.IsSet && tournamentNode.GenderId == null)
                throw new ArgumentNullException(nameof(tournamentNode.GenderId), "Property is required for class TournamentNode.");

            if (tournamentNode.NamesOption.IsSet && tournamentNode.Names == null)
                throw new ArgumentNullException(nameof(tournamentNode.Names), "Property is required for class TournamentNode.");

            if (tournamentNode.RecordHeaderConfigOption.IsSet && tournamentNode.RecordHeaderConfig == null)
                throw new ArgumentNullException(nameof(tournamentNode.RecordHeaderConfig), "Property is required for class TournamentNode.");

            // Only set Options produce output, so an unset property is left out entirely rather
            // than written as null. This mirrors Read, where a missing property stays unset.
            if (tournamentNode.IdOption.IsSet)
                writer.WriteString("id", tournamentNode.Id);

            if (tournamentNode.OtherIdOption.IsSet)
            {
                writer.WritePropertyName("otherId");
                // Nested values are written through the serializer with the caller's options,
                // matching the way Read deserializes them.
                JsonSerializer.Serialize(writer, tournamentNode.OtherId, jsonSerializerOptions);
            }
            if (tournamentNode.TypeOption.IsSet)
            {
                // The enum value is turned back into its JSON string by the same converter class
                // that Read uses with FromStringOrDefault.
                var typeRawValue = TournamentNodeTypeValueConverter.ToJsonValue(tournamentNode.Type.Value);
                writer.WriteString("type", typeRawValue);
            }
            if (tournamentNode.RelatedIdOption.IsSet)
            {
                writer.WritePropertyName("relatedId");
                JsonSerializer.Serialize(writer, tournamentNode.RelatedId, jsonSerializerOptions);
            }
            if (tournamentNode.GenderIdOption.IsSet)
                writer.WriteString("genderId", tournamentNode.GenderId);

            if (tournamentNode.EventTypeOption.IsSet)
            {
                var eventTypeRawValue = AthEventTypeValueConverter.ToJsonValue(tournamentNode.EventType.Value);
                writer.WriteString("eventType", eventTypeRawValue);
            }
            if (tournamentNode.DetailedEventTypeOption.IsSet)
            {
                var detailedEventTypeRawValue = AthDetailedEventTypeValueConverter.ToJsonValue(tournamentNode.DetailedEventType.Value);
                writer.WriteString("detailedEventType", detailedEventTypeRawValue);
            }
            if (tournamentNode.CupTypeOption.IsSet)
            {
                var cupTypeRawValue = CupTypeValueConverter.ToJsonValue(tournamentNode.CupType.Value);
                writer.WriteString("cupType", cupTypeRawValue);
            }
            if (tournamentNode.IsRoadEventOption.IsSet)
            {
                // Nullable booleans that are set but null are written as an explicit JSON null.
                // Read turns a JSON null for these properties into an unset Option, so such a
                // value reads back as absent.
                if (tournamentNode.IsRoadEventOption.Value != null)
                    writer.WriteBoolean("isRoadEvent", tournamentNode.IsRoadEventOption.Value.Value);

                else
                    writer.WriteNull("isRoadEvent");
            }
            if (tournamentNode.IsParalympicEventOption.IsSet)
            {
                if (tournamentNode.IsParalympicEventOption.Value != null)
                    writer.WriteBoolean("isParalympicEvent", tournamentNode.IsParalympicEventOption.Value.Value);

                else
                    writer.WriteNull("isParalympicEvent");
            }
            if (tournamentNode.IsWithGuidesOption.IsSet)
            {
                if (tournamentNode.IsWithGuidesOption.Value != null)
                    writer.WriteBoolean("isWithGuides", tournamentNode.IsWithGuidesOption.Value.Value);

                else
                    writer.WriteNull("isWithGuides");
            }
            if (tournamentNode.IsMultipleClassesOption.IsSet)
            {
                if (tournamentNode.IsMultipleClassesOption.Value != null)
                    writer.WriteBoolean("isMultipleClasses", tournamentNode.IsMultipleClassesOption.Value.Value);

                else
                    writer.WriteNull("isMultipleClasses");
            }
            if (tournamentNode.IsWithReactionTimesOption.IsSet)
            {
                if (tournamentNode.IsWithReactionTimesOption.Value != null)
                    writer.WriteBoolean("isWithReactionTimes", tournamentNode.IsWithReactionTimesOption.Value.Value);

                else
                    writer.WriteNull("isWithReactionTimes");
            }
            if (tournamentNode.IsWithWindOption.IsSet)
            {
                if (tournamentNode.IsWithWindOption.Value != null)
                    writer.WriteBoolean("isWithWind", tournamentNode.IsWithWindOption.Value.Value);

                else
                    writer.WriteNull("isWithWind");
            }
            if (tournamentNode.IsCombinedSubEventOption.IsSet)
            {
                if (tournamentNode.IsCombinedSubEventOption.Value != null)
                    writer.WriteBoolean("isCombinedSubEvent", tournamentNode.IsCombinedSubEventOption.Value.Value);

                else
                    writer.WriteNull("isCombinedSubEvent");
            }
            // The integer is written as a JSON number, or as null when the Option is set without a
            // value.
            if (tournamentNode.CombinedSubEventNoOption.IsSet)
            {
                if (tournamentNode.CombinedSubEventNoOption.Value != null)
                    writer.WriteNumber("combinedSubEventNo", tournamentNode.CombinedSubEventNoOption.Value.Value);

                else
                    writer.WriteNull("combinedSubEventNo");
            }
            if (tournamentNode.ScheduleStatusOption.IsSet)
            {
                // scheduleStatus has no null branch. The value is converted and written as a
                // string whenever its Option is set.
                var scheduleStatusRawValue = TournamentNodeStatusValueConverter.ToJsonValue(tournamentNode.ScheduleStatus.Value);
                writer.WriteString("scheduleStatus", scheduleStatusRawValue);
            }
            // Set string properties with a null value are written as an explicit null instead of
            // being omitted, keeping them distinct from unset ones.
            if (tournamentNode.ScheduledStartTimeOption.IsSet)
            {
                if (tournamentNode.ScheduledStartTimeOption.Value != null)
                    writer.WriteString("scheduledStartTime", tournamentNode.ScheduledStartTime);

                else
                    writer.WriteNull("scheduledStartTime");
            }
            if (tournamentNode.ActualStartTimeOption.IsSet)
            {
                if (tournamentNode.ActualStartTimeOption.Value != null)
                    writer.WriteString("actualStartTime", tournamentNode.ActualStartTime);

                else
                    writer.WriteNull("actualStartTime");
            }
            if (tournamentNode.ScheduledFinishTimeOption.IsSet)
            {
                if (tournamentNode.ScheduledFinishTimeOption.Value != null)
                    writer.WriteString("scheduledFinishTime", tournamentNode.ScheduledFinishTime);

                else
                    writer.WriteNull("scheduledFinishTime");
            }
            if (tournamentNode.ActualFinishTimeOption.IsSet)
            {
                if (tournamentNode.ActualFinishTimeOption.Value != null)
                    writer.WriteString("actualFinishTime", tournamentNode.ActualFinishTime);

                else
                    writer.WriteNull("actualFinishTime");
            }
            if (tournamentNode.VarTimeZoneOption.IsSet)
            {
                if (tournamentNode.VarTimeZoneOption.Value != null)
                    writer.WriteString("timeZone", tournamentNode.VarTimeZone);

                else
                    writer.WriteNull("timeZone");
            }
            if (tournamentNode.CallTimeOption.IsSet)
            {
                if (tournamentNode.CallTimeOption.Value != null)
                    writer.WriteString("callTime", tournamentNode.CallTime);

                else
                    writer.WriteNull("callTime");
            }
            // hasResultsDocument has no null branch and reads the nullable value directly whenever
            // its Option is set.
            if (tournamentNode.HasResultsDocumentOption.IsSet)
                writer.WriteBoolean("hasResultsDocument", tournamentNode.HasResultsDocumentOption.Value.Value);

            if (tournamentNode.ScheduleDisplayTypeOption.IsSet)
            {
                if (tournamentNode.ScheduleDisplayTypeOption.Value != null)
                    writer.WriteString("scheduleDisplayType", tournamentNode.ScheduleDisplayType);

                else
                    writer.WriteNull("scheduleDisplayType");
            }
            if (tournamentNode.NamesOption.IsSet)
            {
                writer.WritePropertyName("names");
                // The names object was checked for null at the top of this method, so only a
                // non-null value reaches the serializer here.
                JsonSerializer.Serialize(writer, tournamentNode.Names, jsonSerializerOptions);
            }
            if (tournamentNode.NameNoGenderOption.IsSet)
            {
                if (tournamentNode.NameNoGenderOption.Value != null)
                    writer.WriteString("nameNoGender", tournamentNode.NameNoGender);

                else
                    writer.WriteNull("nameNoGender");
            }
            if (tournamentNode.VenueCodeOption.IsSet)
            {
                if (tournamentNode.VenueCodeOption.Value != null)
                    writer.WriteString("venueCode", tournamentNode.VenueCode);

                else
                    writer.WriteNull("venueCode");
            }
            if (tournamentNode.LocationCodeOption.IsSet)
            {
                if (tournamentNode.LocationCodeOption.Value != null)
                    writer.WriteString("locationCode", tournamentNode.LocationCode);

                else
                    writer.WriteNull("locationCode");
            }
            if (tournamentNode.SessionCodeOption.IsSet)
            {
                if (tournamentNode.SessionCodeOption.Value != null)
                    writer.WriteString("sessionCode", tournamentNode.SessionCode);

                else
                    writer.WriteNull("sessionCode");
            }
            if (tournamentNode.MedalTypeOption.IsSet)
            {
                // As with the other enum-like properties, medalType is written as the string
                // produced by its converter.
                var medalTypeRawValue = MedalTypeValueConverter.ToJsonValue(tournamentNode.MedalType.Value);
                writer.WriteString("medalType", medalTypeRawValue);
            }
            if (tournamentNode.WorldAthleticsOrderOption.IsSet)
            {
                if (tournamentNode.WorldAthleticsOrderOption.Value != null)
                    writer.WriteNumber("worldAthleticsOrder", tournamentNode.WorldAthleticsOrderOption.Value.Value);

                else
                    writer.WriteNull("worldAthleticsOrder");
            }
            // nextPhases may be written as null. This differs from Read, which treats a JSON null
            // for this property as absent.
            if (tournamentNode.NextPhasesOption.IsSet)
            {
                if (tournamentNode.NextPhasesOption.Value != null)
                {
                    writer.WritePropertyName("nextPhases");
                    JsonSerializer.Serialize(writer, tournamentNode.NextPhases, jsonSerializerOptions);
                }
                else
                    writer.WriteNull("nextPhases");
            }
            if (tournamentNode.RecordHeaderConfigOption.IsSet)
            {
                writer.WritePropertyName("recordHeaderConfig");
                // recordHeaderConfig is written last, and its null case was already rejected by
                // the check at the top of this method.
                JsonSerializer.Serialize(writer, tournamentNode.RecordHeaderConfig, jsonSerializerOptions);
            }
        }
    }
}
