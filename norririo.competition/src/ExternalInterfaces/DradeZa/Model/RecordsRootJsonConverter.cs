/*
 * Converts RecordsRoot to and from JSON with System.Text.Json and records, for each property,
 * whether it appeared as well as its value. Read walks the tokens of one object and collects each
 * known property into a local Option. It then rejects Options that arrived set but null where null
 * is not allowed, and passes all five to the RecordsRoot constructor. Write opens an object and
 * hands off to WriteProperties. That method checks the list properties first, then emits only the
 * Options that report IsSet, passing lists back to JsonSerializer with the same options so the
 * element converters apply.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// A Json converter for type <see cref="RecordsRoot" />
    /// </summary>
    public class RecordsRootJsonConverter : JsonConverter<RecordsRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="RecordsRoot" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override RecordsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth anchors the loop. For a root object at depth 0, its property
            // names are at depth 1 and its closing brace is back at depth 0.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader may start on the opening brace or on a property name. When it starts on a
            // property name at depth d, the object value that follows opens at depth d, its own
            // properties sit at d+1, and its closing brace at d ends the loop.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.PropertyName)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local keeps its default until its property is found. The constructor receives
            // that default for any property missing from the JSON, which is how absent and present
            // fields stay distinct.
            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<System.Collections.Generic.List<AthleteParticipant>> historicalAthletes = default;
            Option<System.Collections.Generic.List<TeamParticipant>> historicalTeams = default;
            Option<System.Collections.Generic.List<Record>> records = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.PropertyName && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only property names one level below the start are handled. Names inside nested
                // objects under an unknown property are deeper, so the loop reads past them token
                // by token.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();
                    // Moves from the property name to its value, so each case below reads the
                    // value token.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString returns null for a JSON null, so a null documentKey is
                            // kept as a set Option holding null. A non-string token makes the
                            // reader throw InvalidOperationException.
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // A JSON null leaves documentKeyType unset. Any other string goes
                            // through DocumentKeyTypeValueConverter.FromStringOrDefault, and if
                            // that yields null, the check after the loop throws.
                            var documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "historicalAthletes":
                            // A JSON null leaves the list unset rather than set to null. Otherwise
                            // JsonSerializer.Deserialize reads the whole array and stops on its
                            // closing bracket, so the outer loop never sees the elements' property
                            // names.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                historicalAthletes = new Option<System.Collections.Generic.List<AthleteParticipant>>(JsonSerializer.Deserialize<System.Collections.Generic.List<AthleteParticipant>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "historicalTeams":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                historicalTeams = new Option<System.Collections.Generic.List<TeamParticipant>>(JsonSerializer.Deserialize<System.Collections.Generic.List<TeamParticipant>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "records":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                records = new Option<System.Collections.Generic.List<Record>>(JsonSerializer.Deserialize<System.Collections.Generic.List<Record>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown properties are ignored, and the depth check lets the loop pass
                        // over their values.
                        default:
                            break;
                    }
                }
            }

            // These checks run only after the whole object has been read, and they fail with
            // ArgumentNullException rather than JsonException. documentKey is not checked and may
            // stay null.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class RecordsRoot.");

            if (historicalAthletes.IsSet && historicalAthletes.Value == null)
                throw new ArgumentNullException(nameof(historicalAthletes), "Property is not nullable for class RecordsRoot.");

            if (historicalTeams.IsSet && historicalTeams.Value == null)
                throw new ArgumentNullException(nameof(historicalTeams), "Property is not nullable for class RecordsRoot.");

            if (records.IsSet && records.Value == null)
                throw new ArgumentNullException(nameof(records), "Property is not nullable for class RecordsRoot.");

            return new RecordsRoot(documentKey, documentKeyType, historicalAthletes, historicalTeams, records);
        }

        /// <summary>
        /// Serializes a <see cref="RecordsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, RecordsRoot recordsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write adds the braces around the properties. WriteProperties is public so a caller
            // that has already opened an object can add these properties to it.
            writer.WriteStartObject();

            WriteProperties(writer, recordsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes properties of <see cref="RecordsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, RecordsRoot recordsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // The list checks run before any property is written, so a set-but-null list stops
            // serialization before this method writes anything.
            if (recordsRoot.HistoricalAthletesOption.IsSet && recordsRoot.HistoricalAthletes == null)
                throw new ArgumentNullException(nameof(recordsRoot.HistoricalAthletes), "Property is required for class RecordsRoot.");

            if (recordsRoot.HistoricalTeamsOption.IsSet && recordsRoot.HistoricalTeams == null)
                throw new ArgumentNullException(nameof(recordsRoot.HistoricalTeams), "Property is required for class RecordsRoot.");

            if (recordsRoot.RecordsOption.IsSet && recordsRoot.Records == null)
                throw new ArgumentNullException(nameof(recordsRoot.Records), "Property is required for class RecordsRoot.");

            // A set Option holding null writes JSON null, so an explicit null documentKey survives
            // a round trip, while an unset Option leaves the key out.
            if (recordsRoot.DocumentKeyOption.IsSet)
                if (recordsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", recordsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (recordsRoot.DocumentKeyTypeOption.IsSet)
            {
                // DocumentKeyTypeValueConverter.ToJsonValue turns the enum into its JSON string.
                // This reads .Value of the nullable, so it needs the set Option to hold a value.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(recordsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (recordsRoot.HistoricalAthletesOption.IsSet)
            {
                // The name is written first, then the list is serialized as its value using the
                // caller's options.
                writer.WritePropertyName("historicalAthletes");
                JsonSerializer.Serialize(writer, recordsRoot.HistoricalAthletes, jsonSerializerOptions);
            }
            if (recordsRoot.HistoricalTeamsOption.IsSet)
            {
                writer.WritePropertyName("historicalTeams");
                JsonSerializer.Serialize(writer, recordsRoot.HistoricalTeams, jsonSerializerOptions);
            }
            if (recordsRoot.RecordsOption.IsSet)
            {
                writer.WritePropertyName("records");
                JsonSerializer.Serialize(writer, recordsRoot.Records, jsonSerializerOptions);
            }
        }
    }
}
