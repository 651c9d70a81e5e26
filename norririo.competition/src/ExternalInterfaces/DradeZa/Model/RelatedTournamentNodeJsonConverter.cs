/*
 * Converts RelatedTournamentNode to and from JSON by hand with System.Text.Json. Read walks the
 * tokens of the opening container, keeps only its direct "id", "type" and "index" properties, and
 * holds each one in an Option so that an absent property can be told apart from one that is
 * present. It then applies the required and non-null checks before constructing the node. Write
 * opens an object and passes the work to WriteProperties, which always writes id and writes type
 * and index only when their Options are set.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type RelatedTournamentNode
    /// </summary>
    public class RelatedTournamentNodeJsonConverter : JsonConverter<RelatedTournamentNode>
    {
        /// <summary>
        /// Deserializes json to <see cref="RelatedTournamentNode"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        /// <exception cref="JsonException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public override RelatedTournamentNode Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The loop compares against this depth to find the matching end token and to take only
            // properties exactly one level deeper; for example, an object starting at depth 0 has
            // its own property names at depth 1.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // A default Option counts as not set, which is different from an Option that is set to
            // null.
            Option<string> id = default;
            Option<TournamentNodeType?> type = default;
            Option<int?> index = default;

            while (utf8JsonReader.Read())
            {
                // Closing tokens of nested containers sit deeper, so only the end token at the
                // starting depth stops the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string jsonPropertyName = utf8JsonReader.GetString();
                    // This moves the reader onto the value token. Values under unknown names fall
                    // to the default case and are then stepped through by the loop, whose depth
                    // check ignores their inner property names.
                    utf8JsonReader.Read();

                    switch (jsonPropertyName)
                    {
                        case "id":
                            id = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "type":
                            string typeRawValue = utf8JsonReader.GetString();
                            // Inside the while loop, continue moves on to the next token, so a
                            // JSON null type leaves the Option unset.
                            if (typeRawValue == null)
                                continue;

                            // If the converter returns null here, the Option is set to null and
                            // the check below throws.
                            type = new Option<TournamentNodeType?>(TournamentNodeTypeValueConverter.FromStringOrDefault(typeRawValue));
                            break;
                        case "index":
                            // A null index is left unset. GetInt32 throws if the token is not a
                            // number that fits in an int.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                index = new Option<int?>(utf8JsonReader.GetInt32());

                            break;
                        default:
                            break;
                    }
                }
            }

            // A missing id throws ArgumentException, while "id": null throws ArgumentNullException
            // just below.
            if (!id.IsSet)
                throw new ArgumentException("Property is required for class RelatedTournamentNode.", nameof(id));

            if (id.IsSet && id.Value == null)
                throw new ArgumentNullException(nameof(id), "Property is not nullable for class RelatedTournamentNode.");

            if (type.IsSet && type.Value == null)
                throw new ArgumentNullException(nameof(type), "Property is not nullable for class RelatedTournamentNode.");

            if (index.IsSet && index.Value == null)
                throw new ArgumentNullException(nameof(index), "Property is not nullable for class RelatedTournamentNode.");

            // id is passed unwrapped, while type and index stay as Options so an unset value is
            // still omitted on write.
            return new RelatedTournamentNode(id.Value, type, index);
        }

        /// <summary>
        /// Serializes a <see cref="RelatedTournamentNode"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="relatedTournamentNode"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, RelatedTournamentNode relatedTournamentNode, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, relatedTournamentNode, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of type <see cref="RelatedTournamentNode"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="relatedTournamentNode"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public void WriteProperties(Utf8JsonWriter writer, RelatedTournamentNode relatedTournamentNode, JsonSerializerOptions jsonSerializerOptions)
        {
            // This throws after Write has already opened the object, leaving the writer with an
            // unclosed object.
            if (relatedTournamentNode.Id == null)
                throw new ArgumentNullException(nameof(relatedTournamentNode.Id), "Property is required for class RelatedTournamentNode.");

            writer.WriteString("id", relatedTournamentNode.Id);

            if (relatedTournamentNode.TypeOption.IsSet)
            {
                var typeRawValue = TournamentNodeTypeValueConverter.ToJsonValue(relatedTournamentNode.Type.Value);
                writer.WriteString("type", typeRawValue);
            }

            // The first Value unwraps the Option and the second unwraps the nullable int.
            if (relatedTournamentNode.IndexOption.IsSet)
                writer.WriteNumber("index", relatedTournamentNode.IndexOption.Value.Value);
        }
    }
}
