/*
 * Reads and writes a CommunicationsRoot, whose three properties, documentKey, documentKeyType and
 * communications, are all optional. Read uses the same depth-bounded token loop as the
 * Communication converter. It maps the key type through DocumentKeyTypeValueConverter and hands
 * the communications array to JsonSerializer with the caller's options. Write mirrors this: key
 * type text comes from the same value converter, and the list goes back through JsonSerializer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model 
{
    /// <summary>
    /// A CommunicationsRootJsonConverter
    /// </summary>
    public class CommunicationsRootJsonConverter : JsonConverter<CommunicationsRoot>
    {
        /// <summary>
        /// Returns a CommunicationsRoot from the Json object
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override CommunicationsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The loop ends at the close token at this depth, and only names one level deeper are
            // taken as this object's properties.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartArray && utf8JsonReader.TokenType != JsonTokenType.StartObject)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<List<Communication>> communications = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();

                    // Moves from the property name to its value token before the switch reads it.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            // A JSON null leaves the key type unset, and a non-string token makes
                            // GetString throw InvalidOperationException. If FromStringOrDefault
                            // yields null for the text, the holder is set to null and the check
                            // after the loop rejects it.
                            var documentKeyTypeRawValue = utf8JsonReader.GetString();
                            if (documentKeyTypeRawValue != null)
                                documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "communications":
                            // Deserialize consumes the whole array and leaves the reader on its
                            // closing token. That token is one level deeper than currentDepth, so
                            // the loop continues instead of ending. A JSON null leaves the list
                            // unset.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                communications = new Option<List<Communication>>(JsonSerializer.Deserialize<List<Communication>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        default:
                            break;
                    }
                }
            }

            // There is no presence requirement here; only a property that was set but ended up
            // null is rejected.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class CommunicationsRoot.");

            if (communications.IsSet && communications.Value == null)
                throw new ArgumentNullException(nameof(communications), "Property is not nullable for class CommunicationsRoot.");

            // The holders are passed through unchanged, so absent properties stay unset on the new
            // object.
            return new CommunicationsRoot(documentKey, documentKeyType, communications);
        }

        /// <summary>
        /// Serializes a CommunicationsRoot
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="communicationsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, CommunicationsRoot communicationsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, communicationsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of CommunicationsRoot
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="communicationsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, CommunicationsRoot communicationsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // This runs before anything is written, so a list set to null through the
            // Communications setter fails before any property is emitted.
            if (communicationsRoot.CommunicationsOption.IsSet && communicationsRoot.Communications == null)
                throw new ArgumentNullException(nameof(communicationsRoot.Communications), "Property is required for class CommunicationsRoot.");

            // A documentKey set to null is written as an explicit JSON null rather than omitted.
            if (communicationsRoot.DocumentKeyOption.IsSet)
                if (communicationsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", communicationsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (communicationsRoot.DocumentKeyTypeOption.IsSet)
            {
                // There is no null branch here: a key type that is set but null makes .Value throw
                // InvalidOperationException.
                var documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(communicationsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }                    

            if (communicationsRoot.CommunicationsOption.IsSet)
            {
                writer.WritePropertyName("communications");
                // Each Communication is written with the caller's options, so any converter they
                // register for Communication applies.
                JsonSerializer.Serialize(writer, communicationsRoot.Communications, jsonSerializerOptions);
            }
        }
    }
}
