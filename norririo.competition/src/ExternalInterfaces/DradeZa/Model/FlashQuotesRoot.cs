using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;



using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// FlashQuotesRoot
    /// </summary>
    public class FlashQuotesRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlashQuotesRoot" /> class.
        /// </summary>
        /// <param name="documentKey">documentKey.</param>
        /// <param name="documentKeyType">documentKeyType.</param>
        /// <param name="communications">communications.</param>
        [JsonConstructor]
        public FlashQuotesRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<Communication>> communications = default)
        {
            // The parameters are stored as given, so fields that were not supplied stay unset and
            // are omitted on write.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            CommunicationsOption = communications;
        }

        /// <summary>
        /// Used to track whether the <see cref="DocumentKeyType" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets DocumentKeyType
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="DocumentKey" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<string> DocumentKeyOption { get; private set; }

        /// <summary>
        /// Gets or Sets DocumentKey
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track whether the <see cref="Communications" /> property has been set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]  // Ignore for both JSON serialization and deserialization by default
        public Option<List<Communication>> CommunicationsOption { get; private set; }

        /// <summary>
        /// Gets or Sets Communications
        /// </summary>
        [JsonPropertyName("communications")]
        public List<Communication> Communications { get { return this.CommunicationsOption; } set { this.CommunicationsOption = new Option<List<Communication>>(value); } }

        


        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class FlashQuotesRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            sb.Append("  Communications: ").Append(Communications).Append("\n");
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
            // This type has no validation rules; validation always succeeds.
            yield break;
        }
    }


/// <summary>
/// A Json converter for type <see cref="FlashQuotesRoot" />
/// </summary>
public class FlashQuotesRootJsonConverter : JsonConverter<FlashQuotesRoot>
{
    /// <summary>
    /// Deserializes json to <see cref="FlashQuotesRoot" />
    /// </summary>
    /// <param name="utf8JsonReader"></param>
    /// <param name="typeToConvert"></param>
    /// <param name="jsonSerializerOptions"></param>
    /// <returns></returns>
    public override FlashQuotesRoot Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
    {
        // The starting depth bounds this object, so properties of nested communications are not
        // read as top-level fields.
        int currentDepth = utf8JsonReader.CurrentDepth;

        if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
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
                string propertyName = utf8JsonReader.GetString()!;
                utf8JsonReader.Read();
                switch (propertyName)
                {
                    case "documentKey":
                        documentKey = new Option<string>(utf8JsonReader.GetString()!);
                        break;
                    case "documentKeyType":
                        // GetString returns null for a JSON null token, and the field is then left
                        // unset. A token that is neither a string nor null throws here.
                        string? documentKeyTypeRawValue = utf8JsonReader.GetString();
                        if (documentKeyTypeRawValue == null)
                            break;
                        // The converted value can still be null. The check after the loop rejects
                        // that case.
                        documentKeyType = new Option<DocumentKeyType?>(DocumentKeyTypeValueConverter.FromStringOrDefault(documentKeyTypeRawValue));
                        break;
                    // A JSON null leaves communications unset. Otherwise the whole array is
                    // consumed, and the reader stops on its closing bracket.
                    case "communications":
                        if (utf8JsonReader.TokenType == JsonTokenType.Null)
                            break;
                        communications = new Option<List<Communication>>(JsonSerializer.Deserialize<List<Communication>>(ref utf8JsonReader, jsonSerializerOptions)!);
                        break;
                    default:
                        break;
                }
            }
        }
                    
        // A raw null never reaches this point, so only a conversion result of null is rejected
        // here.
        if (documentKeyType.IsSet && documentKeyType.Value == null)
            throw new ArgumentNullException(nameof(documentKeyType), "Property is not nullable for class FlashQuotesRoot.");

        if (communications.IsSet && communications.Value == null)
            throw new ArgumentNullException(nameof(communications), "Property is not nullable for class FlashQuotesRoot.");

        // Unknown properties were skipped, and only the fields actually present are marked set.
        return new FlashQuotesRoot(documentKey, documentKeyType, communications);
    }

    /// <summary>
    /// Serializes a <see cref="FlashQuotesRoot" />
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="flashQuotesRoot"></param>
    /// <param name="jsonSerializerOptions"></param>
    public override void Write(Utf8JsonWriter writer, FlashQuotesRoot flashQuotesRoot, JsonSerializerOptions jsonSerializerOptions)
    {
        writer.WriteStartObject();

        WriteProperties(writer, flashQuotesRoot, jsonSerializerOptions);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Serializes a <see cref="FlashQuotesRoot" />'s properties
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="flashQuotesRoot"></param>
    /// <param name="jsonSerializerOptions"></param>
    public void WriteProperties(Utf8JsonWriter writer, FlashQuotesRoot flashQuotesRoot, JsonSerializerOptions jsonSerializerOptions)
    {
        // An explicitly null Communications list is rejected before any property is written.
        if (flashQuotesRoot.CommunicationsOption.IsSet && flashQuotesRoot.Communications == null)
            throw new ArgumentNullException(nameof(flashQuotesRoot.Communications), "Property is required for class FlashQuotesRoot.");

        // documentKey has three states: omitted when unset, a JSON null when set to null, and the
        // string otherwise.
        if (flashQuotesRoot.DocumentKeyOption.IsSet)
            if (flashQuotesRoot.DocumentKeyOption.Value != null)
                writer.WriteString("documentKey", flashQuotesRoot.DocumentKey);
            else
                writer.WriteNull("documentKey");

        if (flashQuotesRoot.DocumentKeyTypeOption.IsSet)
        {
            // When DocumentKeyType is set, it must hold a value. .Value on a null nullable throws
            // here, and no null branch is written.
            string? documentKeyTypeRawValue = DocumentKeyTypeValueConverter.ToJsonValue(flashQuotesRoot.DocumentKeyType.Value);
            writer.WriteString("documentKeyType", documentKeyTypeRawValue);
        }

        // No null branch is needed, because the check at the top has already thrown for a set but
        // null list.
        if (flashQuotesRoot.CommunicationsOption.IsSet)
        {
            writer.WritePropertyName("communications");
            JsonSerializer.Serialize(writer, flashQuotesRoot.Communications, jsonSerializerOptions);
        }
    }
}
}
