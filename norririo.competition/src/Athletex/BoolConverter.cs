using System;
using Newtonsoft.Json;

namespace norririo.competition.Athletex
{
    /// <summary>
    /// Reads a flag given as true/false, 1/0 or as the strings of either; an empty value reads as null.
    /// Writes 1 or 0.
    /// </summary>
    public class BoolConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType == typeof(bool?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null || reader.Value == null)
                return null;

            string s = reader.Value.ToString().Trim();
            if (s.Length == 0)
                return null;

            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue((bool)value ? 1 : 0);
        }
    }
}
