using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.ComponentModel.DataAnnotations;
using norririo.competition.ExternalInterfaces.DradeZa.Client;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{ 
    /// <summary>
    /// Results for HeightResults
    /// </summary>
    public class HeightResult :  IValidatableObject , BasicDradeZaResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HeightResult" /> class.
        /// </summary>
        /// <param name="participantId">participantId.</param>
        /// <param name="participantType">participantType.</param>
        /// <param name="bib">bib.</param>
        /// <param name="sportClass">sportClass.</param>
        /// <param name="guideParticipantIds">guideParticipantIds.</param>
        /// <param name="startPosition">startPosition.</param>
        /// <param name="startOrder">startOrder.</param>
        /// <param name="startUnit">startUnit.</param>
        /// <param name="previousCard">previousCard.</param>
        /// <param name="rank">rank.</param>
        /// <param name="rankIsEqual">rankIsEqual.</param>
        /// <param name="rankOrder">rankOrder.</param>
        /// <param name="unitRank">unitRank.</param>
        /// <param name="unitRankIsEqual">unitRankIsEqual.</param>
        /// <param name="otherRankOrder">otherRankOrder.</param>
        /// <param name="medal">medal.</param>
        /// <param name="result">result.</param>
        /// <param name="irm">irm.</param>
        /// <param name="diff">diff.</param>
        /// <param name="dqRule">dqRule.</param>
        /// <param name="dqDescription">dqDescription.</param>
        /// <param name="card">card.</param>
        /// <param name="underProtest">underProtest.</param>
        /// <param name="relatedRankings">relatedRankings.</param>
        /// <param name="qualificationMark">qualificationMark.</param>
        /// <param name="potentialQualificationMark">potentialQualificationMark.</param>
        /// <param name="qualificationPhase">qualificationPhase.</param>
        /// <param name="recordFlags">recordFlags.</param>
        /// <param name="recordData">recordData.</param>
        /// <param name="previousPhase">previousPhase.</param>
        /// <param name="previousPersonalBest">previousPersonalBest.</param>
        /// <param name="previousSeasonBest">previousSeasonBest.</param>
        /// <param name="worldRank">worldRank.</param>
        /// <param name="rounds">rounds.</param>
        [JsonConstructorAttribute]
        public HeightResult(
            Option<string> participantId = default,
            Option<ParticipantType?> participantType = default,
            Option<string> bib = default,
            Option<string> sportClass = default,
            Option<List<string>> guideParticipantIds = default,
            Option<string> startPosition = default,
            Option<int?> startOrder = default,
            Option<string> startUnit = default,
            Option<CardType?> previousCard = default,
            Option<string> rank = default,
            Option<bool?> rankIsEqual = default,
            Option<int?> rankOrder = default,
            Option<string> unitRank = default,
            Option<bool?> unitRankIsEqual = default,
            Option<Dictionary<string, int>> otherRankOrder = default,
            Option<MedalType?> medal = default,
            Option<string> result = default,
            Option<string> irm = default,
            Option<string> diff = default,
            Option<string> dqRule = default,
            Option<string> dqDescription = default,
            Option<CardType?> card = default,
            Option<bool?> underProtest = default,
            Option<CombinedResultRelatedRankings> relatedRankings = default,
            Option<string> qualificationMark = default,
            Option<string> potentialQualificationMark = default,
            Option<string> qualificationPhase = default,
            Option<string> recordFlags = default,
            Option<List<RecordData>> recordData = default,
            Option<string> previousPhase = default,
            Option<string> previousPersonalBest = default,
            Option<string> previousSeasonBest = default,
            Option<string> worldRank = default,
            Option<List<HeightRound>> rounds = default)
        {
            // Each argument is stored as the Option it arrived as, not through the plain property
            // setter. A parameter the caller leaves out keeps its default Option, while a passed
            // value, null included, keeps whatever state its Option carries. Routing these through
            // the setters would wrap every argument in a new Option and lose that difference.
            ParticipantIdOption = participantId;
            // The order of these assignments does not matter, because each one writes only its own
            // backing Option and nothing reads another during construction.
            ParticipantTypeOption = participantType;
            BibOption = bib;
            SportClassOption = sportClass;
            // The list is kept by reference, so later changes the caller makes to it show through
            // GuideParticipantIds.
            GuideParticipantIdsOption = guideParticipantIds;
            StartPositionOption = startPosition;
            StartOrderOption = startOrder;
            StartUnitOption = startUnit;
            PreviousCardOption = previousCard;
            RankOption = rank;
            RankIsEqualOption = rankIsEqual;
            RankOrderOption = rankOrder;
            UnitRankOption = unitRank;
            UnitRankIsEqualOption = unitRankIsEqual;
            // The dictionary is kept by reference, as with the lists. Adding or removing entries
            // through OtherRankOrder changes the same instance the caller passed in.
            OtherRankOrderOption = otherRankOrder;
            MedalOption = medal;
            // Result and the other marks are kept as strings, exactly as they arrive, with no
            // parsing or range check here.
            ResultOption = result;
            IrmOption = irm;
            DiffOption = diff;
            DqRuleOption = dqRule;
            DqDescriptionOption = dqDescription;
            CardOption = card;
            UnderProtestOption = underProtest;
            RelatedRankingsOption = relatedRankings;
            QualificationMarkOption = qualificationMark;
            PotentialQualificationMarkOption = potentialQualificationMark;
            QualificationPhaseOption = qualificationPhase;
            RecordFlagsOption = recordFlags;
            // The record list is kept by reference, as with the other lists.
            RecordDataOption = recordData;
            PreviousPhaseOption = previousPhase;
            PreviousPersonalBestOption = previousPersonalBest;
            PreviousSeasonBestOption = previousSeasonBest;
            WorldRankOption = worldRank;
            // The attempt list is kept by reference, so rounds added later through Rounds land in
            // the caller's list.
            RoundsOption = rounds;
        }

        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<ParticipantType?> ParticipantTypeOption { get; private set; }

        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [JsonPropertyName("participantType")]
        public ParticipantType? ParticipantType { get => (ParticipantType?)ParticipantTypeOption; set => ParticipantTypeOption = new Option<ParticipantType?>(value); }
        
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
        public CardType? PreviousCard { get => (CardType?)PreviousCardOption; set => PreviousCardOption = new Option<CardType?>(value); }
        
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
        public MedalType? Medal { get => (MedalType?)MedalOption; set => MedalOption = new Option<MedalType?>(value); }
        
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
        public CardType? Card { get => (CardType?)CardOption; set => CardOption = new Option<CardType?>(value); }
        
        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ParticipantIdOption { get; private set; }

        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [JsonPropertyName("participantId")]
        public string ParticipantId { get => (string)ParticipantIdOption; set => ParticipantIdOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> BibOption { get; private set; }

        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [JsonPropertyName("bib")]
        public string Bib { get => (string)BibOption; set => BibOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> SportClassOption { get; private set; }

        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [JsonPropertyName("sportClass")]
        public string SportClass { get => (string)SportClassOption; set => SportClassOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<string>> GuideParticipantIdsOption { get; private set; }

        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [JsonPropertyName("guideParticipantIds")]
        public List<string> GuideParticipantIds { get => (List<string>)GuideParticipantIdsOption; set => GuideParticipantIdsOption = new Option<List<string>>(value); }
        
        /// <summary>
        /// Gets or Sets StartPosition
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartPositionOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartPosition
        /// </summary>
        [JsonPropertyName("startPosition")]
        public string StartPosition { get => (string)StartPositionOption; set => StartPositionOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets StartOrder
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> StartOrderOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartOrder
        /// </summary>
        [JsonPropertyName("startOrder")]
        public int? StartOrder { get => (int?)StartOrderOption; set => StartOrderOption = new Option<int?>(value); }
        
        /// <summary>
        /// Gets or Sets StartUnit
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> StartUnitOption { get; private set; }

        /// <summary>
        /// Gets or Sets StartUnit
        /// </summary>
        [JsonPropertyName("startUnit")]
        public string StartUnit { get => (string)StartUnitOption; set => StartUnitOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RankOption { get; private set; }

        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [JsonPropertyName("rank")]
        public string Rank { get => (string)RankOption; set => RankOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets RankIsEqual
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> RankIsEqualOption { get; private set; }

        /// <summary>
        /// Gets or Sets RankIsEqual
        /// </summary>
        [JsonPropertyName("rankIsEqual")]
        public bool? RankIsEqual { get => (bool?)RankIsEqualOption; set => RankIsEqualOption = new Option<bool?>(value); }
        
        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<int?> RankOrderOption { get; private set; }

        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [JsonPropertyName("rankOrder")]
        public int? RankOrder { get => (int?)RankOrderOption; set => RankOrderOption = new Option<int?>(value); }
        
        /// <summary>
        /// Gets or Sets UnitRank
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> UnitRankOption { get; private set; }

        /// <summary>
        /// Gets or Sets UnitRank
        /// </summary>
        [JsonPropertyName("unitRank")]
        public string UnitRank { get => (string)UnitRankOption; set => UnitRankOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets UnitRankIsEqual
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> UnitRankIsEqualOption { get; private set; }

        /// <summary>
        /// Gets or Sets UnitRankIsEqual
        /// </summary>
        [JsonPropertyName("unitRankIsEqual")]
        public bool? UnitRankIsEqual { get => (bool?)UnitRankIsEqualOption; set => UnitRankIsEqualOption = new Option<bool?>(value); }
        
        /// <summary>
        /// Gets or Sets OtherRankOrder
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<Dictionary<string, int>> OtherRankOrderOption { get; private set; }

        /// <summary>
        /// Gets or Sets OtherRankOrder
        /// </summary>
        [JsonPropertyName("otherRankOrder")]
        public Dictionary<string, int> OtherRankOrder { get => (Dictionary<string, int>)OtherRankOrderOption; set => OtherRankOrderOption = new Option<Dictionary<string, int>>(value); }
        
        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> ResultOption { get; private set; }

        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [JsonPropertyName("result")]
        public string Result { get => (string)ResultOption; set => ResultOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets Irm
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> IrmOption { get; private set; }

        /// <summary>
        /// Gets or Sets Irm
        /// </summary>
        [JsonPropertyName("irm")]
        public string Irm { get => (string)IrmOption; set => IrmOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DiffOption { get; private set; }

        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
        [JsonPropertyName("diff")]
        public string Diff { get => (string)DiffOption; set => DiffOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets DqRule
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DqRuleOption { get; private set; }

        /// <summary>
        /// Gets or Sets DqRule
        /// </summary>
        [JsonPropertyName("dqRule")]
        public string DqRule { get => (string)DqRuleOption; set => DqRuleOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets DqDescription
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> DqDescriptionOption { get; private set; }

        /// <summary>
        /// Gets or Sets DqDescription
        /// </summary>
        [JsonPropertyName("dqDescription")]
        public string DqDescription { get => (string)DqDescriptionOption; set => DqDescriptionOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets UnderProtest
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<bool?> UnderProtestOption { get; private set; }

        /// <summary>
        /// Gets or Sets UnderProtest
        /// </summary>
        [JsonPropertyName("underProtest")]
        public bool? UnderProtest { get => (bool?)UnderProtestOption; set => UnderProtestOption = new Option<bool?>(value); }
        
        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<CombinedResultRelatedRankings> RelatedRankingsOption { get; private set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [JsonPropertyName("relatedRankings")]
        public CombinedResultRelatedRankings RelatedRankings { get => (CombinedResultRelatedRankings)RelatedRankingsOption; set => RelatedRankingsOption = new Option<CombinedResultRelatedRankings>(value); }
        
        /// <summary>
        /// Gets or Sets QualificationMark
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> QualificationMarkOption { get; private set; }

        /// <summary>
        /// Gets or Sets QualificationMark
        /// </summary>
        [JsonPropertyName("qualificationMark")]
        public string QualificationMark { get => (string)QualificationMarkOption; set => QualificationMarkOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets PotentialQualificationMark
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PotentialQualificationMarkOption { get; private set; }

        /// <summary>
        /// Gets or Sets PotentialQualificationMark
        /// </summary>
        [JsonPropertyName("potentialQualificationMark")]
        public string PotentialQualificationMark { get => (string)PotentialQualificationMarkOption; set => PotentialQualificationMarkOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets QualificationPhase
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> QualificationPhaseOption { get; private set; }

        /// <summary>
        /// Gets or Sets QualificationPhase
        /// </summary>
        [JsonPropertyName("qualificationPhase")]
        public string QualificationPhase { get => (string)QualificationPhaseOption; set => QualificationPhaseOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets RecordFlags
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> RecordFlagsOption { get; private set; }

        /// <summary>
        /// Gets or Sets RecordFlags
        /// </summary>
        [JsonPropertyName("recordFlags")]
        public string RecordFlags { get => (string)RecordFlagsOption; set => RecordFlagsOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets RecordData
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<RecordData>> RecordDataOption { get; private set; }

        /// <summary>
        /// Gets or Sets RecordData
        /// </summary>
        [JsonPropertyName("recordData")]
        public List<RecordData> RecordData { get => (List<RecordData>)RecordDataOption; set => RecordDataOption = new Option<List<RecordData>>(value); }
        
        /// <summary>
        /// Gets or Sets PreviousPhase
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousPhaseOption { get; private set; }

        /// <summary>
        /// Gets or Sets PreviousPhase
        /// </summary>
        [JsonPropertyName("previousPhase")]
        public string PreviousPhase { get => (string)PreviousPhaseOption; set => PreviousPhaseOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets PreviousPersonalBest
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousPersonalBestOption { get; private set; }

        /// <summary>
        /// Gets or Sets PreviousPersonalBest
        /// </summary>
        [JsonPropertyName("previousPersonalBest")]
        public string PreviousPersonalBest { get => (string)PreviousPersonalBestOption; set => PreviousPersonalBestOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets PreviousSeasonBest
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> PreviousSeasonBestOption { get; private set; }

        /// <summary>
        /// Gets or Sets PreviousSeasonBest
        /// </summary>
        [JsonPropertyName("previousSeasonBest")]
        public string PreviousSeasonBest { get => (string)PreviousSeasonBestOption; set => PreviousSeasonBestOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets WorldRank
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<string> WorldRankOption { get; private set; }

        /// <summary>
        /// Gets or Sets WorldRank
        /// </summary>
        [JsonPropertyName("worldRank")]
        public string WorldRank { get => (string)WorldRankOption; set => WorldRankOption = new Option<string>(value); }
        
        /// <summary>
        /// Gets or Sets Rounds
        /// </summary>
        [JsonIgnore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Option<List<HeightRound>> RoundsOption { get; private set; }

        /// <summary>
        /// Gets or Sets Rounds
        /// </summary>
        [JsonPropertyName("rounds")]
        public List<HeightRound> Rounds { get => (List<HeightRound>)RoundsOption; set => RoundsOption = new Option<List<HeightRound>>(value); }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This builds a multi-line text for logs and debugging only. Its layout is not the
            // wire format, and nothing here reads it back.
            var sb = new StringBuilder();
            // Lines end in a bare newline character, not the platform line ending, so the text
            // looks the same on every system.
            sb.Append("class HeightResult {\n");
            // A null or unset string, and a nullable value with no value, both append nothing.
            // Unset and empty fields therefore look alike here: the label is followed by an empty
            // line end.
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            // Nullable enums print their member name when set and nothing when null.
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            // StringBuilder.Append of a List uses List.ToString, which gives the type name rather
            // than the elements. The guide ids themselves never appear in this text.
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  StartPosition: ").Append(StartPosition).Append("\n");
            // A set int prints in the current culture's number format. A null one prints nothing.
            sb.Append("  StartOrder: ").Append(StartOrder).Append("\n");
            sb.Append("  StartUnit: ").Append(StartUnit).Append("\n");
            sb.Append("  PreviousCard: ").Append(PreviousCard).Append("\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            // A set bool prints as True or False. A null one prints nothing, so false and unset
            // can be told apart here.
            sb.Append("  RankIsEqual: ").Append(RankIsEqual).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  UnitRank: ").Append(UnitRank).Append("\n");
            sb.Append("  UnitRankIsEqual: ").Append(UnitRankIsEqual).Append("\n");
            // The dictionary also prints only its type name, not its keys or orders.
            sb.Append("  OtherRankOrder: ").Append(OtherRankOrder).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  Irm: ").Append(Irm).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  DqRule: ").Append(DqRule).Append("\n");
            sb.Append("  DqDescription: ").Append(DqDescription).Append("\n");
            sb.Append("  Card: ").Append(Card).Append("\n");
            sb.Append("  UnderProtest: ").Append(UnderProtest).Append("\n");
            // The related rankings print through that type's own ToString.
            sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
            sb.Append("  QualificationMark: ").Append(QualificationMark).Append("\n");
            sb.Append("  PotentialQualificationMark: ").Append(PotentialQualificationMark).Append("\n");
            sb.Append("  QualificationPhase: ").Append(QualificationPhase).Append("\n");
            sb.Append("  RecordFlags: ").Append(RecordFlags).Append("\n");
            // The record list prints only its type name, not the record entries.
            sb.Append("  RecordData: ").Append(RecordData).Append("\n");
            sb.Append("  PreviousPhase: ").Append(PreviousPhase).Append("\n");
            sb.Append("  PreviousPersonalBest: ").Append(PreviousPersonalBest).Append("\n");
            sb.Append("  PreviousSeasonBest: ").Append(PreviousSeasonBest).Append("\n");
            sb.Append("  WorldRank: ").Append(WorldRank).Append("\n");
            // The attempt list prints only its type name. The individual heights and attempts
            // never appear in this text.
            sb.Append("  Rounds: ").Append(Rounds).Append("\n");
            sb.Append("}\n");
            // The closing brace line ends with a newline as well, so several results joined
            // together each start on a fresh line.
            return sb.ToString();
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is checked, so every instance passes validation whatever its content,
            // including null or unset fields and empty lists.
            yield break;
        }
    }
}
