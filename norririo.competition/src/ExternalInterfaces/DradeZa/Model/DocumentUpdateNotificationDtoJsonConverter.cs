/*
 * Reads and writes DocumentUpdateNotificationDto as a JSON object through System.Text.Json, in the
 * same way as the DocumentStatus converter but for the keys compId, documentType and documentKey.
 * Read gathers the top-level keys into local Option values, rejects a null for any of the three,
 * and passes them to the constructor. Write opens the object and calls WriteProperties, which
 * checks the two strings first and then writes each set option, converting the type through
 * DocumentTypeValueConverter.ToJsonValue.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="DocumentUpdateNotificationDto" />
    /// </summary>
    public class DocumentUpdateNotificationDtoJsonConverter : System.Text.Json.Serialization.JsonConverter<DocumentUpdateNotificationDto>
    {
        /// <summary>
        /// Returns a <see cref="DocumentUpdateNotificationDto" /> from the Json object
        /// </summary>
        public override DocumentUpdateNotificationDto Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Start depth, used both to stop at the matching closing token and to accept only keys
            // directly inside this object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array start is accepted; the reader must be positioned on it when
            // Read is called.
            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
                throw new System.Text.Json.JsonException();

            System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // An option left at its default means the key was absent, and Write later omits
            // exactly those keys.
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> compId = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<DocumentType?> documentType = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> documentKey = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // For an array, keys of objects inside it are two levels deeper, so the result has
                // every option at its default.
                if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Keys of nested objects fail this depth test, so a "compId" nested under some
                // other key is not taken.
                if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Steps onto the value token; GetString below returns null for a JSON null and
                    // throws for numbers, booleans, objects or arrays.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "compId":
                            compId = new(utf8JsonReader.GetString());
                            break;
                        case "documentType":
                            string? documentTypeRawValue = utf8JsonReader.GetString();

                            // A JSON null leaves documentType unset, so it passes the null check
                            // after the loop.
                            if (documentTypeRawValue == null)
                                break;

                            // An unknown name wraps a null and is rejected after the loop:
                            // "documentType":"Unknown" throws ArgumentNullException while a
                            // missing key does not.
                            documentType = new(DocumentTypeValueConverter.FromStringOrDefault(documentTypeRawValue));
                            break;
                        case "documentKey":
                            documentKey = new(utf8JsonReader.GetString());
                            break;
                        // Unknown keys are ignored, and their values are stepped over by the loop.
                        default:
                            break;
                    }
                }
            }

            // Every property here is non-nullable, unlike path, audience and checksum in
            // DocumentStatus: {"compId":null} throws, while {} gives an instance with nothing set.
            if (compId.IsSet && compId.Value == null)
                throw new System.ArgumentNullException(nameof(compId), "Property is not nullable for class DocumentUpdateNotificationDto.");

            if (documentType.IsSet && documentType.Value == null)
                throw new System.ArgumentNullException(nameof(documentType), "Property is not nullable for class DocumentUpdateNotificationDto.");

            if (documentKey.IsSet && documentKey.Value == null)
                throw new System.ArgumentNullException(nameof(documentKey), "Property is not nullable for class DocumentUpdateNotificationDto.");

            return new DocumentUpdateNotificationDto(compId, documentType, documentKey);
        }

        /// <summary>
        /// Serializes a <see cref="DocumentUpdateNotificationDto" />
        /// </summary>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, DocumentUpdateNotificationDto documentUpdateNotificationDto, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            // WriteProperties is public so a caller can write these keys into an object it has
            // already opened.
            WriteProperties(writer, documentUpdateNotificationDto, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="DocumentUpdateNotificationDto" />
        /// </summary>
        public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, DocumentUpdateNotificationDto documentUpdateNotificationDto, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Both string checks run before anything is written, so a null compId or documentKey
            // stops the write before any key appears.
            if (documentUpdateNotificationDto.CompIdOption.IsSet && documentUpdateNotificationDto.CompId == null)
                throw new System.ArgumentNullException(nameof(documentUpdateNotificationDto.CompId), "Property is required for class DocumentUpdateNotificationDto.");

            if (documentUpdateNotificationDto.DocumentKeyOption.IsSet && documentUpdateNotificationDto.DocumentKey == null)
                throw new System.ArgumentNullException(nameof(documentUpdateNotificationDto.DocumentKey), "Property is required for class DocumentUpdateNotificationDto.");

            if (documentUpdateNotificationDto.CompIdOption.IsSet)
                writer.WriteString("compId", documentUpdateNotificationDto.CompId);

            // The stored type goes out as its name from ToJsonValue, which throws
            // NotImplementedException for a value outside its fifteen names.
            if (documentUpdateNotificationDto.DocumentTypeOption.IsSet)
            {
                string documentTypeRawValue = DocumentTypeValueConverter.ToJsonValue(documentUpdateNotificationDto.DocumentType!.Value);
                writer.WriteString("documentType", documentTypeRawValue);
            }

            if (documentUpdateNotificationDto.DocumentKeyOption.IsSet)
                writer.WriteString("documentKey", documentUpdateNotificationDto.DocumentKey);
        }
    }
}
