/*
 * Holds points, points before and after, and ranks before and after as strings, plus the nullable
 * flags rankAfterIsEqual and rankBeforeIsEqual. Each is wrapped in an Option so
 * RelatedPtsRankJsonConverter can tell an absent property from one that is present. Values are
 * kept as text and never parsed here. Each plain property reads through its Option, and each
 * setter replaces that Option with a new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Validate returns no results, so nothing here checks that the strings hold numbers.
    /// </summary>
    public class RelatedPtsRank : IValidatableObject
    {
        /// <summary>
        /// All seven parameters have defaults and are stored as passed, without checks. The
        /// converter calls this constructor with one Option per JSON property, in this parameter
        /// order.
        /// </summary>
        [JsonConstructorAttribute]
        public RelatedPtsRank(Option<string> points = default, Option<string> pointsAfter = default, Option<string> pointsBefore = default, Option<string> rankAfter = default, Option<string> rankBefore = default, Option<bool?> rankAfterIsEqual = default, Option<bool?> rankBeforeIsEqual = default)
        {
            PointsOption = points;
            PointsAfterOption = pointsAfter;
            PointsBeforeOption = pointsBefore;
            RankAfterOption = rankAfter;
            RankBeforeOption = rankBefore;
            RankAfterIsEqualOption = rankAfterIsEqual;
            RankBeforeIsEqualOption = rankBeforeIsEqual;
        }

        /// <summary>
        /// Points are text, so any comparison or arithmetic needs parsing by the caller. The
        /// converter reads this value with GetString, so it must arrive as a JSON string such as
        /// "12", not the number 12.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> PointsOption { get; private set; }
        /// <summary>
        /// Gets or Sets Points
        /// </summary>
        [JsonPropertyName("points")]
        public string Points { get { return this.PointsOption; } set { this.PointsOption = new Option<string>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> PointsAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets PointsAfter
        /// </summary>
        [JsonPropertyName("pointsAfter")]
        public string PointsAfter { get { return this.PointsAfterOption; } set { this.PointsAfterOption = new Option<string>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> PointsBeforeOption { get; private set; }
        /// <summary>
        /// Gets or Sets PointsBefore
        /// </summary>
        [JsonPropertyName("pointsBefore")]
        public string PointsBefore { get { return this.PointsBeforeOption; } set { this.PointsBeforeOption = new Option<string>(value); } }

        /// <summary>
        /// RankAfter and RankBefore are also text, so compared as strings, "10" sorts before "9".
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> RankAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankAfter
        /// </summary>
        [JsonPropertyName("rankAfter")]
        public string RankAfter { get { return this.RankAfterOption; } set { this.RankAfterOption = new Option<string>(value); } }

        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<string> RankBeforeOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankBefore
        /// </summary>
        [JsonPropertyName("rankBefore")]
        public string RankBefore { get { return this.RankBeforeOption; } set { this.RankBeforeOption = new Option<string>(value); } }

        /// <summary>
        /// Unlike the string properties, a JSON null for this flag is not stored. The converter
        /// leaves the Option unset, so serializing again leaves the key out instead of writing
        /// null.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<bool?> RankAfterIsEqualOption { get; private set; }
        /// <summary>
        /// Copy infos from before/after for last category to non tied ex-aequo
        /// </summary>
        /// <value>Copy infos from before/after for last category to non tied ex-aequo</value>
        [JsonPropertyName("rankAfterIsEqual")]
        public bool? RankAfterIsEqual { get { return this.RankAfterIsEqualOption; } set { this.RankAfterIsEqualOption = new Option<bool?>(value); } }

        /// <summary>
        /// The same null rule applies here. After assignment through the setter, if the Option
        /// reports IsSet with a null value, WriteProperties writes JSON null.
        /// </summary>
        [JsonIgnore]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Option<bool?> RankBeforeIsEqualOption { get; private set; }
        /// <summary>
        /// Copy infos from before/after for last category to non tied ex-aequo
        /// </summary>
        /// <value>Copy infos from before/after for last category to non tied ex-aequo</value>
        [JsonPropertyName("rankBeforeIsEqual")]
        public bool? RankBeforeIsEqual { get { return this.RankBeforeIsEqualOption; } set { this.RankBeforeIsEqualOption = new Option<bool?>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds readable text for logs. The nullable flags print as True or False, and as
            // nothing when null.
            var stringBuilder = new StringBuilder();
            stringBuilder.Append("class RelatedPtsRank {\n");
            stringBuilder.Append("  Points: ").Append(Points).Append("\n");
            stringBuilder.Append("  PointsAfter: ").Append(PointsAfter).Append("\n");
            stringBuilder.Append("  PointsBefore: ").Append(PointsBefore).Append("\n");
            stringBuilder.Append("  RankAfter: ").Append(RankAfter).Append("\n");
            stringBuilder.Append("  RankBefore: ").Append(RankBefore).Append("\n");
            stringBuilder.Append("  RankAfterIsEqual: ").Append(RankAfterIsEqual).Append("\n");
            stringBuilder.Append("  RankBeforeIsEqual: ").Append(RankBeforeIsEqual).Append("\n");
            stringBuilder.Append("}\n");
            return stringBuilder.ToString();
        }
        
        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // Yields an empty sequence, so validation always succeeds.
            yield break;
        }
    }
}
