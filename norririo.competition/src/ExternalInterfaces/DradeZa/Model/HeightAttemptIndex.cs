/*
 * Holds a participant id, a round number and an attempt number, each wrapped in an Option that
 * records whether it was ever given. The public properties read through the Option and replace it
 * on assignment, so setting a property, even to null, marks it as given. The converter reads
 * top-level properties into these Options and passes them to the constructor, and on writing it
 * omits ungiven properties and writes explicit nulls for round or attempt when they were set to
 * null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System;


namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Every property is optional; its Option is what records whether it was provided.
    /// </summary>
    public class HeightAttemptIndex : IValidatableObject
    {
        /// <summary>
        /// Each argument defaults to an unset Option, so leaving one out means absent rather than
        /// null.
        /// </summary>
        [JsonConstructorAttribute]
        public HeightAttemptIndex(Option<string> participantId = default, Option<int?> round = default, Option<int?> attempt = default)
        {
            ParticipantIdOption = participantId;
            RoundOption = round;
            AttemptOption = attempt;
        }

        /// <summary>
        /// Used to track the state of class property ParticipantId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ParticipantIdOption { get; private set; }

        /// <summary>
        /// Reading goes through the Option's conversion to string; assigning wraps the value in a
        /// new Option, so even assigning null counts as set.
        /// </summary>
        [JsonPropertyName("participantId")]
        public string ParticipantId { get { return this.ParticipantIdOption; } set { this.ParticipantIdOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of class property Round
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RoundOption { get; private set; }

        [JsonPropertyName("round")]
        public int? Round { get { return this.RoundOption; } set { this.RoundOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of class property Attempt
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> AttemptOption { get; private set; }

        [JsonPropertyName("attempt")]
        public int? Attempt { get { return this.AttemptOption; } set { this.AttemptOption = new Option<int?>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null property appends nothing, so its line ends right after the label.
            StringBuilder sb = new StringBuilder();
            sb.Append("class HeightAttemptIndex {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  Round: ").Append(Round).Append("\n");
            sb.Append("  Attempt: ").Append(Attempt).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are declared, so validation always yields an empty sequence.
            yield break;
        }
    }

    /// <summary>
    /// Uses the same token-scanning approach as the other model converters: only top-level names
    /// are matched, and the loop ends at the matching end token.
    /// </summary>
    public class HeightAttemptIndexJsonConverter : JsonConverter<HeightAttemptIndex>
    {
        public override HeightAttemptIndex Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // Used both to find the matching end token and to keep names from nested values from
            // being treated as top-level properties.
            int currentDepth = utf8JsonReader.CurrentDepth;

            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> participantId = default;
            Option<int?> round = default;
            Option<int?> attempt = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // With the start at depth 0, only names at depth 1 are matched; unknown values are
                // walked through token by token and ignored.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "participantId":
                            // A JSON null yields a set Option holding null, which the check after
                            // the loop rejects.
                            participantId = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "round":
                            // A null round or attempt leaves the Option unset, so after a round
                            // trip it is omitted rather than written as null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            round = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        case "attempt":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            attempt = new Option<int?>(utf8JsonReader.GetInt32());
                            break;
                        default:
                            break;
                    }
                }
            }

            // participantId may be omitted but may not be present as null.
            if (participantId.IsSet && participantId.Value == null)
                throw new ArgumentNullException(nameof(participantId), "Property is not nullable for class HeightAttemptIndex.");

            // All three Options are passed as read, so the model keeps which properties appeared.
            return new HeightAttemptIndex(participantId, round, attempt);
        }

        public override void Write(Utf8JsonWriter writer, HeightAttemptIndex heightAttemptIndex, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, heightAttemptIndex, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, HeightAttemptIndex heightAttemptIndex, JsonSerializerOptions jsonSerializerOptions)
        {
            // The check runs before any property is written, so a failure emits none of them.
            if (heightAttemptIndex.ParticipantIdOption.IsSet && heightAttemptIndex.ParticipantId == null)
                throw new ArgumentNullException(nameof(heightAttemptIndex.ParticipantId), "Property is required for class HeightAttemptIndex.");

            if (heightAttemptIndex.ParticipantIdOption.IsSet)
                writer.WriteString("participantId", heightAttemptIndex.ParticipantId);

            // A round assigned null through the property is set, so it is written as an explicit
            // null; an unset round is left out.
            if (heightAttemptIndex.RoundOption.IsSet)
                if (heightAttemptIndex.RoundOption.Value != null)
                    writer.WriteNumber("round", heightAttemptIndex.RoundOption.Value.Value);
                else
                    writer.WriteNull("round");

            if (heightAttemptIndex.AttemptOption.IsSet)
                if (heightAttemptIndex.AttemptOption.Value != null)
                    writer.WriteNumber("attempt", heightAttemptIndex.AttemptOption.Value.Value);
                else
                    writer.WriteNull("attempt");
        }
    }
}
