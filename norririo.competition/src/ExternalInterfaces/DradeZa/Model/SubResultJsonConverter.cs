/*
 * Converts SubResult to and from JSON with System.Text.Json, using Option wrappers to keep a
 * property that was absent apart from one sent as an explicit null. Read walks the tokens of one
 * object, collects each known property into a local Option, checks the three integer properties
 * that may not be null, and builds the result through the SubResult constructor so the Option
 * states carry over. Write opens and closes the object and leaves the body to WriteProperties,
 * which emits only properties whose Option is set. Callers that already hold an open object can
 * call WriteProperties on its own to add these fields to it.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// A Json Converter for type SubResult
    /// </summary>
    public class SubResultJsonConverter : JsonConverter<SubResult>
    {
        /// <summary>
        /// Deserializes json to <see cref="SubResult" />
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert"></param>
        /// <param name="jsonSerializerOptions"></param>
        /// <returns></returns>
        public override SubResult Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The depth of the starting token is the reference point for every later check: this
            // object's own property names sit exactly one level deeper, and its closing brace sits
            // at this same depth.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Two entry points are accepted: the reader placed on the object's opening brace, or
            // on a property name when the fields are read inline from an enclosing object.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.PropertyName)
                throw new JsonException();

            // Stored because the stopping rule depends on how reading began, while the reader's
            // token changes on every Read.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // Each local starts unset, so a property missing from the JSON stays missing on the
            // built object and is not written back out later.
            Option<int?> resultNo = default;
            Option<string> result = default;
            Option<string> resultWind = default;
            Option<string> irm = default;
            Option<string> diff = default;
            Option<int?> move = default;
            Option<string> points = default;
            Option<string> rank = default;
            Option<int?> rankOrder = default;
            Option<string> rankAfter = default;
            Option<bool?> tieRankAfter = default;
            Option<int?> displayOrderAfter = default;
            Option<string> pointsAfter = default;

            // Example: reading {"resultNo": 3, "extra": {"rank": "x"}} from depth 0, "resultNo" is
            // at depth 1 and is stored, "extra" is at depth 1 but unknown, and the nested "rank"
            // is at depth 2, so it is skipped and rank stays unset.
            while (utf8JsonReader.Read())
            {
                // Ends at the closing brace that matches the opening one, not at the end of a
                // nested object.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // When reading began on a property name, meeting another name at the starting
                // depth marks where this object's fields stop.
                if (startingTokenType == JsonTokenType.PropertyName && utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // Only direct properties of this object are handled; names at deeper levels belong
                // to nested values and fall through.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // Moves from the property name to its value token, which each case then reads.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "resultNo":
                            // A JSON null skips the assignment and goes on to the next token, so
                            // the Option stays unset and the property is left out, not stored as
                            // null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // GetInt32 throws for a non-numeric token or a number outside the
                            // Int32 range, which aborts the whole read.
                            resultNo = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "result":
                            // GetString returns null for a JSON null token, so string properties
                            // keep an explicit null as a set Option with a null value, and Write
                            // later emits null for them.
                            result = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "resultWind":
                            resultWind = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "irm":
                            irm = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "diff":
                            diff = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "move":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            move = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "points":
                            points = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rank":
                            rank = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "rankOrder":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            rankOrder = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "rankAfter":
                            rankAfter = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "tieRankAfter":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            // GetBoolean accepts only true or false tokens and throws for anything
                            // else.
                            tieRankAfter = new Option<bool?>(utf8JsonReader.GetBoolean());
                            break;
                        case "displayOrderAfter":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                continue;

                            displayOrderAfter = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "pointsAfter":
                            pointsAfter = new Option<string>(utf8JsonReader.GetString());
                            break;
                        // Unknown names are ignored; any object or array value they carry is
                        // passed over by the depth checks on later loop passes.
                        default:
                            break;
                    }
                }
            }

            // These three integers must hold a number whenever they are set, because
            // WriteProperties reads their value without a null check.
            if (resultNo.IsSet && resultNo.Value == null)
                throw new ArgumentNullException(nameof(resultNo), "Property is not nullable for class SubResult.");

            if (rankOrder.IsSet && rankOrder.Value == null)
                throw new ArgumentNullException(nameof(rankOrder), "Property is not nullable for class SubResult.");

            if (displayOrderAfter.IsSet && displayOrderAfter.Value == null)
                throw new ArgumentNullException(nameof(displayOrderAfter), "Property is not nullable for class SubResult.");

            // Passing the Options, not plain values, keeps the set or unset state of each property
            // on the new object.
            return new SubResult(resultNo, result, resultWind, irm, diff, move, points, rank, rankOrder, rankAfter, tieRankAfter, displayOrderAfter, pointsAfter);
        }

        /// <summary>
        /// Serializes a <see cref="SubResult" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="subResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, SubResult subResult, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            // Everything between the braces is written by WriteProperties, so the Write and inline
            // forms share one field layout.
            WriteProperties(writer, subResult, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes the properties of <see cref="SubResult" />
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="subResult"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, SubResult subResult, JsonSerializerOptions jsonSerializerOptions)
        {

            // Set with a null value, this would throw InvalidOperationException when the
            // nullable's Value is read; the same holds for rankOrder and displayOrderAfter.
            if (subResult.ResultNoOption.IsSet)
                writer.WriteNumber("resultNo", subResult.ResultNoOption.Value!.Value!);

            // Unset properties are left out entirely, while set properties holding null are
            // written as JSON null, mirroring what Read stores.
            if (subResult.ResultOption.IsSet)
                if (subResult.ResultOption.Value != null)
                    writer.WriteString("result", subResult.Result);
                else
                    writer.WriteNull("result");

            if (subResult.ResultWindOption.IsSet)
                if (subResult.ResultWindOption.Value != null)
                    writer.WriteString("resultWind", subResult.ResultWind);
                else
                    writer.WriteNull("resultWind");

            if (subResult.IrmOption.IsSet)
                if (subResult.IrmOption.Value != null)
                    writer.WriteString("irm", subResult.Irm);
                else
                    writer.WriteNull("irm");

            if (subResult.DiffOption.IsSet)
                if (subResult.DiffOption.Value != null)
                    writer.WriteString("diff", subResult.Diff);
                else
                    writer.WriteNull("diff");

            // Unlike the three checked integers, move is null-tested first, so a set null is
            // written as JSON null.
            if (subResult.MoveOption.IsSet)
                if (subResult.MoveOption.Value != null)
                    writer.WriteNumber("move", subResult.MoveOption.Value!.Value);
                else
                    writer.WriteNull("move");

            if (subResult.PointsOption.IsSet)
                if (subResult.PointsOption.Value != null)
                    writer.WriteString("points", subResult.Points);
                else
                    writer.WriteNull("points");

            if (subResult.RankOption.IsSet)
                if (subResult.RankOption.Value != null)
                    writer.WriteString("rank", subResult.Rank);
                else
                    writer.WriteNull("rank");

            if (subResult.RankOrderOption.IsSet)
                writer.WriteNumber("rankOrder", subResult.RankOrderOption.Value!.Value!);

            if (subResult.RankAfterOption.IsSet)
                if (subResult.RankAfterOption.Value != null)
                    writer.WriteString("rankAfter", subResult.RankAfter);
                else
                    writer.WriteNull("rankAfter");

            // The boolean follows the same three-way rule: omitted when unset, null when set to
            // null, and true or false otherwise.
            if (subResult.TieRankAfterOption.IsSet)
                if (subResult.TieRankAfterOption.Value != null)
                    writer.WriteBoolean("tieRankAfter", subResult.TieRankAfterOption.Value!.Value);
                else
                    writer.WriteNull("tieRankAfter");

            if (subResult.DisplayOrderAfterOption.IsSet)
                writer.WriteNumber("displayOrderAfter", subResult.DisplayOrderAfterOption.Value!.Value!);

            if (subResult.PointsAfterOption.IsSet)
                if (subResult.PointsAfterOption.Value != null)
                    writer.WriteString("pointsAfter", subResult.PointsAfter);
                else
                    writer.WriteNull("pointsAfter");
        }
    }
}
