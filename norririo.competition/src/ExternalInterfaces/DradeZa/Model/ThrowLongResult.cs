using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;
using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Throw long result. Returned in case of disciplines requiring results
            /// in centimeters and the type of competition is &#x60;Unit&#x60; or &#x60;Either&#x60;.
    /// </summary>
    public class ThrowLongResult : IValidatableObject , BasicDradeZaResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThrowLongResult" /> class.
        /// </summary>
        /// <param name="participantId">ID of the competitor..</param>
        /// <param name="participantType">participantType.</param>
        /// <param name="bib">Bib of the competitor. Only returned for competitors and relays..</param>
        /// <param name="sportClass">SportClass of the competitor, relay or guide. Abbreviation and code as from Code table..</param>
        /// <param name="guideParticipantIds">Only for blind competitors with guides, otherwise missing..</param>
        /// <param name="startPosition">Only for field competitions, otherwise missing..</param>
        /// <param name="startOrder">Only for field competitions, otherwise missing..</param>
        /// <param name="startUnit">Start unit (sorted as text)..</param>
        /// <param name="previousCard">previousCard.</param>
        /// <param name="rank">Ranking of the competitor. Can be numeric for a final standing, or a special text like \\\&quot;DNF\\\&quot;, \\\&quot;DNS\\\&quot; etc..</param>
        /// <param name="rankIsEqual">Sorting key of the rank, indicating if the rank is subject to be equal for other athletes, which could be the case in heat/field disciplines..</param>
        /// <param name="rankOrder">Sorting key of the rank, considering a competition mode like Time, Fair Play, Injury, unknown by 1es and missing position values as inferior..</param>
        /// <param name="unitRank">Ranking of the unit, subject to be equal for the competitors per unit (if any)..</param>
        /// <param name="unitRankIsEqual">Sorting key of the unitRank (if any)..</param>
        /// <param name="otherRankOrder">otherRankOrder.</param>
        /// <param name="medal">medal.</param>
        /// <param name="result">The formatted result..</param>
        /// <param name="irm">Information related to the result..</param>
        /// <param name="diff">Difference to the direct preceding result, empty if no preceding result exists..</param>
        /// <param name="dqRule">Identification for the disqualification rule..</param>
        /// <param name="dqDescription">Description of the disqualification (explaining what was offended against)..</param>
        /// <param name="card">card.</param>
        /// <param name="underProtest">Indicates if the competitor is under protest..</param>
        /// <param name="relatedRankings">relatedRankings.</param>
        /// <param name="qualificationMark">Qualfication status..</param>
        /// <param name="potentialQualificationMark">Potential qualfication status..</param>
        /// <param name="qualificationPhase">Indicates the corresponding qualification phase in which that was qualified. This information will only be returned in non-starting round..</param>
        /// <param name="recordFlags">Flags concerning records..</param>
        /// <param name="recordData">recordData.</param>
        /// <param name="previousPhase">Previous Phase..</param>
        /// <param name="previousPersonalBest">Format result (Personal Best)..</param>
        /// <param name="previousSeasonBest">Format result (Season Best)..</param>
        /// <param name="worldRank">worldRank.</param>
        /// <param name="currentStartOrder">currentStartOrder.</param>
        /// <param name="bestRound">Indicates in which round the best result was achieved (only used in jump and throw disciplines, with measurement scale in cm)..</param>
        /// <param name="resultWind">Step results in wind-assisted competitions(only used in jump and throw disciplines, with measurement scale in cm)..</param>
        /// <param name="resultLegalWind">Step results in legal wind-assisted competitions (wind limit is 2.0 m/s)..</param>
        /// <param name="bestRoundLegalWind">Indicates in which round the best result among legal wind assited results was achieved (only used in jump and throw disciplines, with measurement scale in cm)..</param>
        /// <param name="resultImperial">Result in imperial measurement. Height and Distance in feet and inches, weight in pounds and ounces..</param>
        /// <param name="rounds">For field competitions: attempts in the individual rounds (with references to the \\\&quot;central values\\\&quot;, the for all competitors needed explanations).Multiple attempts per round are supported, in sports a measurement can take several times (like high jump)..</param>
        [JsonConstructor]
        public ThrowLongResult(Option<string> participantId = default, Option<ParticipantType?> participantType = default, Option<string> bib = default, Option<string> sportClass = default, Option<List<string>> guideParticipantIds = default, Option<string> startPosition = default, Option<int?> startOrder = default, Option<string> startUnit = default, Option<CardType?> previousCard = default, Option<string> rank = default, Option<bool?> rankIsEqual = default, Option<int?> rankOrder = default, Option<string> unitRank = default, Option<bool?> unitRankIsEqual = default, Option<Dictionary<string, int>> otherRankOrder = default, Option<MedalType?> medal = default, Option<string> result = default, Option<string> irm = default, Option<string> diff = default, Option<string> dqRule = default, Option<string> dqDescription = default, Option<CardType?> card = default, Option<bool?> underProtest = default, Option<CombinedResultRelatedRankings> relatedRankings = default, Option<string> qualificationMark = default, Option<string> potentialQualificationMark = default, Option<string> qualificationPhase = default, Option<string> recordFlags = default, Option<List<RecordData>> recordData = default, Option<string> previousPhase = default, Option<string> previousPersonalBest = default, Option<string> previousSeasonBest = default, Option<string> worldRank = default, Option<int?> currentStartOrder = default, Option<int?> bestRound = default, Option<string> resultWind = default, Option<string> resultLegalWind = default, Option<int?> bestRoundLegalWind = default, Option<string> resultImperial = default, Option<List<ThrowLongRound>> rounds = default)
        {
            // System.Text.Json builds the object through this constructor because of the
            // JsonConstructor attribute. It matches each parameter to the property whose JSON name
            // agrees with the parameter name, ignoring case, so renaming a parameter without
            // renaming its property stops that field from being read. A field missing from the
            // payload leaves its parameter at default(Option<T>). That default is what separates
            // "not sent" from "sent as null".
            this.ParticipantIdOption = participantId;
            this.ParticipantTypeOption = participantType;
            this.BibOption = bib;
            this.SportClassOption = sportClass;
            this.GuideParticipantIdsOption = guideParticipantIds;
            this.StartPositionOption = startPosition;
            this.StartOrderOption = startOrder;
            this.StartUnitOption = startUnit;
            this.PreviousCardOption = previousCard;
            this.RankOption = rank;
            this.RankIsEqualOption = rankIsEqual;
            this.RankOrderOption = rankOrder;
            this.UnitRankOption = unitRank;
            this.UnitRankIsEqualOption = unitRankIsEqual;
            this.OtherRankOrderOption = otherRankOrder;
            this.MedalOption = medal;
            this.ResultOption = result;
            this.IrmOption = irm;
            this.DiffOption = diff;
            this.DqRuleOption = dqRule;
            this.DqDescriptionOption = dqDescription;
            this.CardOption = card;
            this.UnderProtestOption = underProtest;
            this.RelatedRankingsOption = relatedRankings;
            this.QualificationMarkOption = qualificationMark;
            this.PotentialQualificationMarkOption = potentialQualificationMark;
            this.QualificationPhaseOption = qualificationPhase;
            this.RecordFlagsOption = recordFlags;
            this.RecordDataOption = recordData;
            this.PreviousPhaseOption = previousPhase;
            this.PreviousPersonalBestOption = previousPersonalBest;
            this.PreviousSeasonBestOption = previousSeasonBest;
            this.WorldRankOption = worldRank;
            this.CurrentStartOrderOption = currentStartOrder;
            this.BestRoundOption = bestRound;
            this.ResultWindOption = resultWind;
            this.ResultLegalWindOption = resultLegalWind;
            this.BestRoundLegalWindOption = bestRoundLegalWind;
            this.ResultImperialOption = resultImperial;
            this.RoundsOption = rounds;
        }

        /// <summary>
        /// Each value is held twice: as an Option, which keeps whether it was supplied, and as a
        /// plain nullable property for callers and the serializer. The Option members carry
        /// JsonIgnore so that each JSON name maps to exactly one member. Without it the serializer
        /// would see two members for the same value.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ParticipantType?> ParticipantTypeOption { get; private set; }
        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [JsonPropertyName("participantType")]
        public ParticipantType? ParticipantType { get { return this.ParticipantTypeOption; } set { this.ParticipantTypeOption = new Option<ParticipantType?>(value); } }

        /// <summary>
        /// Like the participant type, this card value is an enum wrapped in a nullable. A JSON null
        /// and an absent field both read back as null through the plain property. Only the Option
        /// keeps them apart.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CardType?> PreviousCardOption { get; private set; }
        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [JsonPropertyName("previousCard")]
        public CardType? PreviousCard { get { return this.PreviousCardOption; } set { this.PreviousCardOption = new Option<CardType?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<MedalType?> MedalOption { get; private set; }
        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [JsonPropertyName("medal")]
        public MedalType? Medal { get { return this.MedalOption; } set { this.MedalOption = new Option<MedalType?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CardType?> CardOption { get; private set; }
        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [JsonPropertyName("card")]
        public CardType? Card { get { return this.CardOption; } set { this.CardOption = new Option<CardType?>(value); } }

        /// <summary>
        /// The private setter means the Option changes only in two places: the constructor and the
        /// plain property's setter just below. Both replace it whole.
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ParticipantIdOption { get; private set; }
        /// <summary>
        /// ID of the competitor.
        /// </summary>
        /// <value>ID of the competitor.</value>
        /* <example>59122</example> */
        [JsonPropertyName("participantId")]
        public string ParticipantId { get { return this.ParticipantIdOption; } set { this.ParticipantIdOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> BibOption { get; private set; }
        /// <summary>
        /// Bib of the competitor. Only returned for competitors and relays.
        /// </summary>
        /// <value>Bib of the competitor. Only returned for competitors and relays.</value>
        /* <example>2</example> */
        [JsonPropertyName("bib")]
        public string Bib { get { return this.BibOption; } set { this.BibOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SportClassOption { get; private set; }
        /// <summary>
        /// SportClass of the competitor, relay or guide. Abbreviation and code as from Code table.
        /// </summary>
        /// <value>SportClass of the competitor, relay or guide. Abbreviation and code as from Code table.</value>
        /* <example>T38</example> */
        [JsonPropertyName("sportClass")]
        public string SportClass { get { return this.SportClassOption; } set { this.SportClassOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> GuideParticipantIdsOption { get; private set; }
        /// <summary>
        /// Only for blind competitors with guides, otherwise missing.
        /// </summary>
        /// <value>Only for blind competitors with guides, otherwise missing.</value>
        [JsonPropertyName("guideParticipantIds")]
        public List<string> GuideParticipantIds { get { return this.GuideParticipantIdsOption; } set { this.GuideParticipantIdsOption = new Option<List<string>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartPositionOption { get; private set; }
        /// <summary>
        /// Only for field competitions, otherwise missing.
        /// </summary>
        /// <value>Only for field competitions, otherwise missing.</value>
        /* <example>2</example> */
        [JsonPropertyName("startPosition")]
        public string StartPosition { get { return this.StartPositionOption; } set { this.StartPositionOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> StartOrderOption { get; private set; }
        /// <summary>
        /// Only for field competitions, otherwise missing.
        /// </summary>
        /// <value>Only for field competitions, otherwise missing.</value>
        [JsonPropertyName("startOrder")]
        public int? StartOrder { get { return this.StartOrderOption; } set { this.StartOrderOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartUnitOption { get; private set; }
        /// <summary>
        /// Start unit (sorted as text).
        /// </summary>
        /// <value>Start unit (sorted as text).</value>
        /* <example>GBR</example> */
        [JsonPropertyName("startUnit")]
        public string StartUnit { get { return this.StartUnitOption; } set { this.StartUnitOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankOption { get; private set; }
        /// <summary>
        /// Ranking of the competitor. Can be numeric for a final standing, or a special text like \\\&quot;DNF\\\&quot;, \\\&quot;DNS\\\&quot; etc.
        /// </summary>
        /// <value>Ranking of the competitor. Can be numeric for a final standing, or a special text like \\\&quot;DNF\\\&quot;, \\\&quot;DNS\\\&quot; etc.</value>
        /* <example>8</example> */
        [JsonPropertyName("rank")]
        public string Rank { get { return this.RankOption; } set { this.RankOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> RankIsEqualOption { get; private set; }
        /// <summary>
        /// Sorting key of the rank, indicating if the rank is subject to be equal for other athletes, which could be the case in heat/field disciplines.
        /// </summary>
        /// <value>Sorting key of the rank, indicating if the rank is subject to be equal for other athletes, which could be the case in heat/field disciplines.</value>
        /* <example>false</example> */
        [JsonPropertyName("rankIsEqual")]
        public bool? RankIsEqual { get { return this.RankIsEqualOption; } set { this.RankIsEqualOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RankOrderOption { get; private set; }
        /// <summary>
        /// Sorting key of the rank, considering a competition mode like Time, Fair Play, Injury, unknown by 1es and missing position values as inferior.
        /// </summary>
        /// <value>Sorting key of the rank, considering a competition mode like Time, Fair Play, Injury, unknown by 1es and missing position values as inferior.</value>
        /* <example>8</example> */
        [JsonPropertyName("rankOrder")]
        public int? RankOrder { get { return this.RankOrderOption; } set { this.RankOrderOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> UnitRankOption { get; private set; }
        /// <summary>
        /// Ranking of the unit, subject to be equal for the competitors per unit (if any).
        /// </summary>
        /// <value>Ranking of the unit, subject to be equal for the competitors per unit (if any).</value>
        /* <example>4</example> */
        [JsonPropertyName("unitRank")]
        public string UnitRank { get { return this.UnitRankOption; } set { this.UnitRankOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> UnitRankIsEqualOption { get; private set; }
        /// <summary>
        /// Sorting key of the unitRank (if any).
        /// </summary>
        /// <value>Sorting key of the unitRank (if any).</value>
        /* <example>false</example> */
        [JsonPropertyName("unitRankIsEqual")]
        public bool? UnitRankIsEqual { get { return this.UnitRankIsEqualOption; } set { this.UnitRankIsEqualOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, int>> OtherRankOrderOption { get; private set; }
        /// <summary>
        /// Gets or Sets OtherRankOrder
        /// </summary>
        [JsonPropertyName("otherRankOrder")]
        public Dictionary<string, int> OtherRankOrder { get { return this.OtherRankOrderOption; } set { this.OtherRankOrderOption = new Option<Dictionary<string, int>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultOption { get; private set; }
        /// <summary>
        /// The formatted result.
        /// </summary>
        /// <value>The formatted result.</value>
        /* <example>5.42 m</example> */
        [JsonPropertyName("result")]
        public string Result { get { return this.ResultOption; } set { this.ResultOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IrmOption { get; private set; }
        /// <summary>
        /// Information related to the result.
        /// </summary>
        /// <value>Information related to the result.</value>
        /* <example>RF</example> */
        [JsonPropertyName("irm")]
        public string Irm { get { return this.IrmOption; } set { this.IrmOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DiffOption { get; private set; }
        /// <summary>
        /// Difference to the direct preceding result, empty if no preceding result exists.
        /// </summary>
        /// <value>Difference to the direct preceding result, empty if no preceding result exists.</value>
        /* <example>-0.15 s</example> */
        [JsonPropertyName("diff")]
        public string Diff { get { return this.DiffOption; } set { this.DiffOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DqRuleOption { get; private set; }
        /// <summary>
        /// Identification for the disqualification rule.
        /// </summary>
        /// <value>Identification for the disqualification rule.</value>
        /* <example>170.7</example> */
        [JsonPropertyName("dqRule")]
        public string DqRule { get { return this.DqRuleOption; } set { this.DqRuleOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DqDescriptionOption { get; private set; }
        /// <summary>
        /// Description of the disqualification (explaining what was offended against).
        /// </summary>
        /// <value>Description of the disqualification (explaining what was offended against).</value>
        /* <example>False start</example> */
        [JsonPropertyName("dqDescription")]
        public string DqDescription { get { return this.DqDescriptionOption; } set { this.DqDescriptionOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> UnderProtestOption { get; private set; }
        /// <summary>
        /// Indicates if the competitor is under protest.
        /// </summary>
        /// <value>Indicates if the competitor is under protest.</value>
        /* <example>0</example> */
        [JsonPropertyName("underProtest")]
        public bool? UnderProtest { get { return this.UnderProtestOption; } set { this.UnderProtestOption = new Option<bool?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CombinedResultRelatedRankings> RelatedRankingsOption { get; private set; }
        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [JsonPropertyName("relatedRankings")]
        public CombinedResultRelatedRankings RelatedRankings { get { return this.RelatedRankingsOption; } set { this.RelatedRankingsOption = new Option<CombinedResultRelatedRankings>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> QualificationMarkOption { get; private set; }
        /// <summary>
        /// Qualfication status.
        /// </summary>
        /// <value>Qualfication status.</value>
        /* <example>q</example> */
        [JsonPropertyName("qualificationMark")]
        public string QualificationMark { get { return this.QualificationMarkOption; } set { this.QualificationMarkOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PotentialQualificationMarkOption { get; private set; }
        /// <summary>
        /// Potential qualfication status.
        /// </summary>
        /// <value>Potential qualfication status.</value>
        /* <example>Q</example> */
        [JsonPropertyName("potentialQualificationMark")]
        public string PotentialQualificationMark { get { return this.PotentialQualificationMarkOption; } set { this.PotentialQualificationMarkOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> QualificationPhaseOption { get; private set; }
        /// <summary>
        /// Indicates the corresponding qualification phase in which that was qualified. This information will only be returned in non-starting round.
        /// </summary>
        /// <value>Indicates the corresponding qualification phase in which that was qualified. This information will only be returned in non-starting round.</value>
        /* <example>SF1</example> */
        [JsonPropertyName("qualificationPhase")]
        public string QualificationPhase { get { return this.QualificationPhaseOption; } set { this.QualificationPhaseOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsOption { get; private set; }
        /// <summary>
        /// Flags concerning records.
        /// </summary>
        /// <value>Flags concerning records.</value>
        /* <example>=CR</example> */
        [JsonPropertyName("recordFlags")]
        public string RecordFlags { get { return this.RecordFlagsOption; } set { this.RecordFlagsOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RecordData>> RecordDataOption { get; private set; }
        /// <summary>
        /// Gets or Sets RecordData
        /// </summary>
        [JsonPropertyName("recordData")]
        public List<RecordData> RecordData { get { return this.RecordDataOption; } set { this.RecordDataOption = new Option<List<RecordData>>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousPhaseOption { get; private set; }
        /// <summary>
        /// Previous Phase.
        /// </summary>
        /// <value>Previous Phase.</value>
        /* <example>Heat 1</example> */
        [JsonPropertyName("previousPhase")]
        public string PreviousPhase { get { return this.PreviousPhaseOption; } set { this.PreviousPhaseOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousPersonalBestOption { get; private set; }
        /// <summary>
        /// Format result (Personal Best).
        /// </summary>
        /// <value>Format result (Personal Best).</value>
        /* <example>5.27 m</example> */
        [JsonPropertyName("previousPersonalBest")]
        public string PreviousPersonalBest { get { return this.PreviousPersonalBestOption; } set { this.PreviousPersonalBestOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousSeasonBestOption { get; private set; }
        /// <summary>
        /// Format result (Season Best).
        /// </summary>
        /// <value>Format result (Season Best).</value>
        [JsonPropertyName("previousSeasonBest")]
        public string PreviousSeasonBest { get { return this.PreviousSeasonBestOption; } set { this.PreviousSeasonBestOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WorldRankOption { get; private set; }
        /// <summary>
        /// Gets or Sets WorldRank
        /// </summary>
        [JsonPropertyName("worldRank")]
        public string WorldRank { get { return this.WorldRankOption; } set { this.WorldRankOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> CurrentStartOrderOption { get; private set; }
        /// <summary>
        /// Gets or Sets CurrentStartOrder
        /// </summary>
        [JsonPropertyName("currentStartOrder")]
        public int? CurrentStartOrder { get { return this.CurrentStartOrderOption; } set { this.CurrentStartOrderOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundOption { get; private set; }
        /// <summary>
        /// Indicates in which round the best result was achieved (only used in jump and throw disciplines, with measurement scale in cm).
        /// </summary>
        /// <value>Indicates in which round the best result was achieved (only used in jump and throw disciplines, with measurement scale in cm).</value>
        /* <example>4</example> */
        [JsonPropertyName("bestRound")]
        public int? BestRound { get { return this.BestRoundOption; } set { this.BestRoundOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultWindOption { get; private set; }
        /// <summary>
        /// Step results in wind-assisted competitions(only used in jump and throw disciplines, with measurement scale in cm).
        /// </summary>
        /// <value>Step results in wind-assisted competitions(only used in jump and throw disciplines, with measurement scale in cm).</value>
        /* <example>5.42/+2.1</example> */
        [JsonPropertyName("resultWind")]
        public string ResultWind { get { return this.ResultWindOption; } set { this.ResultWindOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultLegalWindOption { get; private set; }
        /// <summary>
        /// Step results in legal wind-assisted competitions (wind limit is 2.0 m/s).
        /// </summary>
        /// <value>Step results in legal wind-assisted competitions (wind limit is 2.0 m/s).</value>
        /* <example>5.42/2.0</example> */
        [JsonPropertyName("resultLegalWind")]
        public string ResultLegalWind { get { return this.ResultLegalWindOption; } set { this.ResultLegalWindOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> BestRoundLegalWindOption { get; private set; }
        /// <summary>
        /// Indicates in which round the best result among legal wind assited results was achieved (only used in jump and throw disciplines, with measurement scale in cm).
        /// </summary>
        /// <value>Indicates in which round the best result among legal wind assited results was achieved (only used in jump and throw disciplines, with measurement scale in cm).</value>
        /* <example>4</example> */
        [JsonPropertyName("bestRoundLegalWind")]
        public int? BestRoundLegalWind { get { return this.BestRoundLegalWindOption; } set { this.BestRoundLegalWindOption = new Option<int?>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultImperialOption { get; private set; }
        /// <summary>
        /// Result in imperial measurement. Height and Distance in feet and inches, weight in pounds and ounces.
        /// </summary>
        /// <value>Result in imperial measurement. Height and Distance in feet and inches, weight in pounds and ounces.</value>
        /* <example>17&#x27;&#x27;9.3/4  00&#x27;&#x27;8.2/2  13&#x27;&#x27;4 00&#x27;&#x27;5.0/2</example> */
        [JsonPropertyName("resultImperial")]
        public string ResultImperial { get { return this.ResultImperialOption; } set { this.ResultImperialOption = new Option<string>(value); } }

        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<ThrowLongRound>> RoundsOption { get; private set; }
        /// <summary>
        /// For field competitions: attempts in the individual rounds (with references to the \\\&quot;central values\\\&quot;, the for all competitors needed explanations).Multiple attempts per round are supported, in sports a measurement can take several times (like high jump).
        /// </summary>
        /// <value>For field competitions: attempts in the individual rounds (with references to the \\\&quot;central values\\\&quot;, the for all competitors needed explanations).Multiple attempts per round are supported, in sports a measurement can take several times (like high jump).</value>
        [JsonPropertyName("rounds")]
        public List<ThrowLongRound> Rounds { get { return this.RoundsOption; } set { this.RoundsOption = new Option<List<ThrowLongRound>>(value); } }



        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // The output is for diagnostics only, and its format is not meant for parsing. A null
            // reference or a null nullable value appends nothing, leaving just the label.
            var sb = new StringBuilder();
            sb.Append("class ThrowLongResult {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            // Lists and dictionaries have no ToString override, so these lines print the type
            // name, not the elements.
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  StartPosition: ").Append(StartPosition).Append("\n");
            sb.Append("  StartOrder: ").Append(StartOrder).Append("\n");
            sb.Append("  StartUnit: ").Append(StartUnit).Append("\n");
            sb.Append("  PreviousCard: ").Append(PreviousCard).Append("\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            sb.Append("  RankIsEqual: ").Append(RankIsEqual).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  UnitRank: ").Append(UnitRank).Append("\n");
            sb.Append("  UnitRankIsEqual: ").Append(UnitRankIsEqual).Append("\n");
            sb.Append("  OtherRankOrder: ").Append(OtherRankOrder).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  Irm: ").Append(Irm).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  DqRule: ").Append(DqRule).Append("\n");
            sb.Append("  DqDescription: ").Append(DqDescription).Append("\n");
            sb.Append("  Card: ").Append(Card).Append("\n");
            sb.Append("  UnderProtest: ").Append(UnderProtest).Append("\n");
            // Nested objects print through their own ToString, which may run over several lines.
            sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
            sb.Append("  QualificationMark: ").Append(QualificationMark).Append("\n");
            sb.Append("  PotentialQualificationMark: ").Append(PotentialQualificationMark).Append("\n");
            sb.Append("  QualificationPhase: ").Append(QualificationPhase).Append("\n");
            sb.Append("  RecordFlags: ").Append(RecordFlags).Append("\n");
            sb.Append("  RecordData: ").Append(RecordData).Append("\n");
            sb.Append("  PreviousPhase: ").Append(PreviousPhase).Append("\n");
            sb.Append("  PreviousPersonalBest: ").Append(PreviousPersonalBest).Append("\n");
            sb.Append("  PreviousSeasonBest: ").Append(PreviousSeasonBest).Append("\n");
            sb.Append("  WorldRank: ").Append(WorldRank).Append("\n");
            sb.Append("  CurrentStartOrder: ").Append(CurrentStartOrder).Append("\n");
            sb.Append("  BestRound: ").Append(BestRound).Append("\n");
            sb.Append("  ResultWind: ").Append(ResultWind).Append("\n");
            sb.Append("  ResultLegalWind: ").Append(ResultLegalWind).Append("\n");
            sb.Append("  BestRoundLegalWind: ").Append(BestRoundLegalWind).Append("\n");
            sb.Append("  ResultImperial: ").Append(ResultImperial).Append("\n");
            sb.Append("  Rounds: ").Append(Rounds).Append("\n");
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
            // This reports no validation errors at all. Every property is optional at this level,
            // so the Validator always accepts the object.
            yield break;
        }
    }
}
