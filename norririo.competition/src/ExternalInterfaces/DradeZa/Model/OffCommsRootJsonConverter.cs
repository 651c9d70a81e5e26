/*
 * Converts OffCommsRoot to and from JSON while keeping a property that is absent separate from one
 * that is present. Read collects documentKey, documentKeyType and communications into local
 * Options as it meets them, rejects an enum or list that is set but null, and passes the Options
 * to the constructor. Write opens an object and hands off to WriteProperties, which emits only the
 * set Options, in a fixed order.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="OffCommsRoot" />
    /// </summary>
    public class OffCommsRootJsonConverter : JsonConverter<OffCommsRoot>
    {
        /// <summary>
        /// Deserializes json to <see cref="OffCommsRoot" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override OffCommsRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token: the loop ends at the closing token of this depth, and
            // only property names one level deeper are read.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> documentKey = default;
            Option<DocumentKeyType?> documentKeyType = default;
            Option<List<Communication>> communications = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                {
                    break;
                }

                // For a top-level object at depth 0, its own names sit at depth 1 and names inside
                // nested values sit deeper, so an unknown property falls to the default case and
                // this depth test passes over its contents.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves onto the value. A list case leaves the reader on the list's closing
                    // bracket, one level deeper than the start, so the end tests above do not fire
                    // on it.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentKey":
                            // GetString gives null for a JSON null, so "documentKey": null sets
                            // the Option with a null value, which Write sends back as an explicit
                            // null.
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKeyType":
                            string documentKeyTypeRawValue = utf8JsonReader.GetString();
                            // This continue restarts the while loop, so a JSON null leaves
                            // documentKeyType unset, as if it were absent.
                            if (documentKeyTypeRawValue == null)
                              continue;
                            // If the converter yields null for the text, the Option is set but
                            // empty, and the check after the loop throws.
                            documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                            break;
                        case "communications":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                              continue;
                            // Consumes the whole array with the caller's options, which are also
                            // used for each Communication element.
                            communications = new Option<List<Communication>>(JsonSerializer.Deserialize<List<Communication>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        default:
                            break;
                    }

                }
            }

            // These checks raise ArgumentNullException rather than JsonException, and only after
            // the whole object has been read.
            if (documentKeyType.IsSet && documentKeyType.Value == null)
                throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class OffCommsRoot.");

            if (communications.IsSet && communications.Value == null)
                throw new ArgumentNullException(nameof(communications), "Property is not nullable for class OffCommsRoot.");


            return new OffCommsRoot(documentKey, documentKeyType, communications);
        }

        /// <summary>
        /// Serializes a <see cref="OffCommsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="offCommsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, OffCommsRoot offCommsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, offCommsRoot, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="OffCommsRoot" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="offCommsRoot"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, OffCommsRoot offCommsRoot, JsonSerializerOptions jsonSerializerOptions)
        {
            // Runs before any property is written, though Write has already opened the object.
            if (offCommsRoot.CommunicationsOption.IsSet && offCommsRoot.Communications == null)
                throw new ArgumentNullException(nameof(offCommsRoot.Communications), "Property is required for class OffCommsRoot.");

            // An unset key is left out, while a key set to null is written as JSON null.
            if (offCommsRoot.DocumentKeyOption.IsSet)
                if (offCommsRoot.DocumentKeyOption.Value != null)
                    writer.WriteString("documentKey", offCommsRoot.DocumentKey);
                else
                    writer.WriteNull("documentKey");

            if (offCommsRoot.DocumentKeyTypeOption.IsSet)
            {
                // Nullable .Value throws InvalidOperationException if DocumentKeyType was assigned
                // null, so only a non-null set value can be written.
                string documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(offCommsRoot.DocumentKeyType.Value);
                writer.WriteString("documentKeyType", documentKeyTypeRawValue);
            }

            if (offCommsRoot.CommunicationsOption.IsSet)
            {
                writer.WritePropertyName("communications");
                JsonSerializer.Serialize(writer, offCommsRoot.Communications, jsonSerializerOptions);
            }
        }
    }
}
