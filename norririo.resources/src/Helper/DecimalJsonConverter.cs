/*
 * Serializes decimal values for Newtonsoft.Json as bare numbers in the invariant culture and reads
 * them back through Convert.ToDecimal.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace norririo.resources.Helper
{
    public class DecimalJsonConverter : JsonConverter<decimal>
    {
        public override void WriteJson(JsonWriter writer, decimal value, JsonSerializer serializer)
        {
            // G29 drops trailing zeros, so 1.500m is written as 1.5, and WriteRawValue emits it
            // unquoted as a JSON number.
            writer.WriteRawValue(value.ToString("G29", CultureInfo.InvariantCulture));
        }

        public override decimal ReadJson(JsonReader reader, Type objectType, decimal existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return Convert.ToDecimal(reader.Value, CultureInfo.InvariantCulture);
        }
    }
}
