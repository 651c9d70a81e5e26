using System;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DateTime=System.DateTime;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Lives in the model namespace and carries one height for one athlete. Every member except
    /// Height, Attempts and ResultAfterRound is kept in a Client.Option wrapper so the model can
    /// tell a member that was never set apart from one that was set to null.
    /// </summary>
    public class HeightRound : IValidatableObject
    {
        /// <summary>
        /// System.Text.Json builds instances through this constructor and matches each JSON
        /// property to a parameter by name. Renaming a parameter without renaming its JSON name
        /// breaks that binding for the property.
        /// </summary>
        [JsonConstructor]
        public HeightRound(string height, string attempts, string resultAfterRound, Client.Option<int?> round = default, Client.Option<CombinedResultRelatedRankings> relatedRankings = default, Client.Option<string> rankAfterRound = default, Client.Option<bool?> tieRankAfterRound = default, Client.Option<int?> displayOrderAfterRound = default, Client.Option<List<string>> rankBeforeAttempt = default, Client.Option<List<bool>> tieRankBeforeAttempt = default, Client.Option<List<string>> rankAfterAttempt = default, Client.Option<List<bool>> tieRankAfterAttempt = default, Client.Option<string> recordFlagsRound = default, Client.Option<List<string>> recordFlagsBeforeAttempt = default, Client.Option<List<string>> recordFlagsAfterAttempt = default, Client.Option<List<string>> startTimestamp = default, Client.Option<List<string>> endTimestamp = default)
        {
            // The three required values are stored as given. Nothing here rejects null or empty
            // strings.
            Height = height;
            Attempts = attempts;
            ResultAfterRound = resultAfterRound;
            // The optional values are stored as the wrappers were passed in. A parameter left at
            // default keeps default(Client.Option<T>), which the property setters never produce.
            RoundOption = round;
            RelatedRankingsOption = relatedRankings;
            RankAfterRoundOption = rankAfterRound;
            TieRankAfterRoundOption = tieRankAfterRound;
            DisplayOrderAfterRoundOption = displayOrderAfterRound;
            RankBeforeAttemptOption = rankBeforeAttempt;
            TieRankBeforeAttemptOption = tieRankBeforeAttempt;
            RankAfterAttemptOption = rankAfterAttempt;
            TieRankAfterAttemptOption = tieRankAfterAttempt;
            RecordFlagsRoundOption = recordFlagsRound;
            RecordFlagsBeforeAttemptOption = recordFlagsBeforeAttempt;
            RecordFlagsAfterAttemptOption = recordFlagsAfterAttempt;
            StartTimestampOption = startTimestamp;
            EndTimestampOption = endTimestamp;
        }

        /// <summary>
        /// The identifier of the height.
        /// </summary>
        /// <value>The identifier of the height.</value>
        [JsonPropertyName("height")]
        public string Height { get; set; }

        /// <summary>
        /// Attempts of the athlete at the height. Each attempt can be one of:  x - a failed attempt  - - a skipped attempt  o - a successful attempt 
        /// </summary>
        /// <value>Attempts of the athlete at the height. Each attempt can be one of:  x - a failed attempt  - - a skipped attempt  o - a successful attempt </value>
        [JsonPropertyName("attempts")]
        public string Attempts { get; set; }

        /// <summary>
        /// The athlete's intermediate result after making all these attempts.
        /// </summary>
        /// <value>The athlete's intermediate result after making all these attempts.</value>
        [JsonPropertyName("resultAfterRound")]
        public string ResultAfterRound { get; set; }

        /// <summary>
        /// Each Option property carries JsonIgnore so only the plain property of the same name
        /// reaches the JSON and the value is not written twice. The private setter means callers
        /// change it only through that plain property or the constructor.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<int?> RoundOption { get; private set; }

        /// <summary>
        /// The round in which this height was jumped.
        /// </summary>
        /// <value>The round in which this height was jumped.</value>
        [JsonPropertyName("round")]
        public int? Round { get { return this.RoundOption; } set { this.RoundOption = new Client.Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<CombinedResultRelatedRankings> RelatedRankingsOption { get; private set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [JsonPropertyName("relatedRankings")]
        public CombinedResultRelatedRankings RelatedRankings { get { return this.RelatedRankingsOption; } set { this.RelatedRankingsOption = new Client.Option<CombinedResultRelatedRankings>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<string> RankAfterRoundOption { get; private set; }

        /// <summary>
        /// The athlete's intermediate rank after having jumped at this height.
        /// </summary>
        /// <value>The athlete's intermediate rank after having jumped at this height.</value>
        [JsonPropertyName("rankAfterRound")]
        public string RankAfterRound { get { return this.RankAfterRoundOption; } set { this.RankAfterRoundOption = new Client.Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<bool?> TieRankAfterRoundOption { get; private set; }

        /// <summary>
        /// Boolean flag that marks whether the intermediate rank is tied with higher or lower ranked athletes.
        /// </summary>
        /// <value>Boolean flag that marks whether the intermediate rank is tied with higher or lower ranked athletes.</value>
        [JsonPropertyName("tieRankAfterRound")]
        public bool? TieRankAfterRound { get { return this.TieRankAfterRoundOption; } set { this.TieRankAfterRoundOption = new Client.Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<int?> DisplayOrderAfterRoundOption { get; private set; }

        /// <summary>
        /// The display order of the athlete after this round.
        /// </summary>
        /// <value>The display order of the athlete after this round.</value>
        [JsonPropertyName("displayOrderAfterRound")]
        public int? DisplayOrderAfterRound { get { return this.DisplayOrderAfterRoundOption; } set { this.DisplayOrderAfterRoundOption = new Client.Option<int?>(value); } }

        /// <summary>
        /// The per-attempt lists are held by reference in the wrapper. Changing the list after
        /// assignment changes what this object reports.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> RankBeforeAttemptOption { get; private set; }

        /// <summary>
        /// The athlete's intermediate rank before a particular attempt at this height. The list has entries for all attempts at this height.
        /// </summary>
        /// <value>The athlete&#39;s intermediate rank before a particular attempt at this height. The list has entries for all attempts at this height.</value>
        [JsonPropertyName("rankBeforeAttempt")]
        public List<string> RankBeforeAttempt { get { return this.RankBeforeAttemptOption; } set { this.RankBeforeAttemptOption = new Client.Option<List<string>>(value); } }

        /// <summary>
        /// Ties are kept in a separate list from RankBeforeAttempt. Entry i of each list refers to
        /// the same attempt, so both lists must be changed together.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<bool>> TieRankBeforeAttemptOption { get; private set; }

        /// <summary>
        /// A list of booleans that mark whether the intermediate rank is tied with higher or lower ranked athletes before a particular attempt at this height. The list has entries for all attempts at this height. 
        /// </summary>
        /// <value>A list of booleans that mark whether the intermediate rank is tied with higher or lower ranked athletes before a particular attempt at this height. The list has entries for all attempts at this height. </value>
        [JsonPropertyName("tieRankBeforeAttempt")]
        public List<bool> TieRankBeforeAttempt { get { return this.TieRankBeforeAttemptOption; } set { this.TieRankBeforeAttemptOption = new Client.Option<List<bool>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> RankAfterAttemptOption { get; private set; }

        /// <summary>
        /// The athlete's intermediate rank after a particular attempt at this height. The list has entries for all attempts at this height.
        /// </summary>
        /// <value>The athlete&#39;s intermediate rank after a particular attempt at this height. The list has entries for all attempts at this height.</value>
        [JsonPropertyName("rankAfterAttempt")]
        public List<string> RankAfterAttempt { get { return this.RankAfterAttemptOption; } set { this.RankAfterAttemptOption = new Client.Option<List<string>>(value); } }

        /// <summary>
        /// Entry i pairs with entry i of RankAfterAttempt. Both lists follow the attempt order of
        /// the Attempts string.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<bool>> TieRankAfterAttemptOption { get; private set; }

        /// <summary>
        /// A list of booleans that mark whether the intermediate rank is tied with higher or lower ranked athletes after a particular attempt at this height. The list has entries for all attempts at this height. 
        /// </summary>
        /// <value>A list of booleans that mark whether the intermediate rank is tied with higher or lower ranked athletes after a particular attempt at this height. The list has entries for all attempts at this height. </value>
        [JsonPropertyName("tieRankAfterAttempt")]
        public List<bool> TieRankAfterAttempt { get { return this.TieRankAfterAttemptOption; } set { this.TieRankAfterAttemptOption = new Client.Option<List<bool>>(value); } }

        /// <summary>
        /// Unlike the per-attempt record lists below, this holds a single string for the whole
        /// height.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<string> RecordFlagsRoundOption { get; private set; }

        /// <summary>
        /// Flags that comprise any record or records achieved by the athlete by making all these attempts.
        /// </summary>
        /// <value>Flags that comprise any record or records achieved by the athlete by making all these attempts.</value>
        [JsonPropertyName("recordFlagsRound")]
        public string RecordFlagsRound { get { return this.RecordFlagsRoundOption; } set { this.RecordFlagsRoundOption = new Client.Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> RecordFlagsBeforeAttemptOption { get; private set; }

        /// <summary>
        /// A list of any record or records achieved by the athlete before a particular attempt at this height. The list has entries for all attempts at this height.
        /// </summary>
        /// <value>A list of any record or records achieved by the athlete before a particular attempt at this height. The list has entries for all attempts at this height.</value>
        [JsonPropertyName("recordFlagsBeforeAttempt")]
        public List<string> RecordFlagsBeforeAttempt { get { return this.RecordFlagsBeforeAttemptOption; } set { this.RecordFlagsBeforeAttemptOption = new Client.Option<List<string>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> RecordFlagsAfterAttemptOption { get; private set; }

        /// <summary>
        /// Records that the athlete achieved after a particular attempt at this height. The list has entries for all attempts at this height.
        /// </summary>
        /// <value>Records that the athlete achieved after a particular attempt at this height. The list has entries for all attempts at this height.</value>
        [JsonPropertyName("recordFlagsAfterAttempt")]
        public List<string> RecordFlagsAfterAttempt { get { return this.RecordFlagsAfterAttemptOption; } set { this.RecordFlagsAfterAttemptOption = new Client.Option<List<string>>(value); } }

        /// <summary>
        /// Timestamps stay strings as received, and no date parsing happens in this model.
        /// StartTimestamp and EndTimestamp are separate lists paired by position.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> StartTimestampOption { get; private set; }

        /// <summary>
        /// The start timestamps of attempts made by the athlete at a particular height. 
        /// </summary>
        /// <value>The start timestamps of attempts made by the athlete at a particular height. </value>
        [JsonPropertyName("startTimestamp")]
        public List<string> StartTimestamp { get { return this.StartTimestampOption; } set { this.StartTimestampOption = new Client.Option<List<string>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Client.Option<List<string>> EndTimestampOption { get; private set; }

        /// <summary>
        /// The end timestamps of attempts made by the athlete at a particular height. 
        /// </summary>
        /// <value>The end timestamps of attempts made by the athlete at a particular height. </value>
        [JsonPropertyName("endTimestamp")]
        public List<string> EndTimestamp { get { return this.EndTimestampOption; } set { this.EndTimestampOption = new Client.Option<List<string>>(value); } }



        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Lists are appended through List<T>.ToString, which prints the type name rather than
            // the items. A null value appends nothing, so unset and null members both show an
            // empty value.
            StringBuilder sb = new StringBuilder();
            // Each member goes on its own line, in declaration order, inside a "class HeightRound
            // { ... }" block.
            sb.Append("class HeightRound {\n");
            sb.Append("  Height: ").Append(Height).Append("\n");
            sb.Append("  Attempts: ").Append(Attempts).Append("\n");
            sb.Append("  ResultAfterRound: ").Append(ResultAfterRound).Append("\n");
            sb.Append("  Round: ").Append(Round).Append("\n");
            sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
            sb.Append("  RankAfterRound: ").Append(RankAfterRound).Append("\n");
            sb.Append("  TieRankAfterRound: ").Append(TieRankAfterRound).Append("\n");
            sb.Append("  DisplayOrderAfterRound: ").Append(DisplayOrderAfterRound).Append("\n");
            sb.Append("  RankBeforeAttempt: ").Append(RankBeforeAttempt).Append("\n");
            sb.Append("  TieRankBeforeAttempt: ").Append(TieRankBeforeAttempt).Append("\n");
            sb.Append("  RankAfterAttempt: ").Append(RankAfterAttempt).Append("\n");
            sb.Append("  TieRankAfterAttempt: ").Append(TieRankAfterAttempt).Append("\n");
            sb.Append("  RecordFlagsRound: ").Append(RecordFlagsRound).Append("\n");
            sb.Append("  RecordFlagsBeforeAttempt: ").Append(RecordFlagsBeforeAttempt).Append("\n");
            sb.Append("  RecordFlagsAfterAttempt: ").Append(RecordFlagsAfterAttempt).Append("\n");
            sb.Append("  StartTimestamp: ").Append(StartTimestamp).Append("\n");
            sb.Append("  EndTimestamp: ").Append(EndTimestamp).Append("\n");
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
            // No rules are checked here, so validating an instance always yields an empty result
            // set. A missing Height or an attempt list whose length does not match Attempts is not
            // reported.
            yield break;
        }

        /// <summary>
        /// Leaves every member at its default: the strings are null and each Option property holds
        /// default(Client.Option&lt;T&gt;), the same state as an omitted constructor argument.
        /// </summary>
        public HeightRound()
        {
        }
    }
}
