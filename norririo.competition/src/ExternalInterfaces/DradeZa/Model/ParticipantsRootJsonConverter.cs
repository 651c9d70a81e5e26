/*
 * Converts ParticipantsRoot to and from JSON. Read gathers documentKey, documentKeyType and the
 * athletes, teams and guides lists into local Options, and Write, through WriteProperties, emits
 * only the Options that are set. A property missing from the JSON stays unset and is omitted on
 * the way back, while a documentKey given as null is kept and rewritten as null. For example,
 * {"documentKey":null,"teams":[]} reads into an instance with documentKey and teams set and
 * athletes, guides and documentKeyType unset, and it writes back as those same two properties.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="ParticipantsRoot" />
    /// </summary>
    public class ParticipantsRootJsonConverter : JsonConverter<ParticipantsRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="ParticipantsRoot" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override ParticipantsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The loop stops at the end token of this depth, and only property names exactly one
            // level deeper are matched.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // A scalar or null token here fails at once with JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<List<AthleteParticipant>> athletes = default;
            Option<List<TeamParticipant>> teams = default;
            Option<List<GuideParticipant>> guides = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // When the start is an array, no property name can sit one level deeper. The loop
                // then only reads up to the matching end bracket, and every Option stays unset.
                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // Names inside nested or unknown values are more than one level deeper and are
                // passed over, which is how unknown properties get skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Steps onto the value. After a list is deserialized, the reader rests on its
                    // closing bracket at depth plus one, which the end tests above ignore.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // A JSON null makes GetString return null, giving a set Option that
                            // holds null. A number or other non-string token makes GetString throw
                            // InvalidOperationException.
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            // The continue restarts the while loop, so a null documentKeyType is
                            // treated as absent rather than stored.
                            if (documentKeyTypeRawValue == null)
                              continue;
                            // Unrecognised text that the converter maps to null is stored as a set
                            // Option with no value and rejected after the loop.
                            documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "athletes":
                            // The three list cases share one pattern: a JSON null leaves the list
                            // unset, and otherwise Deserialize consumes the whole array with the
                            // caller's options.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                              continue;
                            athletes = new Option<List<AthleteParticipant>>(JsonSerializer.Deserialize<List<AthleteParticipant>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "teams":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                              continue;
                            teams = new Option<List<TeamParticipant>>(JsonSerializer.Deserialize<List<TeamParticipant>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "guides":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                              continue;
                            guides = new Option<List<GuideParticipant>>(JsonSerializer.Deserialize<List<GuideParticipant>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        default:
                            break;
                    }

                }
            }

            // These checks run once the object is fully read, and they throw
            // ArgumentNullException, not JsonException, for a set value that ended up null.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class ParticipantsRoot.");

            if (athletes.IsSet && athletes.Value == null)
                throw new ArgumentNullException(nameof(athletes), "Property is not nullable for class ParticipantsRoot.");

            if (teams.IsSet && teams.Value == null)
                throw new ArgumentNullException(nameof(teams), "Property is not nullable for class ParticipantsRoot.");

            if (guides.IsSet && guides.Value == null)
                throw new ArgumentNullException(nameof(guides), "Property is not nullable for class ParticipantsRoot.");


            return new ParticipantsRoot(documentKey, documentKeyType, athletes, teams, guides);
        }

        /// <summary>
        /// Serializes a <see cref="ParticipantsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="participantsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, ParticipantsRoot participantsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, participantsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="ParticipantsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="participantsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, ParticipantsRoot participantsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // All three list checks run before any property is written, so a failing list leaves
            // only the start object that Write has already written.
            if (participantsRoot.AthletesOption.IsSet && participantsRoot.Athletes == null)
                throw new ArgumentNullException(nameof(participantsRoot.Athletes), "Property is required for class ParticipantsRoot.");

            if (participantsRoot.TeamsOption.IsSet && participantsRoot.Teams == null)
                throw new ArgumentNullException(nameof(participantsRoot.Teams), "Property is required for class ParticipantsRoot.");

            if (participantsRoot.GuidesOption.IsSet && participantsRoot.Guides == null)
                throw new ArgumentNullException(nameof(participantsRoot.Guides), "Property is required for class ParticipantsRoot.");

            // documentKey is the only property that may be written as JSON null, and an unset one
            // is left out.
            if (participantsRoot.DocumentKeyOption.IsSet)
                if (participantsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", participantsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (participantsRoot.DocumentKeyTypeOption.IsSet)
            {
                // Nullable .Value throws InvalidOperationException when DocumentKeyType was
                // assigned null.
                string documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(participantsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            // Lists are written in the fixed order athletes, teams, guides, each through the
            // serializer with the same options, whatever order they were read in.
            if (participantsRoot.AthletesOption.IsSet)
            {
                writer.WritePropertyName("athletes");
                JsonSerializer.Serialize(writer, participantsRoot.Athletes, jsonSerializerOptions);
            }
            if (participantsRoot.TeamsOption.IsSet)
            {
                writer.WritePropertyName("teams");
                JsonSerializer.Serialize(writer, participantsRoot.Teams, jsonSerializerOptions);
            }
            if (participantsRoot.GuidesOption.IsSet)
            {
                writer.WritePropertyName("guides");
                JsonSerializer.Serialize(writer, participantsRoot.Guides, jsonSerializerOptions);
            }
        }
    }
}
