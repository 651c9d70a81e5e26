using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using norririo.competition.ExternalInterfaces.DradeZa.Model;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Top-level document holding a list of weather readings together with the synchronisation key
    /// fields.
    /// </summary>
    public class WeatherConditionsRoot : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeatherConditionsRoot" /> class.
        /// </summary>
        /// <param name="documentKey">Description of the document to be used to control synchronization. Only relevant to With, Without and None KeyType.</param>
        /// <param name="documentKeyType">Determines whether the document is part of a synchronization document set.</param>
        /// <param name="weatherPoints">weatherPoints.</param>
        [JsonConstructorAttribute]
        public WeatherConditionsRoot(Option<string> documentKey = default, Option<DocumentKeyType?> documentKeyType = default, Option<List<WeatherCondition>> weatherPoints = default)
        {
            // Unset options keep absent fields distinct from fields given as null when the
            // document is written back.
            DocumentKeyOption = documentKey;
            DocumentKeyTypeOption = documentKeyType;
            WeatherPointsOption = weatherPoints;
        }
        

        /// <summary>
        /// Used to track the state of DocumentKeyType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<DocumentKeyType?> DocumentKeyTypeOption { get; private set; }

        /// <summary>
        /// Determines whether the document is part of a synchronization document set. 
        /// </summary>
        [JsonPropertyName("documentKeyType")]
        public DocumentKeyType? DocumentKeyType { get { return this.DocumentKeyTypeOption; } set { this.DocumentKeyTypeOption = new Option<DocumentKeyType?>(value); } }

        /// <summary>
        /// Used to track the state of DocumentKey
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DocumentKeyOption { get; private set; }

        /// <summary>
        /// Description of the document to be used to control synchronization. Only relevant to With, Without and None KeyType.
        /// </summary>
        [JsonPropertyName("documentKey")]
        public string DocumentKey { get { return this.DocumentKeyOption; } set { this.DocumentKeyOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of WeatherPoints
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<WeatherCondition>> WeatherPointsOption { get; private set; }
        
        /// <summary>
        /// Gets or Sets WeatherPoints
        /// </summary>
        [JsonPropertyName("weatherPoints")]
        public List<WeatherCondition> WeatherPoints { get { return this.WeatherPointsOption; } set { this.WeatherPointsOption = new Option<List<WeatherCondition>>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class WeatherConditionsRoot {\n");
            sb.Append("  DocumentKey: ").Append(DocumentKey).Append("\n");
            sb.Append("  DocumentKeyType: ").Append(DocumentKeyType).Append("\n");
            // Prints the list type name, not the readings; use each element's ToString to see the
            // values.
            sb.Append("  WeatherPoints: ").Append(WeatherPoints).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No validation is done here, and the contained weather readings are not validated in
            // turn.
            yield break;
        }
    }
}
