/*
 * Reads a JSON value that may be one object or an array into a List<T>, so a one-item list may
 * arrive unwrapped. Writing is unsupported and CanConvert returns false, so it acts only where a
 * JsonConverter attribute names it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace norririo.competition.Athletex
{
    public class SingleValueArrayConverter<T> : JsonConverter
    {
        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
        {
            // Any other token, such as null, yields an empty list.
            object retVal = new List<T>();
            if (reader.TokenType == JsonToken.StartObject)
            {
                // A lone object is deserialized as T and wrapped in a one-item list.
                T instance = (T)serializer.Deserialize(reader, typeof(T));

                retVal = new List<T>() { instance };
            }
            else if (reader.TokenType == JsonToken.StartArray)
            {
                retVal = serializer.Deserialize(reader, objectType);
            }
            return retVal;
        }

        public override bool CanConvert(Type objectType)
        {
            return false;
        }
    }
}
