/*
 * Deserializes and serializes a ResultRoot by hand with System.Text.Json, keeping each member in
 * an Option so a property absent from the JSON stays unset while one that is present is marked
 * set. Read walks the tokens of one object and matches top-level property names. It converts the
 * three enum strings through their value converters and hands nested objects and lists to
 * JsonSerializer with the same options. It then rejects any member that was present but came out
 * null. Write opens an object and calls WriteProperties, which checks the same rule on the model
 * first and then emits only the set members.
 */
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
	/// <summary>
	/// Both directions use IsSet to tell an absent member from a present one, and both reject a set
	/// member whose value is null, with documentKey as the one exception.
	/// </summary>
	public class ResultRootJsonConverter : JsonConverter<ResultRoot>
	{
		public override ResultRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
		{
			// Property names of this object sit one level below this depth, and its matching end
			// token comes back to it. For a root at depth 0, its own names are at depth 1 and
			// anything nested is at 2 or more.
			int currentDepth = utf8JsonReader.CurrentDepth;

			// The reader must be on the value's first token; a bare string, number or null token
			// fails here with JsonException.
			if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
				throw new JsonException();

			// Remembered so the loop stops only on an end token of the same kind at the starting
			// depth, never on the end of a nested value.
			JsonTokenType startingTokenType = utf8JsonReader.TokenType;

			// Every Option starts unset (default), and ResultRoot receives it that way when the
			// JSON lacks the property.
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

			while (utf8JsonReader.Read())
			{
				if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
					break;

				if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
					break;

				// Only names one level below the start count. Names inside nested objects,
				// including those inside the values of unknown properties, are passed over token
				// by token because they sit deeper.
				if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
				{
					string? propertyName = utf8JsonReader.GetString();
					// Moves onto the value token, which the cases below read.
					utf8JsonReader.Read();

					switch (propertyName)
					{
						case "documentKey":
							// Taken as-is: a JSON null here gives a set Option holding null, which
							// no later check rejects and WriteProperties re-emits as an explicit
							// null.
							documentKey = new Option<string?>(utf8JsonReader.GetString()!);
							break;
						case "documentKeyType":
							// A JSON null skips the property with continue, which jumps to the
							// next loop iteration and leaves the Option unset. An unrecognised
							// string instead sets the Option to null, which the checks after the
							// loop reject. So "documentKeyType": null is dropped, while unknown
							// text ends in ArgumentNullException.
							string? documentKeyTypeRawValue = utf8JsonReader.GetString();
							if (documentKeyTypeRawValue == null)
								continue;
							documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
							break;
						case "eventType":
							string? eventTypeRawValue = utf8JsonReader.GetString();
							if (eventTypeRawValue == null)
								continue;
							eventType = new Option<AthEventType?>(AthEventTypeValueConverter.FromStringOrDefault(eventTypeRawValue));
							break;
						case "resultStatus":
							// Same handling as documentKeyType: null is skipped, and text outside
							// the ten names ResultStatusValueConverter knows yields a set Option
							// holding null.
							string? resultStatusRawValue = utf8JsonReader.GetString();
							if (resultStatusRawValue == null)
								continue;
							resultStatus = new Option<ResultStatus?>(ResultStatusValueConverter.FromStringOrDefault(resultStatusRawValue));
							break;
						case "relatedUnits":
							// A null token leaves the member unset. Otherwise JsonSerializer reads
							// the whole nested value with the caller's options and leaves the
							// reader on its last token, so the loop's next Read moves past it.
							if (utf8JsonReader.TokenType == JsonTokenType.Null)
								continue;
							relatedUnits = new Option<List<string>?>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
							break;
						case "raceInformation":
							if (utf8JsonReader.TokenType == JsonTokenType.Null)
								continue;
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
						// Unknown properties are ignored. Only the name has been consumed here,
						// and any object or array value is then walked by the outer loop without
						// matching, because of the depth test.
						default:
							continue;
					}
				}
			}

			// These checks run only after the whole object has been read, and each fires only for
			// a property that was present but produced null, such as "resultStatus": "Finished",
			// which FromStringOrDefault turns into null.
			if (documentKeyType.IsSet && documentKeyType.Value == null)
				throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class ResultRoot.");

			if (eventType.IsSet && eventType.Value == null)
				throw new ArgumentNullException(nameof(eventType), "Property is not nullable for class ResultRoot.");

			if (resultStatus.IsSet && resultStatus.Value == null)
				throw new ArgumentNullException(nameof(resultStatus), "Property is not nullable for class ResultRoot.");

			if (relatedUnits.IsSet && relatedUnits.Value == null)
				throw new ArgumentNullException(nameof(relatedUnits), "Property is not nullable for class ResultRoot.");

			if (raceInformation.IsSet && raceInformation.Value == null)
				throw new ArgumentNullException(nameof(raceInformation), "Property is not nullable for class ResultRoot.");

			if (throwLongInformation.IsSet && throwLongInformation.Value == null)
				throw new ArgumentNullException(nameof(throwLongInformation), "Property is not nullable for class ResultRoot.");

			if (heightInformation.IsSet && heightInformation.Value == null)
				throw new ArgumentNullException(nameof(heightInformation), "Property is not nullable for class ResultRoot.");

			if (combinedInformation.IsSet && combinedInformation.Value == null)
				throw new ArgumentNullException(nameof(combinedInformation), "Property is not nullable for class ResultRoot.");

			if (raceResults.IsSet && raceResults.Value == null)
				throw new ArgumentNullException(nameof(raceResults), "Property is not nullable for class ResultRoot.");

			if (throwLongResults.IsSet && throwLongResults.Value == null)
				throw new ArgumentNullException(nameof(throwLongResults), "Property is not nullable for class ResultRoot.");

			if (heightResults.IsSet && heightResults.Value == null)
				throw new ArgumentNullException(nameof(heightResults), "Property is not nullable for class ResultRoot.");

			if (combinedResults.IsSet && combinedResults.Value == null)
				throw new ArgumentNullException(nameof(combinedResults), "Property is not nullable for class ResultRoot.");

			// The Options are passed through unchanged, so ResultRoot can tell which members the
			// JSON carried.
			return new ResultRoot(documentKey, documentKeyType, eventType, resultStatus, relatedUnits, raceInformation, throwLongInformation, heightInformation, combinedInformation, raceResults, throwLongResults, heightResults, combinedResults);
		}

		public override void Write(Utf8JsonWriter writer, ResultRoot resultRoot, JsonSerializerOptions jsonSerializerOptions)
		{
			// The braces are written here and not in WriteProperties, so WriteProperties emits
			// only name/value pairs into an object that is already open.
			writer.WriteStartObject();

			WriteProperties(writer, resultRoot, jsonSerializerOptions);
			writer.WriteEndObject();
		}

		public void WriteProperties(Utf8JsonWriter writer, ResultRoot resultRoot, JsonSerializerOptions jsonSerializerOptions)
		{
			// All null checks run before any property is written, so an invalid model throws
			// before the member list starts. documentKey is not checked and may go out as null.
			if (resultRoot.RelatedUnitsOption.IsSet && resultRoot.RelatedUnits == null)
				throw new ArgumentNullException(nameof(resultRoot.RelatedUnits), "Property is required for class ResultRoot.");

			if (resultRoot.RaceInformationOption.IsSet && resultRoot.RaceInformation == null)
				throw new ArgumentNullException(nameof(resultRoot.RaceInformation), "Property is required for class ResultRoot.");

			if (resultRoot.ThrowLongInformationOption.IsSet && resultRoot.ThrowLongInformation == null)
				throw new ArgumentNullException(nameof(resultRoot.ThrowLongInformation), "Property is required for class ResultRoot.");

			if (resultRoot.HeightInformationOption.IsSet && resultRoot.HeightInformation == null)
				throw new ArgumentNullException(nameof(resultRoot.HeightInformation), "Property is required for class ResultRoot.");

			if (resultRoot.CombinedInformationOption.IsSet && resultRoot.CombinedInformation == null)
				throw new ArgumentNullException(nameof(resultRoot.CombinedInformation), "Property is required for class ResultRoot.");

			if (resultRoot.RaceResultsOption.IsSet && resultRoot.RaceResults == null)
				throw new ArgumentNullException(nameof(resultRoot.RaceResults), "Property is required for class ResultRoot.");

			if (resultRoot.ThrowLongResultsOption.IsSet && resultRoot.ThrowLongResults == null)
				throw new ArgumentNullException(nameof(resultRoot.ThrowLongResults), "Property is required for class ResultRoot.");

			if (resultRoot.HeightResultsOption.IsSet && resultRoot.HeightResults == null)
				throw new ArgumentNullException(nameof(resultRoot.HeightResults), "Property is required for class ResultRoot.");

			if (resultRoot.CombinedResultsOption.IsSet && resultRoot.CombinedResults == null)
				throw new ArgumentNullException(nameof(resultRoot.CombinedResults), "Property is required for class ResultRoot.");

			// An unset Option omits the key altogether, while a set one holding null writes an
			// explicit JSON null.
			if (resultRoot.DocumentKeyOption.IsSet)
			{
				if(resultRoot.DocumentKeyOption.Value != null)
					writer.WriteString("documentKey", resultRoot.DocumentKey);
				else
					writer.WriteNull("documentKey");
			}

			if (resultRoot.DocumentKeyTypeOption.IsSet)
			{
				// Enum members are written as the string their value converter maps them to.
				string? documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(resultRoot.DocumentKeyType!.Value);
				writer.WriteString("documentKeyType", documentKeyTypeRawValue);
			}

			if (resultRoot.EventTypeOption.IsSet)
			{
				string? eventTypeRawValue = AthEventTypeValueConverter.ToJsonValue(resultRoot.EventType!.Value);
				writer.WriteString("eventType", eventTypeRawValue);
			}

			if (resultRoot.ResultStatusOption.IsSet)
			{
				// ToJsonValue is the inverse of the FromStringOrDefault mapping used in Read, so
				// ResultStatus.Official is written as "Official" and reads back as the same
				// member.
				string? resultStatusRawValue = ResultStatusValueConverter.ToJsonValue(resultRoot.ResultStatus!.Value);
				writer.WriteString("resultStatus", resultStatusRawValue);
			}

			if (resultRoot.RelatedUnitsOption.IsSet)
			{
				writer.WritePropertyName("relatedUnits");
				// Lists and nested objects are serialized with the caller's options, so any
				// converters registered there apply to their contents too.
				JsonSerializer.Serialize(writer, resultRoot.RelatedUnits, jsonSerializerOptions);
			}

			if (resultRoot.RaceInformationOption.IsSet)
			{
				writer.WritePropertyName("raceInformation");
				JsonSerializer.Serialize(writer, resultRoot.RaceInformation, jsonSerializerOptions);
			}

			if (resultRoot.ThrowLongInformationOption.IsSet)
			{
				writer.WritePropertyName("throwLongInformation");
				JsonSerializer.Serialize(writer, resultRoot.ThrowLongInformation, jsonSerializerOptions);
			}

			if (resultRoot.HeightInformationOption.IsSet)
			{
				writer.WritePropertyName("heightInformation");
				JsonSerializer.Serialize(writer, resultRoot.HeightInformation, jsonSerializerOptions);
			}

			if (resultRoot.CombinedInformationOption.IsSet)
			{
				writer.WritePropertyName("combinedInformation");
				JsonSerializer.Serialize(writer, resultRoot.CombinedInformation, jsonSerializerOptions);
			}

			if (resultRoot.RaceResultsOption.IsSet)
			{
				writer.WritePropertyName("raceResults");
				JsonSerializer.Serialize(writer, resultRoot.RaceResults, jsonSerializerOptions);
			}

			if (resultRoot.ThrowLongResultsOption.IsSet)
			{
				writer.WritePropertyName("throwLongResults");
				JsonSerializer.Serialize(writer, resultRoot.ThrowLongResults, jsonSerializerOptions);
			}

			if (resultRoot.HeightResultsOption.IsSet)
			{
				writer.WritePropertyName("heightResults");
				JsonSerializer.Serialize(writer, resultRoot.HeightResults, jsonSerializerOptions);
			}

			if (resultRoot.CombinedResultsOption.IsSet)
			{
				writer.WritePropertyName("combinedResults");
				JsonSerializer.Serialize(writer, resultRoot.CombinedResults, jsonSerializerOptions);
			}
		}
	}
}
