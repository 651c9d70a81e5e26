using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// The result of a sub event
    /// </summary>
    public class SubResult : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SubResult" /> class.
        /// </summary>
        /// <param name="resultNo">The number of the result.</param>
        /// <param name="result">The result.</param>
        /// <param name="resultWind">The result wind.</param>
        /// <param name="irm">The irm.</param>
        /// <param name="diff">The result difference.</param>
        /// <param name="move">The move.</param>
        /// <param name="points">The points.</param>
        /// <param name="rank">The rank.</param>
        /// <param name="rankOrder">The rank order.</param>
        /// <param name="rankAfter">The rank afterwards.</param>
        /// <param name="tieRankAfter">The tie rank afterwards.</param>
        /// <param name="displayOrderAfter">The display order afterwards.</param>
        /// <param name="pointsAfter">The points afterwards.</param>
        [JsonConstructor]
        public SubResult(Option<int?> resultNo = default, Option<string> result = default, Option<string> resultWind = default, Option<string> irm = default, Option<string> diff = default, Option<int?> move = default, Option<string> points = default, Option<string> rank = default, Option<int?> rankOrder = default, Option<string> rankAfter = default, Option<bool?> tieRankAfter = default, Option<int?> displayOrderAfter = default, Option<string> pointsAfter = default)
        {
            // Each parameter defaults to an unset Option, so a field not passed in stays unset and
            // the converter leaves it out of the JSON. This differs from passing an Option that
            // holds null.
            ResultNoOption = resultNo;
            ResultOption = result;
            ResultWindOption = resultWind;
            IrmOption = irm;
            DiffOption = diff;
            MoveOption = move;
            PointsOption = points;
            RankOption = rank;
            RankOrderOption = rankOrder;
            RankAfterOption = rankAfter;
            TieRankAfterOption = tieRankAfter;
            DisplayOrderAfterOption = displayOrderAfter;
            // Assigning the Option fields directly, not the plain properties, keeps the unset
            // state. The property setters always wrap their value as set, even when it is null.
            PointsAfterOption = pointsAfter;
        }

        /// <summary>
        /// Used to track the state of ResultNo
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> ResultNoOption { get; private set; }
        /// <summary>
        /// Gets or Sets ResultNo
        /// </summary>
        [JsonPropertyName("resultNo")]
        public int? ResultNo { get { return this.ResultNoOption; } set { this.ResultNoOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of Result
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultOption { get; private set; }
        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [JsonPropertyName("result")]
        public string Result { get { return this.ResultOption; } set { this.ResultOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of ResultWind
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultWindOption { get; private set; }
        /// <summary>
        /// Gets or Sets ResultWind
        /// </summary>
        [JsonPropertyName("resultWind")]
        public string ResultWind { get { return this.ResultWindOption; } set { this.ResultWindOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Irm
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IrmOption { get; private set; }
        /// <summary>
        /// Gets or Sets Irm
        /// </summary>
        [JsonPropertyName("irm")]
        public string Irm { get { return this.IrmOption; } set { this.IrmOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Diff
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DiffOption { get; private set; }
        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
        [JsonPropertyName("diff")]
        public string Diff { get { return this.DiffOption; } set { this.DiffOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Move
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> MoveOption { get; private set; }
        /// <summary>
        /// Gets or Sets Move
        /// </summary>
        [JsonPropertyName("move")]
        public int? Move { get { return this.MoveOption; } set { this.MoveOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of Points
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PointsOption { get; private set; }
        /// <summary>
        /// Gets or Sets Points
        /// </summary>
        [JsonPropertyName("points")]
        public string Points { get { return this.PointsOption; } set { this.PointsOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of Rank
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankOption { get; private set; }
        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [JsonPropertyName("rank")]
        public string Rank { get { return this.RankOption; } set { this.RankOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of RankOrder
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RankOrderOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [JsonPropertyName("rankOrder")]
        public int? RankOrder { get { return this.RankOrderOption; } set { this.RankOrderOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of RankAfter
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets RankAfter
        /// </summary>
        [JsonPropertyName("rankAfter")]
        public string RankAfter { get { return this.RankAfterOption; } set { this.RankAfterOption = new Option<string>(value); } }

        /// <summary>
        /// Used to track the state of TieRankAfter
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> TieRankAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets TieRankAfter
        /// </summary>
        [JsonPropertyName("tieRankAfter")]
        public bool? TieRankAfter { get { return this.TieRankAfterOption; } set { this.TieRankAfterOption = new Option<bool?>(value); } }

        /// <summary>
        /// Used to track the state of DisplayOrderAfter
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> DisplayOrderAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets DisplayOrderAfter
        /// </summary>
        [JsonPropertyName("displayOrderAfter")]
        public int? DisplayOrderAfter { get { return this.DisplayOrderAfterOption; } set { this.DisplayOrderAfterOption = new Option<int?>(value); } }

        /// <summary>
        /// Used to track the state of PointsAfter
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PointsAfterOption { get; private set; }
        /// <summary>
        /// Gets or Sets PointsAfter
        /// </summary>
        [JsonPropertyName("pointsAfter")]
        public string PointsAfter { get { return this.PointsAfterOption; } set { this.PointsAfterOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Unset and null fields both print as an empty value after the label, so this text
            // can't tell a missing field from one set to null.
            StringBuilder sb = new StringBuilder();
            sb.Append("class SubResult {\n");
            // The nullable values are appended through their plain properties, which read back out
            // of the Option fields. A null int or bool appends nothing.
            sb.Append("  ResultNo: ").Append(ResultNo).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  ResultWind: ").Append(ResultWind).Append("\n");
            sb.Append("  Irm: ").Append(Irm).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  Move: ").Append(Move).Append("\n");
            sb.Append("  Points: ").Append(Points).Append("\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  RankAfter: ").Append(RankAfter).Append("\n");
            // A bool appends as "True" or "False", the .NET form, not the lowercase JSON form.
            sb.Append("  TieRankAfter: ").Append(TieRankAfter).Append("\n");
            sb.Append("  DisplayOrderAfter: ").Append(DisplayOrderAfter).Append("\n");
            sb.Append("  PointsAfter: ").Append(PointsAfter).Append("\n");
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
            // No rules are checked here, so validation always passes. The only null checks on
            // resultNo, rankOrder and displayOrderAfter happen in the converter's Read.
            yield break;
        }
    }
}
