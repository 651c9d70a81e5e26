/*
 * Reads and writes DocumentStatus as a JSON object through System.Text.Json. Read walks the reader
 * token by token and keeps only the five top-level keys it knows, each in a local Option value. It
 * rejects null for documentType and documentKey, then hands all five options to the DocumentStatus
 * constructor. Write wraps WriteProperties in an object's start and end tokens, and
 * WriteProperties emits only the options whose IsSet is true, so a key missing on read is missing
 * again on write. The document type crosses both ways by name through DocumentTypeValueConverter.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json converter for type <see cref="DocumentStatus" />
    /// </summary>
    public class DocumentStatusJsonConverter : System.Text.Json.Serialization.JsonConverter<DocumentStatus>
    {
        /// <summary>
        /// Returns a <see cref="DocumentStatus" /> from the Json object
        /// </summary>
        public override DocumentStatus Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token; the loop uses it to find the matching closing token and
            // to pick out only direct child property names.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // The reader must already sit on the opening token; anything else, such as a bare
            // string, fails with JsonException before any reading.
            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
                throw new System.Text.Json.JsonException();

            System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each option stays at its default unless its key appears, which is how the written
            // output later tells an absent key from one given as null.
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<DocumentType?> documentType = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> documentKey = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> path = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> audience = default;
            norririo.competition.ExternalInterfaces.DradeZa.Client.Option<string> checksum = default;

            // Each Read advances the shared reader, so when this method returns the reader rests
            // on the closing token of the value it started on.
            while (utf8JsonReader.Read())
            {
                if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // An array input ends here too, but property names of objects inside it sit two
                // levels deeper and fail the depth test below, so every option stays at its
                // default.
                if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Depth one below the start means a key of this object; keys of nested objects are
                // deeper and skipped, so {"extra":{"path":"x"}} leaves path unset.
                if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string? propertyName = utf8JsonReader.GetString();
                    // Moves onto the property's value, which the cases below read with GetString;
                    // that returns null for a JSON null and throws for non-string tokens.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "documentType":
                            string? documentTypeRawValue = utf8JsonReader.GetString();

                            // A JSON null leaves documentType unset rather than set to null, so it
                            // passes the check after the loop.
                            if (documentTypeRawValue == null)
                                break;

                            // An unrecognised name such as "results" in lower case makes
                            // FromStringOrDefault return null, and that null is wrapped as a
                            // value, so the not-nullable check after the loop throws for it.
                            documentType = new(DocumentTypeValueConverter.FromStringOrDefault(documentTypeRawValue));
                            break;
                        case "documentKey":
                            documentKey = new(utf8JsonReader.GetString());
                            break;
                        case "path":
                            path = new(utf8JsonReader.GetString());
                            break;
                        case "audience":
                            audience = new(utf8JsonReader.GetString());
                            break;
                        case "checksum":
                            checksum = new(utf8JsonReader.GetString());
                            break;
                        // Unknown keys are ignored; any object or array under them is stepped over
                        // by the loop's own reads.
                        default:
                            break;
                    }
                }
            }

            // documentType and documentKey may be absent but not null; path, audience and checksum
            // accept null and keep it, so {"path":null} comes back out of Write as "path":null.
            if (documentType.IsSet && documentType.Value == null)
                throw new System.ArgumentNullException(nameof(documentType), "Property is not nullable for class DocumentStatus.");

            if (documentKey.IsSet && documentKey.Value == null)
                throw new System.ArgumentNullException(nameof(documentKey), "Property is not nullable for class DocumentStatus.");

            return new DocumentStatus(documentType, documentKey, path, audience, checksum);
        }

        /// <summary>
        /// Serializes a <see cref="DocumentStatus" />
        /// </summary>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, DocumentStatus documentStatus, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();
            // WriteProperties is public on its own so the same properties can be written inside an
            // object the caller has already opened.
            WriteProperties(writer, documentStatus, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="DocumentStatus" />
        /// </summary>
        public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, DocumentStatus documentStatus, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // The null check on documentKey runs before any property is written, so a failure here
            // leaves none of these keys in the object.
            if (documentStatus.DocumentKeyOption.IsSet && documentStatus.DocumentKey == null)
                throw new System.ArgumentNullException(nameof(documentStatus.DocumentKey), "Property is required for class DocumentStatus.");

            if (documentStatus.DocumentTypeOption.IsSet)
            {
                // The stored type is turned back into its name by ToJsonValue, which throws
                // NotImplementedException for a value it has no name for.
                string documentTypeRawValue = DocumentTypeValueConverter.ToJsonValue(documentStatus.DocumentType!.Value);
                writer.WriteString("documentType", documentTypeRawValue);
            }

            if (documentStatus.DocumentKeyOption.IsSet)
                writer.WriteString("documentKey", documentStatus.DocumentKey);

            // A set path is written as a string or as an explicit JSON null; an unset path is left
            // out entirely. Audience and checksum below follow the same rule.
            if (documentStatus.PathOption.IsSet)
            {
                if (documentStatus.PathOption.Value != null)
                    writer.WriteString("path", documentStatus.Path);
                else 
                    writer.WriteNull("path");
            }

            if (documentStatus.AudienceOption.IsSet)
            {
                if (documentStatus.AudienceOption.Value != null)
                    writer.WriteString("audience", documentStatus.Audience);
                else 
                    writer.WriteNull("audience");
            }

            if (documentStatus.ChecksumOption.IsSet)
            {
                if (documentStatus.ChecksumOption.Value != null)
                    writer.WriteString("checksum", documentStatus.Checksum);
                else 
                    writer.WriteNull("checksum");
            }
        }
    }
}
