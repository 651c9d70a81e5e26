/*
 * Maps a JSON object with three optional string properties, compId, documentType and documentKey,
 * to a model class, and writes it back. Each property keeps an Option next to its plain accessor,
 * so a property that never appeared can be told apart from one that was given. The converter's
 * Read collects the Options from the top level of the object, rejects any that came in as null,
 * and passes them to the constructor. Write opens an object and has WriteProperties emit only the
 * properties that are set, in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using OpenAPIDateConverter = norririo.competition.ExternalInterfaces.DradeZa.Client.OpenAPIDateConverter;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// PdfDocumentUpdateNotificationDto
    /// </summary>
    public class PdfDocumentUpdateNotificationDto : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDocumentUpdateNotificationDto" /> class.
        /// </summary>
        /// <param name="compId">compId.</param>
        /// <param name="documentType">documentType.</param>
        /// <param name="documentKey">documentKey.</param>
        [JsonConstructorAttribute]
        public PdfDocumentUpdateNotificationDto(Option<string> compId = default, Option<string> documentType = default, Option<string> documentKey = default)
        {
            // The Options are stored exactly as passed. A parameter left at its default stays
            // unset, and the converter's Write then leaves that property out of the JSON.
            CompIdOption = compId;
            DocumentTypeOption = documentType;
            DocumentKeyOption = documentKey;
        }

        /// <summary>
        /// Used to track the state of CompId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CompIdOption { get; private set; }
        /// <summary>
        /// Gets or Sets CompId
        /// </summary>
        [JsonPropertyName("compId")]
        public string CompId { get { return this.CompIdOption; } set { this.CompIdOption = new Option<string>(value); } }
        /// <summary>
        /// Used to track the state of DocumentType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentTypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentType
        /// </summary>
        [JsonPropertyName("documentType")]
        public string DocumentType { get { return this.DocumentTypeOption; } set { this.DocumentTypeOption = new Option<string>(value); } }
        /// <summary>
        /// Used to track the state of DocumentKey
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }
        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A property that is null appends nothing, so an unset or null value shows as an empty
            // field after its label.
            var sb = new StringBuilder();
            sb.Append("class PdfDocumentUpdateNotificationDto {\n");
            sb.Append("  CompId: ").Append(CompId).Append("\n");
            sb.Append("  DocumentType: ").Append(DocumentType).Append("\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // The iterator ends at once, so validation reports no errors for any instance.
            yield break;
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="PdfDocumentUpdateNotificationDto" />
    /// </summary>
    public class PdfDocumentUpdateNotificationDtoJsonConverter : JsonConverter<PdfDocumentUpdateNotificationDto>
    {
        /// <summary>
        /// Deserializes json to <see cref="PdfDocumentUpdateNotificationDto" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override PdfDocumentUpdateNotificationDto Read(ref System.Text.Json.Utf8JsonReader utf8JsonReader, Type typeToConvert, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // Depth of the opening token. Property names of this object sit exactly one level
            // deeper, and its closing token returns to this depth. That is how the loop tells its
            // own fields from nested ones.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType != System.Text.Json.JsonTokenType.StartArray)
                throw new JsonException();

            System.Text.Json.JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // A field that never appears keeps its default Option. The null checks after the loop
            // skip it, and it reaches the constructor unset.
            Option<string> compId = default;
            Option<string> documentType = default;
            Option<string> documentKey = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == System.Text.Json.JsonTokenType.StartObject && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // A read that starts on an array finds no property names one level below it. Names
                // inside element objects are two levels deeper, so the result has every property
                // unset.
                if (startingTokenType == System.Text.Json.JsonTokenType.StartArray && utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names at this object's own level are matched. Nested values under unknown
                // names are passed over token by token until the closing token at the starting
                // depth.
                if (utf8JsonReader.TokenType == System.Text.Json.JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // This moves onto the value. GetString then reads it, and returns null for a
                    // JSON null token. A repeated name overwrites the earlier value.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "compId":
                            compId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentType":
                            documentType = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "documentKey":
                            documentKey = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unknown names are ignored. Their values are skipped by the loop because
                        // any names inside them are deeper.
                        default:
                            break;
                    }
                }
            }

            // An explicit JSON null marks the Option as set with a null value, and this rejects
            // it. For example, {"compId": null} throws, while an object without compId yields an
            // unset CompId.
            if (compId.IsSet && compId.Value == null)
                throw new ArgumentNullException(nameof(compId), "Property is not nullable for class PdfDocumentUpdateNotificationDto.");

            if (documentType.IsSet && documentType.Value == null)
                throw new ArgumentNullException(nameof(documentType), "Property is not nullable for class PdfDocumentUpdateNotificationDto.");

            if (documentKey.IsSet && documentKey.Value == null)
                throw new ArgumentNullException(nameof(documentKey), "Property is not nullable for class PdfDocumentUpdateNotificationDto.");

            return new PdfDocumentUpdateNotificationDto(compId, documentType, documentKey);
        }

        /// <summary>
        /// Serializes a <see cref="PdfDocumentUpdateNotificationDto" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="pdfDocumentUpdateNotificationDto"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, PdfDocumentUpdateNotificationDto pdfDocumentUpdateNotificationDto, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // The object brackets are written here. WriteProperties writes only the name/value
            // pairs between them.
            writer.WriteStartObject();

            WriteProperties(writer, pdfDocumentUpdateNotificationDto, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="PdfDocumentUpdateNotificationDto" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="pdfDocumentUpdateNotificationDto"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(System.Text.Json.Utf8JsonWriter writer, PdfDocumentUpdateNotificationDto pdfDocumentUpdateNotificationDto, System.Text.Json.JsonSerializerOptions jsonSerializerOptions)
        {
            // A property set to null through its setter is rejected before any property is
            // written. Only the opening brace from Write precedes the exception.
            if (pdfDocumentUpdateNotificationDto.CompIdOption.IsSet && pdfDocumentUpdateNotificationDto.CompId == null)
                throw new ArgumentNullException(nameof(pdfDocumentUpdateNotificationDto.CompId), "Property is required for class PdfDocumentUpdateNotificationDto.");

            if (pdfDocumentUpdateNotificationDto.DocumentTypeOption.IsSet && pdfDocumentUpdateNotificationDto.DocumentType == null)
                throw new ArgumentNullException(nameof(pdfDocumentUpdateNotificationDto.DocumentType), "Property is required for class PdfDocumentUpdateNotificationDto.");

            if (pdfDocumentUpdateNotificationDto.DocumentKeyOption.IsSet && pdfDocumentUpdateNotificationDto.DocumentKey == null)
                throw new ArgumentNullException(nameof(pdfDocumentUpdateNotificationDto.DocumentKey), "Property is required for class PdfDocumentUpdateNotificationDto.");

            // Unset properties are omitted rather than written as null. The output order is always
            // compId, documentType, documentKey.
            if (pdfDocumentUpdateNotificationDto.CompIdOption.IsSet)
                writer.WriteString("compId", pdfDocumentUpdateNotificationDto.CompId);

            if (pdfDocumentUpdateNotificationDto.DocumentTypeOption.IsSet)
                writer.WriteString("documentType", pdfDocumentUpdateNotificationDto.DocumentType);

            if (pdfDocumentUpdateNotificationDto.DocumentKeyOption.IsSet)
                writer.WriteString("documentKey", pdfDocumentUpdateNotificationDto.DocumentKey);
        }
    }
}
