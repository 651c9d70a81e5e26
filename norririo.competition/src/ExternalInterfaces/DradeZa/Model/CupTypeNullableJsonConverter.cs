using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts <see cref="CupType"/> to and from JSON as byte data.
    /// </summary>
    public class CupTypeNullableJsonConverter : JsonConverter<CupType?>
    {
        /// <summary>
        /// Reads and converts JSON string to the corresponding <see cref="CupType"/>.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns><see cref="CupType"/></returns>
        public override CupType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // A JSON null is passed here only if the serializer hands null tokens to this
            // converter; it then fails below rather than returning null.
            var enumRawValue = reader.GetString();

            if (enumRawValue != null &&
                CupTypeValueConverter.FromStringOrDefault(enumRawValue) is CupType value)
            {
                return value;
            }

            // Unknown names and null both fail; this converter never returns null.
            throw new JsonException();
        }

        /// <summary>
        /// Writes a <see cref="CupType"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="cupType"></param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, CupType? cupType, JsonSerializerOptions options)
        {
            // A null value is written as the string "null", not a JSON null, and reading that
            // string back fails.
            writer.WriteStringValue(cupType?.ToString() ?? "null");
        }
    }
}
