/*
 * Converts RaceResultRoot to and from JSON with System.Text.Json, using Option wrappers to track
 * which properties were present so that absent ones are left out again on write. Read walks the
 * tokens of one object and handles only its direct properties. It turns enum strings into values
 * through the value converters and hands nested objects and lists to JsonSerializer with the same
 * options. It then rejects any property that was present but ended up null, except documentKey.
 * Write opens and closes the object and delegates to WriteProperties, which first checks that no
 * set reference property is null and then emits each set property in a fixed order.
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
    /// A Json converter for type <see cref="RaceResultRoot" />
    /// </summary>
    public class RaceResultRootJsonConverter : JsonConverter<RaceResultRoot>
  {
    /// <summary>
    /// Deserializes json to <see cref="RaceResultRoot" />
    /// </summary>
    public override RaceResultRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
      // The start depth marks this object's own level: its direct properties sit one level deeper,
      // and the loop ends only at the closing token back at this depth. Example: at the root the
      // depth is 0, and "documentKey" is read at depth 1.
      int currentDepth = utf8JsonReader.CurrentDepth;

      // Any other token, such as a string, number or null, cannot be this object, so reading fails
      // at once with JsonException.
      if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
        throw new JsonException();

      // When the input starts with an array, the loop stops at its matching EndArray. The
      // properties of its elements are at least two levels deeper and never match, so
      // [{"documentKey":"x"}] yields an instance with every property unset.
      JsonTokenType startingTokenType = utf8JsonReader.TokenType;

      // Each local starts unset as a default Option, and only a property present in the JSON sets
      // it, which is how absent and present fields stay distinct after construction.
      Option<string?> documentKey = default;
      Option<DocumentKeyType?> documentKeyType = default;
      Option<AthEventType?> eventType = default;
      Option<ResultStatus?> resultStatus = default;
      Option<List<string>?> relatedUnits = default;
      Option<RaceInformation?> raceInformation = default;
      Option<ThrowLongInformation?> throwLongInformation = default;
      Option<HeightInformation?> heightInformation = default;
      Option<CombinedInformation?> combinedInformation = default;
      Option<List<RaceResult>?> raceResults = default;
      Option<List<ThrowLongResult>?> throwLongResults = default;
      Option<List<HeightResult>?> heightResults = default;
      Option<List<CombinedResult>?> combinedResults = default;

      while (utf8JsonReader.Read())
      {
        // Closing tokens of nested or unknown values come at deeper levels and do not end the
        // loop; only the one at the starting depth does.
        if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
          break;

        // The depth test skips property names inside unknown values. For
        // "extra":{"documentKey":"y"} read from depth 0, the inner name is at depth 2, so it
        // cannot overwrite the outer documentKey.
        if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
        {
          string? propertyName = utf8JsonReader.GetString();
          // Advances from the name to its value token, which each case below reads. For an
          // unmatched name, the default case does nothing, and the loop then walks the value's
          // tokens one by one.
          utf8JsonReader.Read();

          switch (propertyName)
          {
            case "documentKey":
              // A JSON null becomes a set Option holding null; documentKey is the one property
              // that may stay null without failing after the loop. GetString throws
              // InvalidOperationException if the token is neither a string nor null, and the !
              // only silences the compiler.
              documentKey = new Option<string?>(utf8JsonReader.GetString()!);
              break;
            case "documentKeyType":
              // A null value hits continue, which resumes the while loop rather than the switch,
              // so the property stays unset as if it were absent.
              string? documentKeyTypeRawValue = utf8JsonReader.GetString();
              if (documentKeyTypeRawValue == null)
                continue;
              
              // If FromStringOrDefault returns null, the Option is set while holding null, and the
              // check after the loop throws for it.
              documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
              break;
            case "eventType":
              string? eventTypeRawValue = utf8JsonReader.GetString();
              if (eventTypeRawValue == null)
                continue;
              
              eventType = new Option<AthEventType?>(AthEventTypeValueConverter.FromStringOrDefault(eventTypeRawValue));
              break;
            case "resultStatus":
              string? resultStatusRawValue = utf8JsonReader.GetString();
              if (resultStatusRawValue == null)
                continue;
              
              resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
              break;
            case "relatedUnits":
              // A JSON null leaves the property unset instead of set to null, so the null checks
              // after the loop do not fire for it.
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              // Deserialize consumes the whole array and leaves the reader on its EndArray, so the
              // next Read moves on to the following property and names inside the array never
              // reach this loop.
              relatedUnits = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "raceInformation":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              // Nested objects are read with the caller's options, so any converters registered
              // there apply to RaceInformation as well.
              raceInformation = new Option<RaceInformation?>(JsonSerializer.Deserialize<RaceInformation>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "throwLongInformation":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              throwLongInformation = new Option<ThrowLongInformation?>(JsonSerializer.Deserialize<ThrowLongInformation>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "heightInformation":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              heightInformation = new Option<HeightInformation?>(JsonSerializer.Deserialize<HeightInformation>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "combinedInformation":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              combinedInformation = new Option<CombinedInformation?>(JsonSerializer.Deserialize<CombinedInformation>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "raceResults":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              raceResults = new Option<List<RaceResult>?>(JsonSerializer.Deserialize<List<RaceResult>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "throwLongResults":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              throwLongResults = new Option<List<ThrowLongResult>?>(JsonSerializer.Deserialize<List<ThrowLongResult>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "heightResults":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              heightResults = new Option<List<HeightResult>?>(JsonSerializer.Deserialize<List<HeightResult>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            case "combinedResults":
              if (utf8JsonReader.TokenType == JsonTokenType.Null)
                continue;
              combinedResults = new Option<List<CombinedResult>?>(JsonSerializer.Deserialize<List<CombinedResult>>(ref utf8JsonReader, jsonSerializerOptions));
              break;
            // Property names that match no case are ignored without error.
            default:
              break;
          }
        }
      }

      // Only present properties are checked. Because null tokens were already skipped, a set enum
      // Option can hold null only when its converter returned null.
      if (documentKeyType.IsSet)
        if (documentKeyType.Value == null)
          throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class RaceResultRoot.");

      if (eventType.IsSet)
        if (eventType.Value == null)
          throw new ArgumentNullException(nameof(eventType), "Property is not nullable for class RaceResultRoot.");

      if (resultStatus.IsSet)
        if (resultStatus.Value == null)
          throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class RaceResultRoot.");

      // Reached only when Deserialize returned null for a non-null token, since a null token never
      // sets these Options.
      if (relatedUnits.IsSet && relatedUnits.Value == null)
        throw new ArgumentNullException(nameof(relatedUnits), "Property is not nullable for class RaceResultRoot.");

      if (raceInformation.IsSet && raceInformation.Value == null)
        throw new ArgumentNullException(nameof(raceInformation), "Property is not nullable for class RaceResultRoot.");

      if (throwLongInformation.IsSet && throwLongInformation.Value == null)
        throw new ArgumentNullException(nameof(throwLongInformation), "Property is not nullable for class RaceResultRoot.");

      if (heightInformation.IsSet && heightInformation.Value == null)
        throw new ArgumentNullException(nameof(heightInformation), "Property is not nullable for class RaceResultRoot.");

      if (combinedInformation.IsSet && combinedInformation.Value == null)
        throw new ArgumentNullException(nameof(combinedInformation), "Property is not nullable for class RaceResultRoot.");

      if (raceResults.IsSet && raceResults.Value == null)
        throw new ArgumentNullException(nameof(raceResults), "Property is not nullable for class RaceResultRoot.");

      if (throwLongResults.IsSet && throwLongResults.Value == null)
        throw new ArgumentNullException(nameof(throwLongResults), "Property is not nullable for class RaceResultRoot.");

      if (heightResults.IsSet && heightResults.Value == null)
        throw new ArgumentNullException(nameof(heightResults), "Property is not nullable for class RaceResultRoot.");

      if (combinedResults.IsSet && combinedResults.Value == null)
        throw new ArgumentNullException(nameof(combinedResults), "Property is not nullable for class RaceResultRoot.");

      // Passes every Option through, unset ones included, so the instance records exactly which
      // fields the JSON carried.
      return new RaceResultRoot(documentKey, documentKeyType, eventType, resultStatus, relatedUnits, raceInformation, throwLongInformation, heightInformation, combinedInformation, raceResults, throwLongResults, heightResults, combinedResults);
    }

    /// <summary>
    /// Serializes a <see cref="RaceResultRoot" />
    /// </summary>
    public override void Write(Utf8JsonWriter writer, RaceResultRoot raceResultRoot, JsonSerializerOptions jsonSerializerOptions)
    {
      writer.WriteStartObject();

      // WriteProperties writes names and values only, so it must run between the start and end of
      // an object.
      WriteProperties(writer, raceResultRoot, jsonSerializerOptions);
      writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes the properties of <see cref="RaceResultRoot" />
    /// </summary>
    public void WriteProperties(Utf8JsonWriter writer, RaceResultRoot raceResultRoot, JsonSerializerOptions jsonSerializerOptions)
    {
      // All null checks run before any property is written, so a set but null reference value
      // throws before this method adds any output. DocumentKey is not checked here and may be
      // written as null.
      if (raceResultRoot.RelatedUnitsOption.IsSet && raceResultRoot.RelatedUnits == null)
        throw new ArgumentNullException(nameof(raceResultRoot.RelatedUnits), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.RaceInformationOption.IsSet && raceResultRoot.RaceInformation == null)
        throw new ArgumentNullException(nameof(raceResultRoot.RaceInformation), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.ThrowLongInformationOption.IsSet && raceResultRoot.ThrowLongInformation == null)
        throw new ArgumentNullException(nameof(raceResultRoot.ThrowLongInformation), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.HeightInformationOption.IsSet && raceResultRoot.HeightInformation == null)
        throw new ArgumentNullException(nameof(raceResultRoot.HeightInformation), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.CombinedInformationOption.IsSet && raceResultRoot.CombinedInformation == null)
        throw new ArgumentNullException(nameof(raceResultRoot.CombinedInformation), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.RaceResultsOption.IsSet && raceResultRoot.RaceResults == null)
        throw new ArgumentNullException(nameof(raceResultRoot.RaceResults), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.ThrowLongResultsOption.IsSet && raceResultRoot.ThrowLongResults == null)
        throw new ArgumentNullException(nameof(raceResultRoot.ThrowLongResults), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.HeightResultsOption.IsSet && raceResultRoot.HeightResults == null)
        throw new ArgumentNullException(nameof(raceResultRoot.HeightResults), "Property is required for class RaceResultRoot.");

      if (raceResultRoot.CombinedResultsOption.IsSet && raceResultRoot.CombinedResults == null)
        throw new ArgumentNullException(nameof(raceResultRoot.CombinedResults), "Property is required for class RaceResultRoot.");

      // A set but null documentKey is written as a JSON null, which Read keeps as set; an unset
      // one is left out entirely.
      if (raceResultRoot.DocumentKeyOption.IsSet)
                if (raceResultRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", raceResultRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

      if (raceResultRoot.DocumentKeyTypeOption.IsSet)
      {
        // Requires a value whenever the Option is set. The ! only silences the compiler, and
        // .Value on an empty nullable throws InvalidOperationException.
        string? documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(raceResultRoot.DocumentKeyType!.Value);
        writer.WriteString("documentKeyType", documentKeyTypeRawValue);
      }

      if (raceResultRoot.EventTypeOption.IsSet)
      {
        string? eventTypeRawValue = AthEventTypeValueConverter.ToJsonValue(raceResultRoot.EventType!.Value);
        writer.WriteString("eventType", eventTypeRawValue);
      }

      if (raceResultRoot.ResultStatusOption.IsSet)
      {
        string? resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(raceResultRoot.ResultStatus!.Value);
        writer.WriteString("resultStatus", resultStatusRawValue);
      }

      // Output order is documentKey, the three enums, and then these nine properties in this
      // order. Unset ones are omitted entirely, so reading the output back gives the same pattern
      // of set and unset fields.
      if (raceResultRoot.RelatedUnitsOption.IsSet)
      {
        writer.WritePropertyName("relatedUnits");
        // Serialized with the caller's options, so naming and converter settings apply to nested
        // values too.
        JsonSerializer.Serialize(writer, raceResultRoot.RelatedUnits, jsonSerializerOptions);
      }
      if (raceResultRoot.RaceInformationOption.IsSet)
      {
        writer.WritePropertyName("raceInformation");
        JsonSerializer.Serialize(writer, raceResultRoot.RaceInformation, jsonSerializerOptions);
      }
      if (raceResultRoot.ThrowLongInformationOption.IsSet)
      {
        writer.WritePropertyName("throwLongInformation");
        JsonSerializer.Serialize(writer, raceResultRoot.ThrowLongInformation, jsonSerializerOptions);
      }
      if (raceResultRoot.HeightInformationOption.IsSet)
      {
        writer.WritePropertyName("heightInformation");
        JsonSerializer.Serialize(writer, raceResultRoot.HeightInformation, jsonSerializerOptions);
      }
      if (raceResultRoot.CombinedInformationOption.IsSet)
      {
        writer.WritePropertyName("combinedInformation");
        JsonSerializer.Serialize(writer, raceResultRoot.CombinedInformation, jsonSerializerOptions);
      }
      if (raceResultRoot.RaceResultsOption.IsSet)
      {
        writer.WritePropertyName("raceResults");
        JsonSerializer.Serialize(writer, raceResultRoot.RaceResults, jsonSerializerOptions);
      }
      if (raceResultRoot.ThrowLongResultsOption.IsSet)
      {
        writer.WritePropertyName("throwLongResults");
        JsonSerializer.Serialize(writer, raceResultRoot.ThrowLongResults, jsonSerializerOptions);
      }
      if (raceResultRoot.HeightResultsOption.IsSet)
      {
        writer.WritePropertyName("heightResults");
        JsonSerializer.Serialize(writer, raceResultRoot.HeightResults, jsonSerializerOptions);
      }
      if (raceResultRoot.CombinedResultsOption.IsSet)
      {
        // The serializer writes lists as JSON arrays. An empty list gives [] and counts as set,
        // unlike an unset list, which writes nothing.
        writer.WritePropertyName("combinedResults");
        JsonSerializer.Serialize(writer, raceResultRoot.CombinedResults, jsonSerializerOptions);
      }
    }
  }
}
