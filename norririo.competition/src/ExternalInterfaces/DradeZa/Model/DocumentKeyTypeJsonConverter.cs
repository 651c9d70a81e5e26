using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts <see cref="DocumentKeyType"/> to and from JSON as byte data.
    /// </summary>
    public class DocumentKeyTypeJsonConverter : JsonConverter<DocumentKeyType>
    {
        /// <summary>
        /// Reads and converts JSON string to the corresponding <see cref="DocumentKeyType"/>.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns><see cref="DocumentKeyType"/></returns>
        public override DocumentKeyType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws when the token is not a string or null.
            var enumRawValue = reader.GetString();

            // A JSON null and an unknown name both end in JsonException.
            if (enumRawValue != null &&
                DocumentKeyTypeValueConverter.FromStringOrDefault(enumRawValue) is DocumentKeyType value)
            {
                return value;
            }

            throw new JsonException();
        }

        /// <summary>
        /// Writes a <see cref="DocumentKeyType"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="documentKeyType"></param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, DocumentKeyType documentKeyType, JsonSerializerOptions options)
        {
            // Uses the member name as text; this matches ToJsonValue only while names and JSON
            // values stay equal.
            writer.WriteStringValue(documentKeyType.ToString());
        }
    }
}
