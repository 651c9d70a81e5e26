using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model {
    /// <summary>
    /// Model of one timing point on a race course. Code and Name are required when reading and
    /// writing JSON; every other field is wrapped in an Option so "absent" can be told apart from
    /// "present but null".
    /// </summary>
    public class RaceIntermediateInformation : IValidatableObject
    {
        /// <summary>
        /// Used by the serializer and by RaceIntermediateInformationJsonConverter.Read, which
        /// passes the optional fields through as Options so their set or unset state is kept.
        /// </summary>
        [JsonConstructorAttribute]
        public RaceIntermediateInformation(
            string code,
            string name,
            Option<int?> number = default,
            Option<RaceIntermediateType?> type = default,
            Option<int?> numberOfficial = default,
            Option<int?> distance = default,
            Option<bool?> halfway = default,
            Option<bool?> exchange = default)
        {
            // Code and Name are stored as given; null is rejected only by the JSON converter, not
            // here.
            Code = code;
            Name = name;
            NumberOption = number;
            TypeOption = type;
            NumberOfficialOption = numberOfficial;
            DistanceOption = distance;
            HalfwayOption = halfway;
            ExchangeOption = exchange;
        }

        /// <summary>
        /// Leaves every Option unset, so WriteProperties omits all optional fields until their
        /// properties are assigned.
        /// </summary>
        public RaceIntermediateInformation()
        {
        }

        /// <summary>
        /// Backing state for Type. IsSet records whether a value was ever supplied, which decides
        /// whether "type" is written at all.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<RaceIntermediateType?> TypeOption { get; private set; }
        /// <summary>
        /// &lt;summary&gt; Standard or unstandard race
        /// &lt;/summary&gt;
        /// <value>Standard or unstandard race</value>
        [JsonPropertyName("type")]
        public RaceIntermediateType? Type { get { return this.TypeOption; } set { this.TypeOption = new Option<RaceIntermediateType?>(value); } }

        /// <summary>
        /// Gets or Sets Code
        /// </summary>
        [JsonPropertyName("code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// Assigning Number, even to null, marks the Option as set. WriteProperties then reads
        /// Value.Value, so a set null Number fails when serialized.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NumberOption { get; private set; }
        /// <summary>
        /// Intermediate number
        /// </summary>
        /// <value>Intermediate number</value>
        [JsonPropertyName("number")]
        public int? Number { get { return this.NumberOption; } set { this.NumberOption = new Option<int?>(value); } }

        /// <summary>
        /// Unlike Number, a set null here is written as JSON null instead of failing.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> NumberOfficialOption { get; private set; }
        /// <summary>
        /// Intermediate number (only for Start, RoadOfficial, StadiumOfficial, and Finish)
        /// </summary>
        /// <value>Intermediate number (only for Start, RoadOfficial, StadiumOfficial, and Finish)</value>
        [JsonPropertyName("numberOfficial")]
        public int? NumberOfficial { get { return this.NumberOfficialOption; } set { this.NumberOfficialOption = new Option<int?>(value); } }

        /// <summary>
        /// Same rule as Number: a set null Distance fails in WriteProperties, while an unset one is
        /// simply omitted.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> DistanceOption { get; private set; }
        /// <summary>
        /// Reading the property gives null both when the field is unset and when it was set to
        /// null; use DistanceOption to tell them apart.
        /// </summary>
        [JsonPropertyName("distance")]
        public int? Distance { get { return this.DistanceOption; } set { this.DistanceOption = new Option<int?>(value); } }

        /// <summary>
        /// A set null is written as JSON null; an unset value is omitted.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> HalfwayOption { get; private set; }
        /// <summary>
        /// Whether this is between two starting lines
        /// </summary>
        /// <value>Whether this is between two starting lines</value>
        [JsonPropertyName("halfway")]
        public bool? Halfway { get { return this.HalfwayOption; } set { this.HalfwayOption = new Option<bool?>(value); } }

        /// <summary>
        /// Same rule as Halfway: set null becomes JSON null, unset is left out.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> ExchangeOption { get; private set; }
        /// <summary>
        /// Whether this is between two yellow bounds
        /// </summary>
        /// <value>Whether this is between two yellow bounds</value>
        [JsonPropertyName("exchange")]
        public bool? Exchange { get { return this.ExchangeOption; } set { this.ExchangeOption = new Option<bool?>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Null values append as empty text, so an unset field and a null field look the same
            // here.
            StringBuilder sb = new StringBuilder();
            sb.Append("class RaceIntermediateInformation {\n");
            sb.Append("  Code: ").Append(Code).Append("\n");
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("  Number: ").Append(Number).Append("\n");
            sb.Append("  Type: ").Append(Type).Append("\n");
            sb.Append("  NumberOfficial: ").Append(NumberOfficial).Append("\n");
            sb.Append("  Distance: ").Append(Distance).Append("\n");
            sb.Append("  Halfway: ").Append(Halfway).Append("\n");
            sb.Append("  Exchange: ").Append(Exchange).Append("\n");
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
            // No rules are checked here; required and non-null fields are enforced only by the
            // JSON converter.
            yield break;
        }
    }
}
