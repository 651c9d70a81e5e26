/*
 * Holds up to four related-ranking entries (COMBINED, CUP, RAZA and LEAGUE), each a RelatedPtsRank
 * kept inside an Option so the JSON converter can tell which ones were given. The companion
 * converter's Read walks a JSON object, deserializes whichever of the four keys carry non-null
 * values, and passes the resulting Options to the constructor. The public property setters replace
 * an Option with a new one around the assigned value. Write and WriteProperties check those
 * Options with IsSet and emit only the entries that are set, in a fixed key order. ToString gives
 * a multi-line debug view, and validation never reports an error.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.ComponentModel;

using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// CombinedResultRelatedRankings
    /// </summary>
    public class CombinedResultRelatedRankings : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedResultRelatedRankings" /> class.
        /// </summary>
        /// <param name="cOMBINED">cOMBINED.</param>
        /// <param name="cUP">cUP.</param>
        /// <param name="rAZA">rAZA.</param>
        /// <param name="lEAGUE">lEAGUE.</param>
        [JsonConstructorAttribute]
        public CombinedResultRelatedRankings(Option<RelatedPtsRank> cOMBINED = default, Option<RelatedPtsRank> cUP = default, Option<RelatedPtsRank> rAZA = default, Option<RelatedPtsRank> lEAGUE = default)
        {
            // Each argument is stored exactly as passed, so an Option omitted by the caller stays
            // at its default. The IsSet checks in WriteProperties then decide from it whether the
            // key is written.
            COMBINEDOption = cOMBINED;
            CUPOption = cUP;
            RAZAOption = rAZA;
            LEAGUEOption = lEAGUE;
        }

        /// <summary>
        /// Used to track the state of COMBINED
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RelatedPtsRank> COMBINEDOption { get; private set; }

        /// <summary>
        /// Gets or Sets COMBINED
        /// </summary>
        [JsonPropertyName("COMBINED")]
        public RelatedPtsRank COMBINED { get { return this.COMBINEDOption; } set { this.COMBINEDOption = new(value); } }

        /// <summary>
        /// Used to track the state of CUP
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RelatedPtsRank> CUPOption { get; private set; }

        /// <summary>
        /// Gets or Sets CUP
        /// </summary>
        [JsonPropertyName("CUP")]
        public RelatedPtsRank CUP { get { return this.CUPOption; } set { this.CUPOption = new(value); } }

        /// <summary>
        /// Used to track the state of RAZA
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RelatedPtsRank> RAZAOption { get; private set; }

        /// <summary>
        /// Gets or Sets RAZA
        /// </summary>
        [JsonPropertyName("RAZA")]
        public RelatedPtsRank RAZA { get { return this.RAZAOption; } set { this.RAZAOption = new(value); } }

        /// <summary>
        /// Used to track the state of LEAGUE
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RelatedPtsRank> LEAGUEOption { get; private set; }

        /// <summary>
        /// Gets or Sets LEAGUE
        /// </summary>
        [JsonPropertyName("LEAGUE")]
        public RelatedPtsRank LEAGUE { get { return this.LEAGUEOption; } set { this.LEAGUEOption = new(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // StringBuilder.Append with a null reference adds nothing, so a null entry shows up as
            // its label followed by an empty value.
            StringBuilder sb = new StringBuilder();
            sb.Append("class CombinedResultRelatedRankings {\n");
            sb.Append("  COMBINED: ").Append(COMBINED).Append("\n");
            sb.Append("  CUP: ").Append(CUP).Append("\n");
            sb.Append("  RAZA: ").Append(RAZA).Append("\n");
            sb.Append("  LEAGUE: ").Append(LEAGUE).Append("\n");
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
            // No rules are checked, so validating through IValidatableObject always yields an
            // empty result set for this type.
            yield break;
        }
    }

    /// <summary>
    /// A Json converter for type <see cref="CombinedResultRelatedRankings" />
    /// </summary>
    public class CombinedResultRelatedRankingsJsonConverter : JsonConverter<CombinedResultRelatedRankings>
    {
        /// <summary>
        /// Returns a CombinedResultRelatedRankings from Json object
        /// </summary>
        /// <param name="utf8JsonReader"></param>
        /// <param name="typeToConvert">The <see cref="Type" /> being converted.</param>
        /// <param name="jsonSerializerOptions">The serializer options.</param>
        /// <returns>A <see cref="CombinedResultRelatedRankings" />.</returns>
        public override CombinedResultRelatedRankings Read(ref Utf8JsonReader utf8JsonReader, Type typeToConvert, JsonSerializerOptions jsonSerializerOptions)
        {
            // The starting depth is used both to recognise the matching closing token and to pick
            // out only direct members. For example, a top-level object starts at depth 0, and its
            // own property names sit at depth 1.
            int currentDepth = utf8JsonReader.CurrentDepth;

            // Only an object or array start token is accepted here; a scalar or null at this
            // position raises a JsonException before anything is read.
            if (utf8JsonReader.TokenType != JsonTokenType.StartObject && utf8JsonReader.TokenType != JsonTokenType.StartArray)
            {
                throw new JsonException();
            }

            // The opening token type is remembered so the loop knows whether EndObject or EndArray
            // closes this value.
            JsonTokenType startingTokenType = utf8JsonReader.TokenType;

            // When a key is missing or its value is JSON null, the matching variable keeps this
            // parameterless Option. That value is what reaches the constructor and the later IsSet
            // checks.
            Option<RelatedPtsRank> cOMBINED = new Option<RelatedPtsRank>();
            Option<RelatedPtsRank> cUP = new Option<RelatedPtsRank>();
            Option<RelatedPtsRank> rAZA = new Option<RelatedPtsRank>();
            Option<RelatedPtsRank> lEAGUE = new Option<RelatedPtsRank>();

            while (utf8JsonReader.Read())
            {
                // Stopping only at the same depth keeps end tokens of nested values inside the
                // object from ending the loop early.
                if (startingTokenType == JsonTokenType.StartObject && utf8JsonReader.TokenType == JsonTokenType.EndObject && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                if (startingTokenType == JsonTokenType.StartArray && utf8JsonReader.TokenType == JsonTokenType.EndArray && currentDepth == utf8JsonReader.CurrentDepth)
                    break;

                // The depth test skips property names that belong to nested values. Nested values
                // under unknown keys are not skipped in one step; the loop reads through their
                // tokens and ignores them until it comes back to depth 1.
                if (utf8JsonReader.TokenType == JsonTokenType.PropertyName && currentDepth == utf8JsonReader.CurrentDepth - 1)
                {
                    // Key matching in the switch below is exact and case-sensitive, so "cup" or
                    // "Combined" fall through to default and are ignored.
                    string? propertyName = utf8JsonReader.GetString();
                    // This advances from the property name to the first token of its value, which
                    // the switch cases then inspect.
                    utf8JsonReader.Read();

                    switch (propertyName)
                    {
                        case "COMBINED":
                            // A JSON null is treated the same as an absent key: the Option is left
                            // as initialised instead of being set to null.
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            // Deserialize consumes the whole nested value and leaves the reader on
                            // its last token. The next Read in the loop then moves on to the
                            // following property.
                            cOMBINED = new Option<RelatedPtsRank>(JsonSerializer.Deserialize<RelatedPtsRank>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "CUP":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            cUP = new Option<RelatedPtsRank>(JsonSerializer.Deserialize<RelatedPtsRank>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "RAZA":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            rAZA = new Option<RelatedPtsRank>(JsonSerializer.Deserialize<RelatedPtsRank>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        case "LEAGUE":
                            if (utf8JsonReader.TokenType == JsonTokenType.Null)
                                break;
                            lEAGUE = new Option<RelatedPtsRank>(JsonSerializer.Deserialize<RelatedPtsRank>(ref utf8JsonReader, jsonSerializerOptions));
                            break;
                        default:
                            break;
                    }
                }
            }

            // This rejects any Option that is set but holds null, raising ArgumentNullException
            // instead of building an object with a null entry. The same rule applies to each of
            // the four entries.
            if (cOMBINED.IsSet && cOMBINED.Value == null)
                throw new ArgumentNullException(nameof(cOMBINED), "Property is not nullable for class CombinedResultRelatedRankings.");

            if (cUP.IsSet && cUP.Value == null)
                throw new ArgumentNullException(nameof(cUP), "Property is not nullable for class CombinedResultRelatedRankings.");

            if (rAZA.IsSet && rAZA.Value == null)
                throw new ArgumentNullException(nameof(rAZA), "Property is not nullable for class CombinedResultRelatedRankings.");

            if (lEAGUE.IsSet && lEAGUE.Value == null)
                throw new ArgumentNullException(nameof(lEAGUE), "Property is not nullable for class CombinedResultRelatedRankings.");

            // The Options are handed over unchanged, so which keys were present survives into the
            // object and decides what a later Write emits.
            return new CombinedResultRelatedRankings(cOMBINED, cUP, rAZA, lEAGUE);
        }

        /// <summary>
        /// Serializes a CombinedResultRelatedRankings
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="combinedResultRelatedRankings"></param>
        /// <param name="jsonSerializerOptions"></param>
        public override void Write(Utf8JsonWriter writer, CombinedResultRelatedRankings combinedResultRelatedRankings, JsonSerializerOptions jsonSerializerOptions)
        {
            // Write supplies the surrounding braces; WriteProperties only adds members, so it can
            // also be called while a caller already has an object open.
            writer.WriteStartObject();

            // The four null checks at the top of WriteProperties run before any member is written.
            // A null entry therefore throws after the opening brace has been written but before
            // any property is emitted.
            WriteProperties(writer, combinedResultRelatedRankings, jsonSerializerOptions);
            writer.WriteEndObject();
        }

        /// <summary>
        /// Serializes a CombinedResultRelatedRankings
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="combinedResultRelatedRankings"></param>
        /// <param name="jsonSerializerOptions"></param>
        public void WriteProperties(Utf8JsonWriter writer, CombinedResultRelatedRankings combinedResultRelatedRankings, JsonSerializerOptions jsonSerializerOptions)
        {
            // A property assigned null through its setter is wrapped in a new Option. If that
            // Option reports IsSet, serialization stops here rather than writing "COMBINED": null.
            // CUP, RAZA and LEAGUE below follow the same rule.
            if (combinedResultRelatedRankings.COMBINEDOption.IsSet && combinedResultRelatedRankings.COMBINED == null)
                throw new ArgumentNullException(nameof(combinedResultRelatedRankings.COMBINED), "Property is required for class CombinedResultRelatedRankings.");

            if (combinedResultRelatedRankings.CUPOption.IsSet && combinedResultRelatedRankings.CUP == null)
                throw new ArgumentNullException(nameof(combinedResultRelatedRankings.CUP), "Property is required for class CombinedResultRelatedRankings.");

            if (combinedResultRelatedRankings.RAZAOption.IsSet && combinedResultRelatedRankings.RAZA == null)
                throw new ArgumentNullException(nameof(combinedResultRelatedRankings.RAZA), "Property is required for class CombinedResultRelatedRankings.");

            if (combinedResultRelatedRankings.LEAGUEOption.IsSet && combinedResultRelatedRankings.LEAGUE == null)
                throw new ArgumentNullException(nameof(combinedResultRelatedRankings.LEAGUE), "Property is required for class CombinedResultRelatedRankings.");

            // Unset entries are left out entirely rather than written as null, so a Read of this
            // output followed by another Write keeps the same set of keys. Keys always come out in
            // the order COMBINED, CUP, RAZA, LEAGUE.
            if (combinedResultRelatedRankings.COMBINEDOption.IsSet)
            {
                writer.WritePropertyName("COMBINED");
                // The nested value is serialized with the same options, so any converter
                // registered there for RelatedPtsRank is used.
                JsonSerializer.Serialize(writer, combinedResultRelatedRankings.COMBINED, jsonSerializerOptions);
            }
            if (combinedResultRelatedRankings.CUPOption.IsSet)
            {
                writer.WritePropertyName("CUP");
                JsonSerializer.Serialize(writer, combinedResultRelatedRankings.CUP, jsonSerializerOptions);
            }
            if (combinedResultRelatedRankings.RAZAOption.IsSet)
            {
                writer.WritePropertyName("RAZA");
                JsonSerializer.Serialize(writer, combinedResultRelatedRankings.RAZA, jsonSerializerOptions);
            }
            if (combinedResultRelatedRankings.LEAGUEOption.IsSet)
            {
                writer.WritePropertyName("LEAGUE");
                JsonSerializer.Serialize(writer, combinedResultRelatedRankings.LEAGUE, jsonSerializerOptions);
            }
        }
    }
}
