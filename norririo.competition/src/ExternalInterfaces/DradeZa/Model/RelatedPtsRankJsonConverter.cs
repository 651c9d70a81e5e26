/*
 * Reads and writes RelatedPtsRank as a flat JSON object with five string properties and two
 * boolean ones. It walks tokens the way RecordsRootJsonConverter does: start on an object or a
 * property name, read property names one level deeper, and stop at the matching closing brace.
 * Each value read is wrapped in an Option and passed to the constructor, with no checks
 * afterwards. WriteProperties writes each Option that is set, writing JSON null when the set
 * Option holds no value.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// A Json converter for type <see cref="RelatedPtsRank" />
    /// </summary>
    public class RelatedPtsRankJsonConverter : JsonConverter<RelatedPtsRank>
    {
        /// <summary>
        /// Deserializes json to <see cref="RelatedPtsRank" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override RelatedPtsRank Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // When the object starts at depth d, only property names at d+1 are read, and the
            // closing brace at d ends the loop.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Any other starting token, such as a JSON null or an array, throws JsonException
            // before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.PropertyName)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // A local keeps its default when its property is absent, and that default reaches the
            // constructor unchanged.
            Option<string> points = default;
            Option<string> pointsAfter = default;
            Option<string> pointsBefore = default;
            Option<string> rankAfter = default;
            Option<string> rankBefore = default;
            Option<bool?> rankAfterIsEqual = default;
            Option<bool?> rankBeforeIsEqual = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.PropertyName && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Nested objects under unknown names are read past token by token, because their
                // property names are deeper and fail this depth test.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    var propertyName = utf8JsonReader.GetString();
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "points":
                            // GetString accepts strings and JSON null; a null is stored as a set
                            // Option holding null. A number token such as 12 throws
                            // InvalidOperationException, so the value must arrive quoted, as "12".
                            points = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "pointsAfter":
                            pointsAfter = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "pointsBefore":
                            pointsBefore = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankAfter":
                            rankAfter = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankBefore":
                            rankBefore = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankAfterIsEqual":
                            // A JSON null leaves the flag unset instead of storing null. Any token
                            // that is neither boolean nor null makes GetBoolean throw
                            // InvalidOperationException.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankAfterIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "rankBeforeIsEqual":
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                rankBeforeIsEqual = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        // Unknown properties are ignored.
                        default:
                            break;
                    }
                }
            }

            // No property is required and none is rejected for being null, so an empty object {}
            // yields an instance with every Option at its default.
            return new RelatedPtsRank(points, pointsAfter, pointsBefore, rankAfter, rankBefore, rankAfterIsEqual, rankBeforeIsEqual);
        }

        /// <summary>
        /// Serializes a <see cref="RelatedPtsRank" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="relatedPtsRank"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, RelatedPtsRank relatedPtsRank, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write adds the braces. WriteProperties can also fill an object that a caller has
            // already opened.
            writer.WriteStartObject();

            WriteProperties(writer, relatedPtsRank, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes properties of <see cref="RelatedPtsRank" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="relatedPtsRank"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, RelatedPtsRank relatedPtsRank, JsonSerializerOptions jsonSerializerOptions)
        {
            // A set Option with a value writes the string, a set Option holding null writes JSON
            // null, and an unset Option writes nothing. For example, {"points": null} is written
            // back as {"points":null}, while {"rankAfterIsEqual": null} comes back as {}.
            if (relatedPtsRank.PointsOption.IsSet)
                if (relatedPtsRank.PointsOption.Value != null)
                    writer.WriteString("points", relatedPtsRank.Points);
                else
                    writer.WriteNull("points");

            if (relatedPtsRank.PointsAfterOption.IsSet)
                if (relatedPtsRank.PointsAfterOption.Value != null)
                    writer.WriteString("pointsAfter", relatedPtsRank.PointsAfter);
                else
                    writer.WriteNull("pointsAfter");

            if (relatedPtsRank.PointsBeforeOption.IsSet)
                if (relatedPtsRank.PointsBeforeOption.Value != null)
                    writer.WriteString("pointsBefore", relatedPtsRank.PointsBefore);
                else
                    writer.WriteNull("pointsBefore");

            if (relatedPtsRank.RankAfterOption.IsSet)
                if (relatedPtsRank.RankAfterOption.Value != null)
                    writer.WriteString("rankAfter", relatedPtsRank.RankAfter);
                else
                    writer.WriteNull("rankAfter");

            if (relatedPtsRank.RankBeforeOption.IsSet)
                if (relatedPtsRank.RankBeforeOption.Value != null)
                    writer.WriteString("rankBefore", relatedPtsRank.RankBefore);
                else
                    writer.WriteNull("rankBefore");

            // Value.Value unwraps the Option and then the nullable bool. It runs only after the
            // null check above it, so it is reached only when a value is present.
            if (relatedPtsRank.RankAfterIsEqualOption.IsSet)
                if (relatedPtsRank.RankAfterIsEqualOption.Value != null)
                    writer.WriteBoolean("rankAfterIsEqual", relatedPtsRank.RankAfterIsEqualOption.Value.Value);
                else
                    writer.WriteNull("rankAfterIsEqual");

            if (relatedPtsRank.RankBeforeIsEqualOption.IsSet)
                if (relatedPtsRank.RankBeforeIsEqualOption.Value != null)
                    writer.WriteBoolean("rankBeforeIsEqual", relatedPtsRank.RankBeforeIsEqualOption.Value.Value);
                else
                    writer.WriteNull("rankBeforeIsEqual");
        }
    }
}
