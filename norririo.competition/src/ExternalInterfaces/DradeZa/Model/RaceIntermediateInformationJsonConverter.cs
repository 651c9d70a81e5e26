/*
 * Converts RaceIntermediateInformation to and from JSON with System.Text.Json. Read walks the
 * tokens of one object and records each known property in an Option, so a property that is absent
 * stays distinct from one that is present. It then enforces the required and non-null rules before
 * calling the model constructor. Write opens and closes the object and hands the body to
 * WriteProperties. That method always emits code and name, and emits each optional property only
 * when its Option is set. Type strings pass through RaceIntermediateTypeValueConverter in both
 * directions.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.ExternalInterfaces.DradeZa.Model;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    public class RaceIntermediateInformationJsonConverter : JsonConverter<RaceIntermediateInformation>
    {
        /// <summary>
        /// Deserializes json to <see cref="RaceIntermediateInformation"/>
        /// </summary>
        public override RaceIntermediateInformation Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // This is the depth of the opening token. The object's own properties sit one level
            // deeper, and its closing token returns to this same depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Read must be entered positioned on an opening token; any other token is rejected.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Every field starts unset, and only properties actually found in the input become
            // set, which is what the required checks after the loop test.
            Option<string> code = default;
            Option<string> name = default;
            Option<int?> number = default;
            Option<RaceIntermediateType?> type = default;
            Option<int?> numberOfficial = default;
            Option<int?> distance = default;
            Option<bool?> halfway = default;
            Option<bool?> exchange = default;

            while (utf8JsonReader.Read())
            {
                // The loop stops only at the end token that matches the start, because nested
                // objects or arrays close at a greater depth.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The depth test accepts only property names directly inside this object, so
                // same-named properties in nested values are ignored. For example, with the object
                // starting at depth 0, a "code" at depth 1 is read, while a "code" inside a nested
                // object at depth 2 is skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // This advances from the property name to its value, so the getters below read
                    // the value.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "code":
                            // A JSON null here stores a set Option holding null, which the
                            // non-null check after the loop turns into an exception.
                            code = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "name":
                            name = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "number":
                            // A null number leaves the Option unset, as if the property were
                            // absent, while a non-integer token makes GetInt32 throw.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                number = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "type":
                            // An unrecognised string such as "Middle" maps to null but still sets
                            // the Option, so the type check after the loop throws. A JSON null
                            // leaves type unset.
                            string typeRawValue = utf8JsonReader.GetString();
                            if (typeRawValue != null)
                                type = new Option<RaceIntermediateType?>(RaceIntermediateTypeValueConverter.FromStringOrDefault(typeRawValue));
                            break;
                        case "numberOfficial":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                numberOfficial = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "distance":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                distance = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "halfway":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                halfway = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "exchange":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                exchange = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        default:
                            // Unknown property names are ignored.
                            break;
                    }
                }
            }

            // An absent code or name is reported as ArgumentException, and a present but null one
            // as ArgumentNullException.
            if (!code.IsSet)
                throw new ArgumentException("Property is required for class RaceIntermediateInformation.", nameof(code));

            if (!name.IsSet)
                throw new ArgumentException("Property is required for class RaceIntermediateInformation.", nameof(name));

            if (code.IsSet && code.Value == null)
                throw new ArgumentNullException(nameof(code), "Property is not nullable for class RaceIntermediateInformation.");

            if (name.IsSet && name.Value == null)
                throw new ArgumentNullException(nameof(name), "Property is not nullable for class RaceIntermediateInformation.");

            if (number.IsSet && number.Value == null)
                throw new ArgumentNullException(nameof(number), "Property is not nullable for class RaceIntermediateInformation.");

            if (type.IsSet && type.Value == null)
                throw new ArgumentNullException(nameof(type), "Property is not nullable for class RaceIntermediateInformation.");

            if (distance.IsSet && distance.Value == null)
                throw new ArgumentNullException(nameof(distance), "Property is not nullable for class RaceIntermediateInformation.");

            // Unset Options are passed on as they are, so the model still knows which optional
            // properties arrived.
            return new RaceIntermediateInformation(code.Value, name.Value, number, type, numberOfficial, distance, halfway, exchange);
        }

        /// <summary>
        /// Serializes a <see cref="RaceIntermediateInformation"/>
        /// </summary>
        public override void Write(Utf8JsonWriter writer, RaceIntermediateInformation raceIntermediateInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, raceIntermediateInformation, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="RaceIntermediateInformation"/>
        /// </summary>
        public void WriteProperties(Utf8JsonWriter writer, RaceIntermediateInformation raceIntermediateInformation, JsonSerializerOptions jsonSerializerOptions)
        {          
            // Code and name must be non-null because they are always written.
            if (raceIntermediateInformation.Code == null)
                throw new ArgumentNullException(nameof(raceIntermediateInformation.Code), "Property is required for class RaceIntermediateInformation.");

            if (raceIntermediateInformation.Name == null)
                throw new ArgumentNullException(nameof(raceIntermediateInformation.Name), "Property is required for class RaceIntermediateInformation.");

            writer.WriteString("code", raceIntermediateInformation.Code);
            writer.WriteString("name", raceIntermediateInformation.Name);
            
            // Number, type and distance are written only when set, and they must then hold a
            // value, because .Value.Value on a null Nullable throws; they have no null branch.
            if (raceIntermediateInformation.NumberOption.IsSet)
                writer.WriteNumber("number", raceIntermediateInformation.NumberOption.Value.Value);

            if (raceIntermediateInformation.TypeOption.IsSet)
            {
                var typeRawValue = RaceIntermediateTypeValueConverter.ToJsonValue(raceIntermediateInformation.Type.Value);
                writer.WriteString("type", typeRawValue);
            }
            
            // For numberOfficial, halfway and exchange, a set Option holding null is written as an
            // explicit JSON null, while an unset one is left out entirely.
            if (raceIntermediateInformation.NumberOfficialOption.IsSet)
                if (raceIntermediateInformation.NumberOfficialOption.Value != null)
                    writer.WriteNumber("numberOfficial", raceIntermediateInformation.NumberOfficialOption.Value.Value);
                else
                    writer.WriteNull("numberOfficial");

            if (raceIntermediateInformation.DistanceOption.IsSet)
                writer.WriteNumber("distance", raceIntermediateInformation.DistanceOption.Value.Value);

            if (raceIntermediateInformation.HalfwayOption.IsSet)
                if (raceIntermediateInformation.HalfwayOption.Value != null)
                    writer.WriteBoolean("halfway", raceIntermediateInformation.HalfwayOption.Value.Value);
                else
                    writer.WriteNull("halfway");

            if (raceIntermediateInformation.ExchangeOption.IsSet)
                if (raceIntermediateInformation.ExchangeOption.Value != null)
                    writer.WriteBoolean("exchange", raceIntermediateInformation.ExchangeOption.Value.Value);
                else
                    writer.WriteNull("exchange");
        }
    }
}
