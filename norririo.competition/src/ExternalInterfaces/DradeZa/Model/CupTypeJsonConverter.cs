using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Converts <see cref="CupType"/> to and from JSON as byte data.
    /// </summary>
    public class CupTypeJsonConverter : JsonConverter<CupType>
    {
        /// <summary>
        /// Reads and converts JSON string to the corresponding <see cref="CupType"/>.
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="options"></param>
        /// <returns><see cref="CupType"/></returns>
        public override CupType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws when the token is not a string or null.
            var enumRawValue = reader.GetString();

            // A JSON null and an unknown name both end in JsonException.
            if (enumRawValue != null &&
                CupTypeValueConverter.FromStringOrDefault(enumRawValue) is CupType value)
            {
                return value;
            }

            throw new JsonException();
        }

        /// <summary>
        /// Writes a <see cref="CupType"/>.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="cupType"></param>
        /// <param name="options"></param>
        public override void Write(Utf8JsonWriter writer, CupType cupType, JsonSerializerOptions options)
        {
            // Uses the member name as text; this matches ToJsonValue only while names and JSON
            // values stay equal.
            writer.WriteStringValue(cupType.ToString());
        }
    }
}
