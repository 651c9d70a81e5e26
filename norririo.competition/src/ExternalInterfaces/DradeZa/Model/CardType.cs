/*
 * Defines the card kinds as an enum numbered from 1, so default(CardType), which is 0, names no
 * member. CardTypeValueConverter maps between member names and enum values. Both JsonConverter
 * classes use its FromStringOrDefault when reading and the enum's own ToString when writing.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines CardType
    /// </summary>
    [JsonConverter(typeof(CardTypeJsonConverter))]
    public enum CardType
    {
        /// <summary>
        /// Enum None for value: None
        /// </summary>
        None = 1,

        /// <summary>
        /// Enum Red for value: Red
        /// </summary>
        Red = 2,

        /// <summary>
        /// Enum Yellow for value: Yellow
        /// </summary>
        Yellow = 3,

        /// <summary>
        /// Enum YellowRed for value: YellowRed
        /// </summary>
        YellowRed = 4
    }

    public static class CardTypeValueConverter
    {
        /// <summary>
        /// Compares each member name ordinally and case-sensitively, so "red" or " Red" fails.
        /// value must be non-null, because Equals is called on it.
        /// </summary>
        public static CardType FromString(string value)
        {
            if (value.Equals(CardType.None.ToString()))
                return CardType.None;

            if (value.Equals(CardType.Red.ToString()))
                return CardType.Red;

            if (value.Equals(CardType.Yellow.ToString()))
                return CardType.Yellow;

            if (value.Equals(CardType.YellowRed.ToString()))
                return CardType.YellowRed;

            throw new NotImplementedException($"Could not convert value to type CardType: '{value}'");
        }

        /// <summary>
        /// Uses the same matching as FromString, but an unknown string yields null instead of an
        /// exception.
        /// </summary>
        public static CardType? FromStringOrDefault(string value)
        {
            if (value.Equals(CardType.None.ToString()))
                return CardType.None;

            if (value.Equals(CardType.Red.ToString()))
                return CardType.Red;

            if (value.Equals(CardType.Yellow.ToString()))
                return CardType.Yellow;

            if (value.Equals(CardType.YellowRed.ToString()))
                return CardType.YellowRed;

            return null;
        }

        /// <summary>
        /// Returns the same names FromString accepts, so ToJsonValue followed by FromString gives
        /// back the original member. A value outside the four members throws.
        /// </summary>
        public static string ToJsonValue(CardType value)
        {
            if (value == CardType.None)
                return "None";

            if (value == CardType.Red)
                return "Red";

            if (value == CardType.Yellow)
                return "Yellow";

            if (value == CardType.YellowRed)
                return "YellowRed";

            throw new NotImplementedException($"Value could not be handled: '{value}'");
        }
    }

    public class CardTypeJsonConverter : JsonConverter<CardType>
    {
        /// <summary>
        /// Example: the string "Yellow" reads as CardType.Yellow (3). A JSON null or an unknown
        /// name throws JsonException, and a non-string token makes GetString throw
        /// InvalidOperationException.
        /// </summary>
        public override CardType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var value = reader.GetString();

            var result = value == null ? default : CardTypeValueConverter.FromStringOrDefault(value);
            if (result != null)
                return (CardType) result;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, CardType cardType, JsonSerializerOptions options)
        {
            // Writes the enum name, which matches what Read accepts. An unnamed value such as
            // (CardType)7 is written as the string "7", which Read rejects.
            writer.WriteStringValue(cardType.ToString());
        }
    }

    public class CardTypeNullableJsonConverter : JsonConverter<CardType?>
    {
        /// <summary>
        /// Reading a JSON null throws just as the non-nullable converter does, because a null
        /// string yields no result.
        /// </summary>
        public override CardType? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            var value = reader.GetString();

            var result = value == null ? default : CardTypeValueConverter.FromStringOrDefault(value);
            if (result != null)
                return result;

            throw new JsonException();
        }

        public override void Write(Utf8JsonWriter writer, CardType? cardType, JsonSerializerOptions options)
        {
            // A missing value is written as the string "null" rather than as a JSON null token.
            writer.WriteStringValue(cardType?.ToString() ?? "null");
        }
    }
}
