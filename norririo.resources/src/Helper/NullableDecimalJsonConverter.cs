/*
 * Serializes nullable decimals for Newtonsoft.Json as bare invariant-culture numbers, writing and
 * reading JSON null for a missing value.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace norririo.resources.Helper
{
    public class NullableDecimalJsonConverter : JsonConverter<decimal?>
    {
        public override void WriteJson(JsonWriter writer, decimal? value, JsonSerializer serializer)
        {
            if (value is decimal decValue)
            {
                // G29 drops trailing zeros, so 2.50m is written unquoted as 2.5.
                writer.WriteRawValue(decValue.ToString("G29", CultureInfo.InvariantCulture));
                return;
            }

            writer.WriteNull();
        }

        public override decimal? ReadJson(JsonReader reader, Type objectType, decimal? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null token has no Value, so it maps back to null instead of reaching
            // Convert.ToDecimal.
            if (reader.Value == null)
            {
                return null;
            }

            return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }
    }
}
