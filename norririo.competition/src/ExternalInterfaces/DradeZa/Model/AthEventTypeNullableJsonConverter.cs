/*
 * Converts nullable AthEventType values to and from JSON strings, reading through
 * AthEventTypeValueConverter and writing the enum's ToString name.
 */
namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;

    /// <summary>
    /// Provides extended json serialization support for <see cref="AthEventType"/>.
    /// </summary>
    public class AthEventTypeNullableJsonConverter : JsonConverter<AthEventType?>
    {
        /// <inheritdoc />
        public override AthEventType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var value = reader.GetString();
            // A JSON null token skips the lookup, so it ends up at the same exception as text the
            // lookup maps to null.
            var athEventType = value != null ? AthEventTypeValueConverter.FromStringOrDefault(value) : null;
            if (athEventType != null)
            {
                return new Nullable<AthEventType>(athEventType.Value);
            }

            // Read therefore never returns null.
            throw new JsonException();
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, AthEventType? athEventType, JsonSerializerOptions options)
        {
            // A null value is written as the quoted string "null", not as a JSON null literal.
            writer.WriteStringValue(athEventType?.ToString() ?? "null" );
        }
    }
}
