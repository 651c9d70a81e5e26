/*
 * Carries one race member's timing, ranking and status fields for JSON exchange. Leg and
 * cumulative time and rank are plain strings, and fifteen optional fields sit behind them: order,
 * ids, bib, class, names, medal, cards, guide data, tie flags, points and penalties. Each optional
 * field is stored in an Option-typed backing property that the serializer ignores. A public
 * property under the JSON name reads through that backing property and wraps every assignment in a
 * new Option. The annotated constructor fills all nineteen values at once, ToString prints each of
 * them, and validation adds no rules.
 */
using System.Linq;
using System.Text;
using System.Collections.Generic;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// RaceMember
    /// </summary>
    public class RaceMember : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaceMember" /> class.
        /// </summary>
        /// <param name="legTime">legTime (required).</param>
        /// <param name="cumulativeTime">cumulativeTime (required).</param>
        /// <param name="legRank">legRank (required).</param>
        /// <param name="cumulativeRank">cumulativeRank (required).</param>
        /// <param name="order">order (required).</param>
        /// <param name="participantId">participantId (required).</param>
        /// <param name="bib">bib (required).</param>
        /// <param name="sportClass">sportClass (required).</param>
        /// <param name="names">names (required).</param>
        /// <param name="medal">medal.</param>
        /// <param name="previousCard">previousCard.</param>
        /// <param name="card">card.</param>
        /// <param name="guideParticipantIds">guideParticipantIds (required).</param>
        /// <param name="guideEligibleForMedal">guideEligibleForMedal (required).</param>
        /// <param name="legRankIsEqual">legRankIsEqual (required).</param>
        /// <param name="cumulativeRankIsEqual">cumulativeRankIsEqual (required).</param>
        /// <param name="legPoints">legPoints (required).</param>
        /// <param name="penalties">penalties (required).</param>
        /// <param name="penaltyZoneTime">penaltyZoneTime (required).</param>
        [JsonConstructor]
        public RaceMember(string legTime, string cumulativeTime, string legRank, string cumulativeRank, Option<int?> order = default, Option<string> participantId = default, Option<string> bib = default, Option<string> sportClass = default, Option<MemberNames> names = default, Option<MedalType?> medal = default, Option<CardType?> previousCard = default, Option<CardType?> card = default, Option<List<string>> guideParticipantIds = default, Option<bool?> guideEligibleForMedal = default, Option<bool?> legRankIsEqual = default, Option<bool?> cumulativeRankIsEqual = default, Option<string> legPoints = default, Option<string> penalties = default, Option<string> penaltyZoneTime = default)
        {
             
            // Only these four parameters lack a default, so every caller of this constructor must
            // supply them. They are stored as given with no null or format check, and times and
            // ranks stay strings, so nothing here parses, compares or sorts them.
            LegTime = legTime;
            CumulativeTime = cumulativeTime;
            LegRank = legRank;
            CumulativeRank = cumulativeRank;
            // The fifteen Option parameters are kept as the Option itself rather than unwrapped.
            // An argument the caller leaves out stays default(Option<T>) in the backing property,
            // and whatever state the passed Option carries is stored unchanged.
            OrderOption = order;
            ParticipantIdOption = participantId;
            BibOption = bib;
            SportClassOption = sportClass;
            NamesOption = names;
            MedalOption = medal;
            PreviousCardOption = previousCard;
            CardOption = card;
            GuideParticipantIdsOption = guideParticipantIds;
            GuideEligibleForMedalOption = guideEligibleForMedal;
            LegRankIsEqualOption = legRankIsEqual;
            CumulativeRankIsEqualOption = cumulativeRankIsEqual;
            LegPointsOption = legPoints;
            PenaltiesOption = penalties;
            PenaltyZoneTimeOption = penaltyZoneTime;
        }
        
        /// <summary>
        /// Gets or Sets Medal
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<MedalType?> MedalOption { get; private set; }

        /// <summary>
        /// Reading converts the stored Option back to a nullable value through Option's conversion
        /// to its wrapped type. Writing always replaces the backing Option with a new one, null
        /// included. Because MedalOption has a private setter, this property is the only public way
        /// to change it after construction.
        /// </summary>
        [JsonPropertyName("medal")]
        public MedalType? Medal { get { return this.MedalOption; } set { this.MedalOption = new Option<MedalType?>(value); } }
        
        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<CardType?> PreviousCardOption { get; private set; }

        /// <summary>
        /// PreviousCard and Card share the CardType enum but have separate backing Options, so
        /// assigning one leaves the other as it was.
        /// </summary>
        [JsonPropertyName("previousCard")]
        public CardType? PreviousCard { get { return this.PreviousCardOption; } set { this.PreviousCardOption = new Option<CardType?>(value); } }
        
        /// <summary>
        /// Gets or Sets Card
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<CardType?> CardOption { get; private set; }

        /// <summary>
        /// Serialized under the name card, while CardOption is hidden from the serializer by
        /// JsonIgnore and from editor completion by EditorBrowsable.
        /// </summary>
        [JsonPropertyName("card")]
        public CardType? Card { get { return this.CardOption; } set { this.CardOption = new Option<CardType?>(value); } }
        
        /// <summary>
        /// Gets or Sets LegTime
        /// </summary>
        [JsonPropertyName("legTime")]
        public string LegTime { get; set; }

        /// <summary>
        /// Gets or Sets CumulativeTime
        /// </summary>
        [JsonPropertyName("cumulativeTime")]
        public string CumulativeTime { get; set; }

        /// <summary>
        /// Gets or Sets LegRank
        /// </summary>
        [JsonPropertyName("legRank")]
        public string LegRank { get; set; }

        /// <summary>
        /// Gets or Sets CumulativeRank
        /// </summary>
        [JsonPropertyName("cumulativeRank")]
        public string CumulativeRank { get; set; }
        
        /// <summary>
        /// Gets or Sets Order
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<int?> OrderOption { get; private set; }

        /// <summary>
        /// Order is the only integer field in the class; every time, rank, points and penalty value
        /// is held as a string instead.
        /// </summary>
        [JsonPropertyName("order")]
        public int? Order { get { return this.OrderOption; } set { this.OrderOption = new Option<int?>(value); } }
        
        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> ParticipantIdOption { get; private set; }

        /// <summary>
        /// ParticipantId, Bib and SportClass follow the same read-through and wrap-on-write pattern
        /// with string values. As reference types they need no nullable marker, so a null
        /// assignment goes straight into the new Option.
        /// </summary>
        [JsonPropertyName("participantId")]
        public string ParticipantId { get { return this.ParticipantIdOption; } set { this.ParticipantIdOption = new Option<string>(value); } }
        
        /// <summary>
        /// Gets or Sets Bib
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> BibOption { get; private set; }

        [JsonPropertyName("bib")]
        public string Bib { get { return this.BibOption; } set { this.BibOption = new Option<string>(value); } }
        
        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> SportClassOption { get; private set; }

        [JsonPropertyName("sportClass")]
        public string SportClass { get { return this.SportClassOption; } set { this.SportClassOption = new Option<string>(value); } }
        
        /// <summary>
        /// Gets or Sets Names
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<MemberNames> NamesOption { get; private set; }

        /// <summary>
        /// Names is the only nested model object here; ToString prints it through that object's own
        /// ToString.
        /// </summary>
        [JsonPropertyName("names")]
        public MemberNames Names { get { return this.NamesOption; } set { this.NamesOption = new Option<MemberNames>(value); } }
        
        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<List<string>> GuideParticipantIdsOption { get; private set; }

        /// <summary>
        /// Assigning a list replaces the backing Option wholesale with one wrapping the new list;
        /// it does not merge with the ids already held.
        /// </summary>
        [JsonPropertyName("guideParticipantIds")]
        public List<string> GuideParticipantIds { get { return this.GuideParticipantIdsOption; } set { this.GuideParticipantIdsOption = new Option<List<string>>(value); } }
        
        /// <summary>
        /// Gets or Sets GuideEligibleForMedal
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<bool?> GuideEligibleForMedalOption { get; private set; }

        /// <summary>
        /// Null, true and false are all accepted, and each assignment wraps the value in a fresh
        /// Option just like the other fields.
        /// </summary>
        [JsonPropertyName("guideEligibleForMedal")]
        public bool? GuideEligibleForMedal { get { return this.GuideEligibleForMedalOption; } set { this.GuideEligibleForMedalOption = new Option<bool?>(value); } }
        
        /// <summary>
        /// Gets or Sets LegRankIsEqual
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<bool?> LegRankIsEqualOption { get; private set; }

        /// <summary>
        /// This tie flag and the next one are stored apart from LegRank and CumulativeRank. Nothing
        /// in this class keeps them consistent with the rank strings, so a caller changing a rank
        /// must update its flag too.
        /// </summary>
        [JsonPropertyName("legRankIsEqual")]
        public bool? LegRankIsEqual { get { return this.LegRankIsEqualOption; } set { this.LegRankIsEqualOption = new Option<bool?>(value); } }
        
        /// <summary>
        /// Gets or Sets CumulativeRankIsEqual
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<bool?> CumulativeRankIsEqualOption { get; private set; }

        [JsonPropertyName("cumulativeRankIsEqual")]
        public bool? CumulativeRankIsEqual { get { return this.CumulativeRankIsEqualOption; } set { this.CumulativeRankIsEqualOption = new Option<bool?>(value); } }
        
        /// <summary>
        /// Gets or Sets LegPoints
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> LegPointsOption { get; private set; }

        /// <summary>
        /// LegPoints, Penalties and PenaltyZoneTime are kept as strings, so any numeric or time
        /// format is left to the code that reads them.
        /// </summary>
        [JsonPropertyName("legPoints")]
        public string LegPoints { get { return this.LegPointsOption; } set { this.LegPointsOption = new Option<string>(value); } }
        
        /// <summary>
        /// Gets or Sets Penalties
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> PenaltiesOption { get; private set; }

        [JsonPropertyName("penalties")]
        public string Penalties { get { return this.PenaltiesOption; } set { this.PenaltiesOption = new Option<string>(value); } }
        
        /// <summary>
        /// Gets or Sets PenaltyZoneTime
        /// </summary>    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [JsonIgnore]
        public Option<string> PenaltyZoneTimeOption { get; private set; }

        [JsonPropertyName("penaltyZoneTime")]
        public string PenaltyZoneTime { get { return this.PenaltyZoneTimeOption; } set { this.PenaltyZoneTimeOption = new Option<string>(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Emits one labelled line per property in the same order as the constructor's
            // parameters. StringBuilder.Append with a null value appends nothing, so a null field
            // prints as its label with nothing after it, for example "  Bib: " followed by a
            // newline.
            var sb = new StringBuilder();
            sb.Append("class RaceMember {\n");
            sb.Append("  LegTime: ").Append(LegTime).Append("\n");
            sb.Append("  CumulativeTime: ").Append(CumulativeTime).Append("\n");
            sb.Append("  LegRank: ").Append(LegRank).Append("\n");
            sb.Append("  CumulativeRank: ").Append(CumulativeRank).Append("\n");
            // Nullable values go through Append(object): an Order of 3 prints as "3", and the enum
            // fields below print their member name.
            sb.Append("  Order: ").Append(Order).Append("\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  PreviousCard: ").Append(PreviousCard).Append("\n");
            sb.Append("  Card: ").Append(Card).Append("\n");
            // The list is appended as an object, so the text comes from List<string>.ToString,
            // which gives the list's type name rather than the ids it holds.
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  GuideEligibleForMedal: ").Append(GuideEligibleForMedal).Append("\n");
            sb.Append("  LegRankIsEqual: ").Append(LegRankIsEqual).Append("\n");
            sb.Append("  CumulativeRankIsEqual: ").Append(CumulativeRankIsEqual).Append("\n");
            sb.Append("  LegPoints: ").Append(LegPoints).Append("\n");
            sb.Append("  Penalties: ").Append(Penalties).Append("\n");
            sb.Append("  PenaltyZoneTime: ").Append(PenaltyZoneTime).Append("\n");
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
            // yield break makes this an iterator that returns an empty sequence. DataAnnotations
            // validation of a RaceMember therefore gets no errors from this method, whatever the
            // field values are.
            yield break;
        }

        /// <summary>
        /// Leaves the four strings null and every Option property at default(Option&lt;T&gt;). The
        /// JsonConstructor attribute on the other constructor makes System.Text.Json pick that one
        /// over this one when deserializing.
        /// </summary>
        public RaceMember()
        {
        }
    }

}
