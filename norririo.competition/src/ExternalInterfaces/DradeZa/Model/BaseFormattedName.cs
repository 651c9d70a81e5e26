/*
 * Holds a short, a regular and a long form of a name, each as an Option<string>, so that a
 * property that was never given can be told apart from one that was assigned. The plain string
 * properties read through and write into those options. Only the string properties carry JSON
 * names; the Option properties are marked JsonIgnore.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Json;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    public class BaseFormattedName : IValidatableObject
    {
        /// <summary>
        /// Marked as the JSON constructor, so when no custom converter handles this type,
        /// System.Text.Json binds shortName, name and longName to these parameters, and omitted
        /// ones keep their default Option.
        /// </summary>
        [JsonConstructorAttribute]
        public BaseFormattedName(Option<string> shortName = default, Option<string> name = default, Option<string> longName = default)
        {
            ShortNameOption = shortName;
            NameOption = name;
            LongNameOption = longName;
        }

        /// <summary>
        /// Hidden from JSON and from editor completion; ShortName is its serialized face. Assigning
        /// ShortName, even to null, replaces this with a newly constructed Option, and reading
        /// ShortName relies on Option's conversion to string.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> ShortNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets ShortName
        /// </summary>
        [JsonPropertyName("shortName")]
        public string ShortName { get { return this.ShortNameOption; } set { this.ShortNameOption = new Option<string>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> NameOption { get; private set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get { return this.NameOption; } set { this.NameOption = new Option<string>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> LongNameOption { get; private set; }

        /// <summary>
        /// Gets or Sets LongName
        /// </summary>
        [JsonPropertyName("longName")]
        public string LongName { get { return this.LongNameOption; } set { this.LongNameOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // A null property appends nothing, so it shows as an empty value after its label.
            var sb = new StringBuilder();
            sb.Append("class BaseFormattedName {\n");
            sb.Append("  ShortName: ").Append(ShortName).Append("\n");
            sb.Append("  Name: ").Append(Name).Append("\n");
            sb.Append("  LongName: ").Append(LongName).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// No validation rules apply; the iterator yields nothing.
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }
}
