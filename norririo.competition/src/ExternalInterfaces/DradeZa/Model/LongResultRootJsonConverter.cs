/*
 * Turns JSON into LongResultRoot objects and back. Read walks the tokens of one object and fills
 * an Option per known property, so an absent property stays unset, while a present one is set even
 * when its value is null. Read then hands all thirteen options to the LongResultRoot constructor.
 * Write and WriteProperties do the reverse and emit only the options that are set. A round trip
 * therefore keeps the difference between missing and present properties. Nested values go through
 * JsonSerializer with the same options, so converters registered for the nested types are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="LongResultRoot" />
    /// </summary>
    public class LongResultRootJsonConverter : JsonConverter<LongResultRoot>
    {
        /// <summary>
        /// Deserializes a <see cref="LongResultRoot" /> from Json
        /// </summary>
        public override LongResultRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. It tells the matching end token apart from nested ones,
            // and direct properties apart from deeper ones.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must sit on the opening token when Read is called; any other token, such
            // as a bare string or number, is rejected.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            // Kept so the loop stops on the end token of the same kind. For an array start,
            // property names sit at least two levels deeper and never pass the direct-child check,
            // so the result has every option unset.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each default Option is unset; it becomes set only when its property appears in the
            // input, even if the value is null.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<AthEventType?> eventType = default;
            Option<ResultStatus?> resultStatus = default;
            Option<List<string>> relatedUnits = default;
            Option<RaceInformation> raceInformation = default;
            Option<ThrowLongInformation> throwLongInformation = default;
            Option<HeightInformation> heightInformation = default;
            Option<CombinedInformation> combinedInformation = default;
            Option<List<RaceResult>> raceResults = default;
            Option<List<ThrowLongResult>> throwLongResults = default;
            Option<List<HeightResult>> heightResults = default;
            Option<List<CombinedResult>> combinedResults = default;

            // Ends either at the matching end token or when the reader runs out of data, which may
            // be a partial buffer.
            while (utf8JsonReader.Read())
            {
                // Inner objects also end with EndObject, but at a greater depth, so they don't
                // stop the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only direct children of the starting object are matched. For
                // {"extra":{"eventType":"x"}} read from depth 0, "eventType" is at depth 2, not 1,
                // so it is skipped and eventType stays unset.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? localVarJsonPropertyName = utf8JsonReader.GetString();
                    // Moves from the property name to its value token, which the case below reads.
                    utf8JsonReader.Read();

                    switch (localVarJsonPropertyName)
                    {
                        case "documentKey":
                            // A JSON null sets the option with a null value, and documentKey has
                            // no later null check, so it stays set to null. GetString throws
                            // InvalidOperationException for a token that is neither a string nor
                            // null.
                            documentKey = new Option<string>(utf8JsonReader.GetString()!);
                            break;
                        case "documentKeyType":
                            // A JSON null leaves the enum option unset rather than set to null.
                            // Any other string goes through the converter; if that yields null,
                            // the check after the loop throws.
                            string? documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "eventType":
                            string? eventTypeRawValue = utf8JsonReader.GetString();
                            if (eventTypeRawValue != null)
                                eventType = new Option<AthEventType?>(AthEventTypeValueConverter.FromStringOrDefault(eventTypeRawValue));
                            break;
                        case "resultStatus":
                            string? resultStatusRawValue = utf8JsonReader.GetString();
                            if (resultStatusRawValue != null)
                                resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
                            break;
                        case "relatedUnits":
                            // A null token is skipped and leaves the option unset. Otherwise
                            // Deserialize consumes the whole value and stops on its last token, so
                            // the outer loop never sees the inner property names.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                relatedUnits = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "raceInformation":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                raceInformation = new Option<RaceInformation>(JsonSerializer.Deserialize<RaceInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "throwLongInformation":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                throwLongInformation = new Option<ThrowLongInformation>(JsonSerializer.Deserialize<ThrowLongInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "heightInformation":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                heightInformation = new Option<HeightInformation>(JsonSerializer.Deserialize<HeightInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "combinedInformation":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                combinedInformation = new Option<CombinedInformation>(JsonSerializer.Deserialize<CombinedInformation>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "raceResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                raceResults = new Option<List<RaceResult>>(JsonSerializer.Deserialize<List<RaceResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "throwLongResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                throwLongResults = new Option<List<ThrowLongResult>>(JsonSerializer.Deserialize<List<ThrowLongResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "heightResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                heightResults = new Option<List<HeightResult>>(JsonSerializer.Deserialize<List<HeightResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        case "combinedResults":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                combinedResults = new Option<List<CombinedResult>>(JsonSerializer.Deserialize<List<CombinedResult>>(ref utf8JsonReader, jsonSerializerOptions)!);
                            break;
                        // Unknown properties are ignored without skipping their values. The loop
                        // reads on through them, and the depth checks keep their inner tokens from
                        // being taken as top-level properties or as the end.
                        default:
                            break;
                    }
                }
            }

            // The remaining twelve properties must not be set to null. Null tokens already leave
            // them unset, so these checks fire only when a value converter or Deserialize returned
            // null.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class LongResultRoot.");

            if (eventType.IsSet && eventType.Value == null)
                throw new ArgumentNullException(nameof(eventType), "Property is not nullable for class LongResultRoot.");

            if (resultStatus.IsSet && resultStatus.Value == null)
                throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class LongResultRoot.");

            if (relatedUnits.IsSet && relatedUnits.Value == null)
                throw new ArgumentNullException(nameof(relatedUnits), "Property is not nullable for class LongResultRoot.");

            if (raceInformation.IsSet && raceInformation.Value == null)
                throw new ArgumentNullException(nameof(raceInformation), "Property is not nullable for class LongResultRoot.");

            if (throwLongInformation.IsSet && throwLongInformation.Value == null)
                throw new ArgumentNullException(nameof(throwLongInformation), "Property is not nullable for class LongResultRoot.");

            if (heightInformation.IsSet && heightInformation.Value == null)
                throw new ArgumentNullException(nameof(heightInformation), "Property is not nullable for class LongResultRoot.");

            if (combinedInformation.IsSet && combinedInformation.Value == null)
                throw new ArgumentNullException(nameof(combinedInformation), "Property is not nullable for class LongResultRoot.");

            if (raceResults.IsSet && raceResults.Value == null)
                throw new ArgumentNullException(nameof(raceResults), "Property is not nullable for class LongResultRoot.");

            if (throwLongResults.IsSet && throwLongResults.Value == null)
                throw new ArgumentNullException(nameof(throwLongResults), "Property is not nullable for class LongResultRoot.");

            if (heightResults.IsSet && heightResults.Value == null)
                throw new ArgumentNullException(nameof(heightResults), "Property is not nullable for class LongResultRoot.");

            if (combinedResults.IsSet && combinedResults.Value == null)
                throw new ArgumentNullException(nameof(combinedResults), "Property is not nullable for class LongResultRoot.");

            // The Options are passed as they are, so the instance records which properties were
            // present.
            return new LongResultRoot(documentKey, documentKeyType, eventType, resultStatus, relatedUnits, raceInformation, throwLongInformation, heightInformation, combinedInformation, raceResults, throwLongResults, heightResults, combinedResults);
        }

        /// <summary>
        /// Serializes a <see cref="LongResultRoot" />
        /// </summary>
        public override void Write(Utf8JsonWriter writer, LongResultRoot longResultRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write adds the enclosing braces, and WriteProperties writes only the name/value
            // pairs. A caller using WriteProperties directly must open and close the object
            // itself.
            writer.WriteStartObject();

            // Uses the same options that were passed to Write, so nested values are serialized
            // with the same converters.
            WriteProperties(writer, longResultRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="LongResultRoot" />
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, LongResultRoot longResultRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // All null checks run before anything is written. A set-but-null list or nested object
            // throws here, and this call leaves no partial properties in the writer.
            if (longResultRoot.RelatedUnitsOption.IsSet && longResultRoot.RelatedUnits == null)
                throw new ArgumentNullException(nameof(longResultRoot.RelatedUnits), "Property is required for class LongResultRoot.");

            if (longResultRoot.RaceInformationOption.IsSet && longResultRoot.RaceInformation == null)
                throw new ArgumentNullException(nameof(longResultRoot.RaceInformation), "Property is required for class LongResultRoot.");

            if (longResultRoot.ThrowLongInformationOption.IsSet && longResultRoot.ThrowLongInformation == null)
                throw new ArgumentNullException(nameof(longResultRoot.ThrowLongInformation), "Property is required for class LongResultRoot.");

            if (longResultRoot.HeightInformationOption.IsSet && longResultRoot.HeightInformation == null)
                throw new ArgumentNullException(nameof(longResultRoot.HeightInformation), "Property is required for class LongResultRoot.");

            if (longResultRoot.CombinedInformationOption.IsSet && longResultRoot.CombinedInformation == null)
                throw new ArgumentNullException(nameof(longResultRoot.CombinedInformation), "Property is required for class LongResultRoot.");

            if (longResultRoot.RaceResultsOption.IsSet && longResultRoot.RaceResults == null)
                throw new ArgumentNullException(nameof(longResultRoot.RaceResults), "Property is required for class LongResultRoot.");

            if (longResultRoot.ThrowLongResultsOption.IsSet && longResultRoot.ThrowLongResults == null)
                throw new ArgumentNullException(nameof(longResultRoot.ThrowLongResults), "Property is required for class LongResultRoot.");

            if (longResultRoot.HeightResultsOption.IsSet && longResultRoot.HeightResults == null)
                throw new ArgumentNullException(nameof(longResultRoot.HeightResults), "Property is required for class LongResultRoot.");

            if (longResultRoot.CombinedResultsOption.IsSet && longResultRoot.CombinedResults == null)
                throw new ArgumentNullException(nameof(longResultRoot.CombinedResults), "Property is required for class LongResultRoot.");

            // documentKey is the only property that may be written as JSON null. When unset, it is
            // left out entirely; when set to null, it is written as "documentKey": null.
            if (longResultRoot.DocumentKeyOption.IsSet)
            {
                if (longResultRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", longResultRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");
            }

            if (longResultRoot.DocumentKeyTypeOption.IsSet)
            {
                // Assumes a set enum option holds a value, as Read ensures. Setting the property
                // to null through its setter marks it set with no value, and the Value access then
                // throws InvalidOperationException.
                string? documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(longResultRoot.DocumentKeyType!.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (longResultRoot.EventTypeOption.IsSet)
            {
                string? eventTypeRawValue = AthEventTypeValueConverter.ToJsonValue(longResultRoot.EventType!.Value);
                writer.WriteString("eventType", eventTypeRawValue);
            }

            if (longResultRoot.ResultStatusOption.IsSet)
            {
                string? resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(longResultRoot.ResultStatus!.Value);
                writer.WriteString("resultStatus", resultStatusRawValue);
            }

            // Unset options are omitted, which mirrors Read. Input
            // {"documentKey":null,"raceResults":null} reads back with documentKey set and
            // raceResults unset, so it is written as {"documentKey":null}.
            if (longResultRoot.RelatedUnitsOption.IsSet)
            {
                writer.WritePropertyName("relatedUnits");
                JsonSerializer.Serialize(writer, longResultRoot.RelatedUnits, jsonSerializerOptions);
            }

            if (longResultRoot.RaceInformationOption.IsSet)
            {
                writer.WritePropertyName("raceInformation");
                JsonSerializer.Serialize(writer, longResultRoot.RaceInformation, jsonSerializerOptions);
            }

            if (longResultRoot.ThrowLongInformationOption.IsSet)
            {
                writer.WritePropertyName("throwLongInformation");
                JsonSerializer.Serialize(writer, longResultRoot.ThrowLongInformation, jsonSerializerOptions);
            }

            if (longResultRoot.HeightInformationOption.IsSet)
            {
                writer.WritePropertyName("heightInformation");
                JsonSerializer.Serialize(writer, longResultRoot.HeightInformation, jsonSerializerOptions);
            }

            if (longResultRoot.CombinedInformationOption.IsSet)
            {
                writer.WritePropertyName("combinedInformation");
                JsonSerializer.Serialize(writer, longResultRoot.CombinedInformation, jsonSerializerOptions);
            }

            // Properties are written in a fixed order: documentKey, the three enums, then the
            // lists and objects in the constructor's order. The input order is not kept.
            if (longResultRoot.RaceResultsOption.IsSet)
            {
                writer.WritePropertyName("raceResults");
                JsonSerializer.Serialize(writer, longResultRoot.RaceResults, jsonSerializerOptions);
            }

            if (longResultRoot.ThrowLongResultsOption.IsSet)
            {
                writer.WritePropertyName("throwLongResults");
                JsonSerializer.Serialize(writer, longResultRoot.ThrowLongResults, jsonSerializerOptions);
            }

            if (longResultRoot.HeightResultsOption.IsSet)
            {
                writer.WritePropertyName("heightResults");
                JsonSerializer.Serialize(writer, longResultRoot.HeightResults, jsonSerializerOptions);
            }

            if (longResultRoot.CombinedResultsOption.IsSet)
            {
                writer.WritePropertyName("combinedResults");
                JsonSerializer.Serialize(writer, longResultRoot.CombinedResults, jsonSerializerOptions);
            }
        }
    }
}
