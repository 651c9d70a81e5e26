/*
 * Reads and writes BaseFormattedName as a JSON object with optional string members shortName, name
 * and longName. Read scans the tokens once and collects each member into an Option. It then throws
 * if shortName or name arrived as an explicit null, but lets longName be null. WriteProperties
 * mirrors that rule: shortName and name must be non-null when set, whereas a set longName of null
 * is written as JSON null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public class BaseFormattedNameJsonConverter : JsonConverter<BaseFormattedName>
    {
        public override BaseFormattedName Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Uses the same reading contract as the other converters: start on the opening token
            // and finish on the matching end token, whose depth is recorded here.
            var startingDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            var startingTokenType = utf8JsonReader.TokenType;
            Option<string> shortName = default;
            Option<string> name = default;
            Option<string> longName = default;
            
            while (utf8JsonReader.Read())
            {
                if ((startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && startingDepth == utf8JsonReader.CurrentDepth) ||
                    (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && startingDepth == utf8JsonReader.CurrentDepth))
                    break;

                // Only names one level below the start are handled. Any nested value under an
                // unknown key is walked over token by token, without its inner names being taken
                // for members.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && startingDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var jsonPropertyName = utf8JsonReader.GetString();

                    utf8JsonReader.Read();

                    switch (jsonPropertyName)
                    {
                        case "shortName":
                            // GetString returns null for a JSON null token and throws
                            // InvalidOperationException for numbers, booleans, objects or arrays,
                            // so only string or null values get past here. A null still marks the
                            // option as set.
                            shortName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "name":
                            name = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "longName":
                            longName = new Option<string>(utf8JsonReader.GetString());
                            break;
                        default:
                            break;
                    }
                }
            }

            // Example: {"shortName":null} throws here for shortName, whereas {"longName":null} is
            // accepted and passed on as a set null.
            if (shortName.IsSet && shortName.Value == null)
                throw new ArgumentNullException(nameof(shortName), "Property is not nullable for class BaseFormattedName.");

            if (name.IsSet && name.Value == null)
                throw new ArgumentNullException(nameof(name), "Property is not nullable for class BaseFormattedName.");
            
            return new BaseFormattedName(shortName, name, longName);
        }

        public override void Write(Utf8JsonWriter writer, BaseFormattedName baseFormattedName, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, baseFormattedName, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, BaseFormattedName baseFormattedName, JsonSerializerOptions jsonSerializerOptions)
        {
            // These checks run before any member is written, so a failure leaves the
            // already-opened object without members.
            if (baseFormattedName.ShortNameOption.IsSet && baseFormattedName.ShortName == null)
                throw new ArgumentNullException(nameof(baseFormattedName.ShortName), "Property is required for class BaseFormattedName.");

            if (baseFormattedName.NameOption.IsSet && baseFormattedName.Name == null)
                throw new ArgumentNullException(nameof(baseFormattedName.Name), "Property is required for class BaseFormattedName.");

            if (baseFormattedName.ShortNameOption.IsSet)
                writer.WriteString("shortName", baseFormattedName.ShortName);

            if (baseFormattedName.NameOption.IsSet)
                writer.WriteString("name", baseFormattedName.Name);

            // longName alone is nullable. When set, it is always written, as a string or as JSON
            // null; when unset, it is omitted, like the other two members.
            if (baseFormattedName.LongNameOption.IsSet)
                if (baseFormattedName.LongNameOption.Value != null)
                    writer.WriteString("longName", baseFormattedName.LongName);
                else
                    writer.WriteNull("longName");
        }
    }
}
