/*
 * Carries a phase code and a list of qualification flags, together with a System.Text.Json
 * converter for them. Each value is kept as an Option so that a field that was never given can be
 * told apart from one that was given. Read gathers the two values from the properties directly
 * inside one JSON object. Write emits only the values whose option is set. Assigning through a
 * plain property always marks its option as set, even when the value is null, and Write then
 * throws for that null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Each value is stored once, in its Option property; the plain property with the JSON name
    /// reads and writes through that Option.
    /// </summary>
    public class AdvancePhaseInformation : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancePhaseInformation" /> class.
        /// </summary>
        /// <param name="code">The phase code. (optional)</param>
        /// <param name="qualFlags">The qualification flags. (optional)</param>
        [JsonConstructor]
        public AdvancePhaseInformation(
            Option<string> code = default(Option<string>),
            Option<List<string>> qualFlags = default(Option<List<string>>)
        )
        {
            // The default arguments give unset options, so an instance built without arguments
            // writes an empty object.
            CodeOption = code;
            QualFlagsOption = qualFlags;
        }
        
        /// <summary>
        /// The phase code.
        /// </summary>
        /// <value>The phase code.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> CodeOption { get; private set; }

        /// <summary>
        /// The phase code.
        /// </summary>
        /// <value>The phase code.</value>
        [JsonPropertyName("code")]
        public string Code
        {
            // An unset option converts to its default value, so this returns null when no code was
            // given.
            get { return this.CodeOption; }
            // Any assignment marks the option as set, including an assignment of null.
            set { this.CodeOption = new Option<string>(value); }
        }

        /// <summary>
        /// The qualification flags.
        /// </summary>
        /// <value>The qualification flags.</value>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> QualFlagsOption { get; private set; }

        /// <summary>
        /// The qualification flags.
        /// </summary>
        /// <value>The qualification flags.</value>
        [JsonPropertyName("qualFlags")]
        public List<string> QualFlags
        {
            // The getter works the same way as Code's: an unset option yields null.
            get { return this.QualFlagsOption; }
            set { this.QualFlagsOption = new Option<List<string>>(value); }
        }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class AdvancePhaseInformation {\n");
            sb.Append("  Code: ").Append(this.Code).Append("\n");
            sb.Append("  QualFlags: ").Append(this.QualFlags).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        #region Implementation of IValidatableObject

        /// <summary>
        /// Determines whether the specified object is valid.
        /// </summary>
        /// <param name="validationContext">The validation context.</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rules are checked, so validation always reports success.
            yield break;
        }
        #endregion Implementation of IValidatableObject
    }
    public class AdvancePhaseInformationJsonConverter : JsonConverter<AdvancePhaseInformation>
    {
        public override AdvancePhaseInformation Read(ref Utf8JsonReader utf8JsonReader,
            Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth lets the loop stop at the matching end token and pick up only the
            // properties directly inside this object.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object start or an array start is accepted; a reader placed on any other
            // token throws JsonException.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
                throw new JsonException();

            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            Option<string> code = default;
            Option<List<string>> qualFlags = default;

            while (utf8JsonReader.Read())
            {
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // A property of this object sits one level below the start token. For example,
                // with the start token at depth 0, its own property names are read at depth 1,
                // while the names of nested objects are at depth 2 and are skipped.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    string propertyName = utf8JsonReader.GetString();
                    // This moves the reader onto the value token before the value is read.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "code":
                            // GetString returns null for a JSON null token, so "code": null gives
                            // an option that is set and holds null, which is rejected after the
                            // loop.
                            code = new Option<string>(utf8JsonReader.GetString());
                            break;
                        case "qualFlags":
                            // A null qualFlags value is skipped and stays unset, unlike a null
                            // code. Deserialize leaves the reader on the list's closing token.
                            if (utf8JsonReader.TokenType != JsonTokenType.Null)
                                qualFlags = new Option<List<string>>(JsonSerializer.Deserialize<List<string>>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        // Unknown names are ignored. If their values are objects or arrays, the
                        // loop steps through those tokens, and the depth check keeps nested names
                        // from matching.
                        default:
                            break;
                    }
                }
            }

            // This rejects a property that was present but null, while an absent property passes.
            if (code.IsSet && code.Value == null)
                throw new ArgumentNullException(nameof(code), "Property is not nullable for class AdvancePhaseInformation.");

            if (qualFlags.IsSet && qualFlags.Value == null)
                throw new ArgumentNullException(nameof(qualFlags), "Property is not nullable for class AdvancePhaseInformation.");

            return new AdvancePhaseInformation(
                code,
                qualFlags
            );
        }

        /// <summary>
        /// Write opens and closes the object around the properties. WriteProperties can also be
        /// called alone, to add the same properties to an object the caller has already opened.
        /// </summary>
        public override void Write(Utf8JsonWriter writer, AdvancePhaseInformation advancePhaseInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            writer.WriteStartObject();

            WriteProperties(writer, advancePhaseInformation, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        public void WriteProperties(Utf8JsonWriter writer, AdvancePhaseInformation advancePhaseInformation, JsonSerializerOptions jsonSerializerOptions)
        {
            // A property set to null through its setter counts as set, so this throws instead of
            // writing null.
            if (advancePhaseInformation.CodeOption.IsSet && advancePhaseInformation.Code == null)
                throw new ArgumentNullException(nameof(advancePhaseInformation.Code), "Property is required for class AdvancePhaseInformation.");

            if (advancePhaseInformation.QualFlagsOption.IsSet && advancePhaseInformation.QualFlags == null)
                throw new ArgumentNullException(nameof(advancePhaseInformation.QualFlags), "Property is required for class AdvancePhaseInformation.");

            // Unset options are left out entirely, so the output holds none, one or both
            // properties.
            if (advancePhaseInformation.CodeOption.IsSet)
                writer.WriteString("code", advancePhaseInformation.Code);

            if (advancePhaseInformation.QualFlagsOption.IsSet)
            {
                writer.WritePropertyName("qualFlags");
                JsonSerializer.Serialize(writer, advancePhaseInformation.QualFlags, jsonSerializerOptions);
            }
        }
    }
}
