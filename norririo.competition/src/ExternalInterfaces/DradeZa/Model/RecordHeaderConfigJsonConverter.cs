/*
 * Converts a RecordHeaderConfig to and from JSON by hand with System.Text.Json. Read walks the
 * tokens of one object and records the top-level "type", "code" and "region" strings in Option
 * holders, so an absent property can be told apart from a JSON null. It then requires type and
 * code to be present and non-null before building the instance. Write opens and closes the object
 * and leaves the members to WriteProperties, which emits type and code every time and region only
 * when its Option says it was given.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public class RecordHeaderConfigJsonConverter : JsonConverter<RecordHeaderConfig>
    {
        /// <summary>
        /// Deserializes json to <see cref="RecordHeaderConfig"/>
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override RecordHeaderConfig Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the opening token is kept so the loop can tell its own closing token
            // and its own direct members from those of nested values.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other start, such as a bare string or number, is rejected before anything is
            // read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> type = default;
            Option<string> code = default;
            Option<string?> region = default;
            
            while (utf8JsonReader.Read())
            {
                // An EndObject belonging to a nested object has a greater depth, so only the
                // closing token of the starting object ends the loop.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only names one level below the start are direct members: for a reader that
                // starts at depth 0, those report CurrentDepth 1. Names inside nested values are
                // deeper and fall through, so their tokens are stepped over one by one.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();
                    // Moves onto the value. GetString then returns the text for a string token and
                    // null for a JSON null, and throws for other token kinds.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "type":
                            // A repeated property overwrites the earlier one, so the last
                            // occurrence wins.
                            type = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "code":
                            code = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "region":
                            // Unlike type and code, a JSON null here is kept as a set Option
                            // holding null, which is different from an absent region that stays
                            // unset.
                            region = new Option<string?>(utf8JsonReader.GetString());
                            break;
                        default:
                            break;
                    }
                }
            }

            // The checks run in this order: a missing type or code throws ArgumentException first,
            // and only then does a present but null one throw ArgumentNullException.
            if (!type.IsSet)
                throw new ArgumentException("Property is required for class RecordHeaderConfig.", nameof(type));

            if (!code.IsSet)
                throw new ArgumentException("Property is required for class RecordHeaderConfig.", nameof(code));

            if (type.IsSet && type.Value == null)
                throw new ArgumentNullException(nameof(type), "Property is not nullable for class RecordHeaderConfig.");

            if (code.IsSet && code.Value == null)
                throw new ArgumentNullException(nameof(code), "Property is not nullable for class RecordHeaderConfig.");

            // region is passed as the Option itself, so the instance remembers whether it was
            // given and Write can reproduce that.
            return new RecordHeaderConfig(type.Value!, code.Value!, region);
        }

        /// <summary>
        /// Serializes a <see cref="RecordHeaderConfig"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordHeaderConfig"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, RecordHeaderConfig recordHeaderConfig, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, recordHeaderConfig, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RecordHeaderConfig"/>
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="recordHeaderConfig"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, RecordHeaderConfig recordHeaderConfig, JsonSerializerOptions jsonSerializerOptions)
        {
            // Mirrors the rule in Read: type and code must both be non-null, otherwise
            // ArgumentNullException is thrown before either member is written.
            if (recordHeaderConfig.Type == null)
                throw new ArgumentNullException(nameof(recordHeaderConfig.Type), "Property is required for class RecordHeaderConfig.");

            if (recordHeaderConfig.Code == null)
                throw new ArgumentNullException(nameof(recordHeaderConfig.Code), "Property is required for class RecordHeaderConfig.");

            writer.WriteString("type", recordHeaderConfig.Type);
            writer.WriteString("code", recordHeaderConfig.Code);
            
            // Three cases: an unset region writes nothing, a set null writes "region": null, and
            // set text writes the string, matching how Read fills the Option.
            if (recordHeaderConfig.RegionOption.IsSet)
            {
                if (recordHeaderConfig.RegionOption.Value != null)
                    writer.WriteString("region", recordHeaderConfig.Region);
                else
                    writer.WriteNull("region");
            }
        }
    }
}
