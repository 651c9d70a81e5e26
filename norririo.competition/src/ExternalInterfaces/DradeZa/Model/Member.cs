using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Member
    /// </summary>
    public class Member : IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Member" /> class.
        /// </summary>
        [JsonConstructor]
        public Member(
            Option<int?> order = default,
            Option<string?> participantId = default,
            Option<string?> bib = default,
            Option<string?> sportClass = default,
            Option<MemberNames?> names = default,
            Option<MedalType?> medal = default,
            Option<CardType?> previousCard = default,
            Option<CardType?> card = default,
            Option<List<string>?> guideParticipantIds = default,
            Option<bool?> guideEligibleForMedal = default
        )
        {
            // Each Option records whether the value was supplied at all; a default Option counts
            // as not set, so an omitted argument differs from an explicit null.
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
        }

        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<MedalType?> MedalOption { get; private set; }
        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [JsonPropertyName("medal")]
        public MedalType? Medal { get { return this.MedalOption; } set { this.MedalOption = new(value); } }

        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CardType?> PreviousCardOption { get; private set; }
        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [JsonPropertyName("previousCard")]
        public CardType? PreviousCard { get { return this.PreviousCardOption; } set { this.PreviousCardOption = new(value); } }

        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CardType?> CardOption { get; private set; }
        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [JsonPropertyName("card")]
        public CardType? Card { get { return this.CardOption; } set { this.CardOption = new(value); } }

        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> OrderOption { get; private set; }
        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [JsonPropertyName("order")]
        public int? Order { get { return this.OrderOption; } set { this.OrderOption = new(value); } }

        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> ParticipantIdOption { get; private set; }
        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [JsonPropertyName("participantId")]
        public string? ParticipantId { get { return this.ParticipantIdOption; } set { this.ParticipantIdOption = new(value); } }

        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> BibOption { get; private set; }
        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [JsonPropertyName("bib")]
        public string? Bib { get { return this.BibOption; } set { this.BibOption = new(value); } }

        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string?> SportClassOption { get; private set; }
        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [JsonPropertyName("sportClass")]
        public string? SportClass { get { return this.SportClassOption; } set { this.SportClassOption = new(value); } }

        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<MemberNames?> NamesOption { get; private set; }
        /// <summary>
        /// Gets or Sets Names
        /// </summary>
        [JsonPropertyName("names")]
        public MemberNames? Names { get { return this.NamesOption; } set { this.NamesOption = new(value); } }

        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>?> GuideParticipantIdsOption { get; private set; }
        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [JsonPropertyName("guideParticipantIds")]
        public List<string>? GuideParticipantIds { get { return this.GuideParticipantIdsOption; } set { this.GuideParticipantIdsOption = new(value); } }

        /// <summary>
        /// Gets or Sets GuideEligibleForMedal
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> GuideEligibleForMedalOption { get; private set; }
        /// <summary>
        /// Gets or Sets GuideEligibleForMedal
        /// </summary>
        [JsonPropertyName("guideEligibleForMedal")]
        public bool? GuideEligibleForMedal { get { return this.GuideEligibleForMedalOption; } set { this.GuideEligibleForMedalOption = new(value); } }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("class Member {\n");
            sb.Append("  Order: ").Append(Order).Append("\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            sb.Append("  Names: ").Append(Names).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  PreviousCard: ").Append(PreviousCard).Append("\n");
            sb.Append("  Card: ").Append(Card).Append("\n");
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  GuideEligibleForMedal: ").Append(GuideEligibleForMedal).Append("\n");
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
            // No per-property rules are checked, so validation of a Member always succeeds.
            yield break;
        }
    }
}
