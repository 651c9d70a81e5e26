using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// RaceResult
    /// </summary>
    [DataContract]
    public class RaceResult : IEquatable<RaceResult>, IValidatableObject, BasicDradeZaResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaceResult" /> class.
        /// </summary>
        /// <param name="participantId">Stable participant ID..</param>
        /// <param name="participantType">participantType.</param>
        /// <param name="bib">Bib number or start number as used in the association the timing is used for&amp;#39;.</param>
        /// <param name="sportClass">Sport Classification Code of the participant as defined in WPA Classification Code (genetic code), e.g. T12C..</param>
        /// <param name="guideParticipantIds">Stable participant IDs of a guide..</param>
        /// <param name="startPosition">startPosition.</param>
        /// <param name="startOrder">Start Order represents the final ranking from a Pre-Qualification serie. May be used in finals.&#39;.</param>
        /// <param name="startUnit">startUnit.</param>
        /// <param name="previousCard">previousCard.</param>
        /// <param name="rank">Preliminary rank.&#39;.</param>
        /// <param name="rankIsEqual">True: rank is equal to the one from the athlete below.&#39;.</param>
        /// <param name="rankOrder">Preliminary rank as a number used for sorting numerically.&#39;.</param>
        /// <param name="unitRank">rank in a unit, i.e. when country is given as unit, it is the rank in a country.&#39;.</param>
        /// <param name="unitRankIsEqual">True: rank in a unit is equal to the one from the athlete below.&#39;.</param>
        /// <param name="otherRankOrder">Rank order for alternative result rankings grouped by &amp;#39;rankingId&amp;#39;.</param>
        /// <param name="medal">medal.</param>
        /// <param name="result">Result of the current race formatted for displaying.&#39;.</param>
        /// <param name="irm">Indoor result mark (for hand timed races).&#39;.</param>
        /// <param name="diff">Time difference to the previous athlete&#39;s time.&#39;.</param>
        /// <param name="dqRule">dqRule.</param>
        /// <param name="dqDescription">dqDescription.</param>
        /// <param name="card">card.</param>
        /// <param name="underProtest">underProtest.</param>
        /// <param name="relatedRankings">List of relative rankings. A race result might be part of certain rankings, e.g. a medal ranking..</param>
        /// <param name="qualificationMark">Qualification mark it this result.&#39;.</param>
        /// <param name="potentialQualificationMark">Potential qualification mark, when the result would be qualification if something changes or starts/schedules complied to ruling.&#39;.</param>
        /// <param name="qualificationPhase">Phase (sprint, final) prerequisite for the qualification mark.&#39;.</param>
        /// <param name="recordFlags">abbreviation of used record flags, first meeting, second continental, third world, additional records will not be reported here&#39;.</param>
        /// <param name="recordData">List of records broken with this result.&#39;.</param>
        /// <param name="previousPhase">previousPhase.</param>
        /// <param name="previousPersonalBest">previousPersonalBest.</param>
        /// <param name="previousSeasonBest">previousSeasonBest.</param>
        /// <param name="worldRank">World rank This property is related to world athletics outview rankings: https://outview.worldathletics.org/rankings.&#39;.</param>
        /// <param name="isPhoto">isPhoto.</param>
        /// <param name="isUnconfirmed">isUnconfirmed.</param>
        /// <param name="penalties">Penalties in field events (x&#x3D;pass, f&#x3D;fouls) for the details, see attempts..</param>
        /// <param name="penaltyZoneTime">Longest time out of zone (e.g. heptathlon cycling) .&#39;.</param>
        /// <param name="reactionTime">Reaction time in a hundredth of a second.&#39;.</param>
        /// <param name="reactionTimeGuide">RTS - reaction time shown in scoreboards.&#39;.</param>
        /// <param name="falseStart">falseStart.</param>
        /// <param name="lastFalseStart">lastFalseStart.</param>
        /// <param name="laneInfringement">disqualified by entering neighbour&#39;s lane.&#39;.</param>
        /// <param name="previousLaneInfringement">lane infringed during preliminary rounds.&#39;.</param>
        /// <param name="raceMembers">raceMembers.</param>
        /// <param name="intermediates">intermediates.</param>
        public RaceResult(string participantId = default(string), ParticipantType participantType = default(ParticipantType), string bib = default(string), string sportClass = default(string), List<string> guideParticipantIds = default(List<string>), string startPosition = default(string), int? startOrder = default(int?), string startUnit = default(string), CardType previousCard = default(CardType), string rank = default(string), bool? rankIsEqual = default(bool?), int? rankOrder = default(int?), string unitRank = default(string), bool? unitRankIsEqual = default(bool?), Dictionary<string, int?> otherRankOrder = default(Dictionary<string, int?>), MedalType medal = default(MedalType), string result = default(string), string irm = default(string), string diff = default(string), string dqRule = default(string), string dqDescription = default(string), CardType card = default(CardType), bool? underProtest = default(bool?), CombinedResultRelatedRankings relatedRankings = default(CombinedResultRelatedRankings), string qualificationMark = default(string), string potentialQualificationMark = default(string), string qualificationPhase = default(string), string recordFlags = default(string), List<RecordData> recordData = default(List<RecordData>), string previousPhase = default(string), string previousPersonalBest = default(string), string previousSeasonBest = default(string), string worldRank = default(string), bool? isPhoto = default(bool?), bool? isUnconfirmed = default(bool?), string penalties = default(string), string penaltyZoneTime = default(string), string reactionTime = default(string), string reactionTimeGuide = default(string), string falseStart = default(string), bool? lastFalseStart = default(bool?), string laneInfringement = default(string), string previousLaneInfringement = default(string), List<RaceMember> raceMembers = default(List<RaceMember>), List<RaceIntermediate> intermediates = default(List<RaceIntermediate>))
        {
            // Every parameter is optional and defaults to its type's default, so new RaceResult()
            // builds a record with nothing set. There are 45 parameters, so named arguments are
            // the reliable way to set a few of them. A positional call breaks silently if a
            // parameter is ever inserted or reordered, because neighbouring strings share a type.
            // Values are stored exactly as given, with no null or format check. List and
            // dictionary arguments are kept by reference, not copied. Changes the caller makes to
            // them later show up in this record, in its Equals result and in its JSON.
            this.ParticipantId = participantId;
            this.ParticipantType = participantType;
            this.Bib = bib;
            this.SportClass = sportClass;
            // A null list and an empty list differ for Equals, and JSON output omits only the null
            // one. Use one form consistently for a participant without a guide.
            this.GuideParticipantIds = guideParticipantIds;
            this.StartPosition = startPosition;
            this.StartOrder = startOrder;
            this.StartUnit = startUnit;
            this.PreviousCard = previousCard;
            // Rank is text for display, so sorting results by it compares character by character
            // and puts "10" before "2". RankOrder is the numeric value meant for ordering. The two
            // are set independently, and nothing here keeps them consistent.
            this.Rank = rank;
            // A null RankIsEqual differs from false in every respect this class handles: Equals
            // treats them as different, the hash includes false but skips null, and JSON writes
            // false but omits null.
            this.RankIsEqual = rankIsEqual;
            // A null RankOrder is allowed. Code that sorts on it must decide where unranked
            // results go, since nullable comparison treats null as smaller than any number.
            this.RankOrder = rankOrder;
            this.UnitRank = unitRank;
            this.UnitRankIsEqual = unitRankIsEqual;
            // Each key is a ranking id and each value a rank order within that ranking. Values are
            // nullable, so a key can be present with no order. In JSON, a null dictionary is
            // omitted entirely, while an empty dictionary is written as {}.
            this.OtherRankOrder = otherRankOrder;
            this.Medal = medal;
            // This value is preformatted display text, not a number or a duration. Equals and the
            // hash treat it as an opaque string, so two results with the same time written
            // differently are unequal.
            this.Result = result;
            this.Irm = irm;
            // Diff is display text, like Result, and is not recomputed from Result here. Changing
            // Result does not update Diff.
            this.Diff = diff;
            this.DqRule = dqRule;
            this.DqDescription = dqDescription;
            this.Card = card;
            this.UnderProtest = underProtest;
            this.RelatedRankings = relatedRankings;
            this.QualificationMark = qualificationMark;
            this.PotentialQualificationMark = potentialQualificationMark;
            this.QualificationPhase = qualificationPhase;
            this.RecordFlags = recordFlags;
            // RecordFlags and RecordData are set independently. Nothing here checks that the flags
            // match the listed records.
            this.RecordData = recordData;
            this.PreviousPhase = previousPhase;
            this.PreviousPersonalBest = previousPersonalBest;
            this.PreviousSeasonBest = previousSeasonBest;
            this.WorldRank = worldRank;
            this.IsPhoto = isPhoto;
            this.IsUnconfirmed = isUnconfirmed;
            this.Penalties = penalties;
            this.PenaltyZoneTime = penaltyZoneTime;
            this.ReactionTime = reactionTime;
            this.ReactionTimeGuide = reactionTimeGuide;
            this.FalseStart = falseStart;
            this.LastFalseStart = lastFalseStart;
            this.LaneInfringement = laneInfringement;
            this.PreviousLaneInfringement = previousLaneInfringement;
            // The member and intermediate lists keep whatever order the caller gives. Equals is
            // order-sensitive, so two records holding the same splits in different orders compare
            // unequal.
            this.RaceMembers = raceMembers;
            this.Intermediates = intermediates;

        }

        /// <summary>
        /// Stable participant ID.
        /// </summary>
        /// <value>Stable participant ID.</value>
        [DataMember(Name="participantId", EmitDefaultValue=false)]
        public string ParticipantId { get; set; }


        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [DataMember(Name="participantType", EmitDefaultValue=false)]
        public ParticipantType? ParticipantType { get; set; }

        /// <summary>
        /// Bib number or start number as used in the association the timing is used for&#39;
        /// </summary>
        /// <value>Bib number or start number as used in the association the timing is used for&#39;</value>
        [DataMember(Name="bib", EmitDefaultValue=false)]
        public string Bib { get; set; }

        /// <summary>
        /// Sport Classification Code of the participant as defined in WPA Classification Code (genetic code), e.g. T12C.
        /// </summary>
        /// <value>Sport Classification Code of the participant as defined in WPA Classification Code (genetic code), e.g. T12C.</value>
        [DataMember(Name="sportClass", EmitDefaultValue=false)]
        public string SportClass { get; set; }

        /// <summary>
        /// Stable participant IDs of a guide.
        /// </summary>
        /// <value>Stable participant IDs of a guide.</value>
        [DataMember(Name="guideParticipantIds", EmitDefaultValue=false)]
        public List<string> GuideParticipantIds { get; set; }


        /// <summary>
        /// Gets or Sets StartPosition
        /// </summary>
        [DataMember(Name="startPosition", EmitDefaultValue=false)]
        public string StartPosition { get; set; }

        /// <summary>
        /// Start Order represents the final ranking from a Pre-Qualification serie. May be used in finals.&#39;
        /// </summary>
        /// <value>Start Order represents the final ranking from a Pre-Qualification serie. May be used in finals.&#39;</value>
        [DataMember(Name="startOrder", EmitDefaultValue=false)]
        public int? StartOrder { get; set; }


        /// <summary>
        /// Gets or Sets StartUnit
        /// </summary>
        [DataMember(Name="startUnit", EmitDefaultValue=false)]
        public string StartUnit { get; set; }


        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [DataMember(Name="previousCard", EmitDefaultValue=false)]
        public CardType? PreviousCard { get; set; }

        /// <summary>
        /// Preliminary rank.&#39;
        /// </summary>
        /// <value>Preliminary rank.&#39;</value>
        [DataMember(Name="rank", EmitDefaultValue=false)]
        public string Rank { get; set; }

        /// <summary>
        /// True: rank is equal to the one from the athlete below.&#39;
        /// </summary>
        /// <value>True: rank is equal to the one from the athlete below.&#39;</value>
        [DataMember(Name="rankIsEqual", EmitDefaultValue=false)]
        public bool? RankIsEqual { get; set; }

        /// <summary>
        /// Preliminary rank as a number used for sorting numerically.&#39;
        /// </summary>
        /// <value>Preliminary rank as a number used for sorting numerically.&#39;</value>
        [DataMember(Name="rankOrder", EmitDefaultValue=false)]
        public int? RankOrder { get; set; }

        /// <summary>
        /// rank in a unit, i.e. when country is given as unit, it is the rank in a country.&#39;
        /// </summary>
        /// <value>rank in a unit, i.e. when country is given as unit, it is the rank in a country.&#39;</value>
        [DataMember(Name="unitRank", EmitDefaultValue=false)]
        public string UnitRank { get; set; }

        /// <summary>
        /// True: rank in a unit is equal to the one from the athlete below.&#39;
        /// </summary>
        /// <value>True: rank in a unit is equal to the one from the athlete below.&#39;</value>
        [DataMember(Name="unitRankIsEqual", EmitDefaultValue=false)]
        public bool? UnitRankIsEqual { get; set; }

        /// <summary>
        /// Rank order for alternative result rankings grouped by &#39;rankingId&#39;
        /// </summary>
        /// <value>Rank order for alternative result rankings grouped by &#39;rankingId&#39;</value>
        [DataMember(Name="otherRankOrder", EmitDefaultValue=false)]
        public Dictionary<string, int?> OtherRankOrder { get; set; }


        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [DataMember(Name="medal", EmitDefaultValue=false)]
        public MedalType? Medal { get; set; }

        /// <summary>
        /// Result of the current race formatted for displaying.&#39;
        /// </summary>
        /// <value>Result of the current race formatted for displaying.&#39;</value>
        [DataMember(Name="result", EmitDefaultValue=false)]
        public string Result { get; set; }

        /// <summary>
        /// Indoor result mark (for hand timed races).&#39;
        /// </summary>
        /// <value>Indoor result mark (for hand timed races).&#39;</value>
        [DataMember(Name="irm", EmitDefaultValue=false)]
        public string Irm { get; set; }

        /// <summary>
        /// Time difference to the previous athlete&#39;s time.&#39;
        /// </summary>
        /// <value>Time difference to the previous athlete&#39;s time.&#39;</value>
        [DataMember(Name="diff", EmitDefaultValue=false)]
        public string Diff { get; set; }


        /// <summary>
        /// Gets or Sets DqRule
        /// </summary>
        [DataMember(Name="dqRule", EmitDefaultValue=false)]
        public string DqRule { get; set; }


        /// <summary>
        /// Gets or Sets DqDescription
        /// </summary>
        [DataMember(Name="dqDescription", EmitDefaultValue=false)]
        public string DqDescription { get; set; }


        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [DataMember(Name="card", EmitDefaultValue=false)]
        public CardType? Card { get; set; }


        /// <summary>
        /// Gets or Sets UnderProtest
        /// </summary>
        [DataMember(Name="underProtest", EmitDefaultValue=false)]
        public bool? UnderProtest { get; set; }

        /// <summary>
        /// List of relative rankings. A race result might be part of certain rankings, e.g. a medal ranking.
        /// </summary>
        /// <value>List of relative rankings. A race result might be part of certain rankings, e.g. a medal ranking.</value>
        [DataMember(Name="relatedRankings", EmitDefaultValue=false)]
        public CombinedResultRelatedRankings RelatedRankings { get; set; }

        /// <summary>
        /// Qualification mark it this result.&#39;
        /// </summary>
        /// <value>Qualification mark it this result.&#39;</value>
        [DataMember(Name="qualificationMark", EmitDefaultValue=false)]
        public string QualificationMark { get; set; }

        /// <summary>
        /// Potential qualification mark, when the result would be qualification if something changes or starts/schedules complied to ruling.&#39;
        /// </summary>
        /// <value>Potential qualification mark, when the result would be qualification if something changes or starts/schedules complied to ruling.&#39;</value>
        [DataMember(Name="potentialQualificationMark", EmitDefaultValue=false)]
        public string PotentialQualificationMark { get; set; }

        /// <summary>
        /// Phase (sprint, final) prerequisite for the qualification mark.&#39;
        /// </summary>
        /// <value>Phase (sprint, final) prerequisite for the qualification mark.&#39;</value>
        [DataMember(Name="qualificationPhase", EmitDefaultValue=false)]
        public string QualificationPhase { get; set; }

        /// <summary>
        /// abbreviation of used record flags, first meeting, second continental, third world, additional records will not be reported here&#39;
        /// </summary>
        /// <value>abbreviation of used record flags, first meeting, second continental, third world, additional records will not be reported here&#39;</value>
        [DataMember(Name="recordFlags", EmitDefaultValue=false)]
        public string RecordFlags { get; set; }

        /// <summary>
        /// List of records broken with this result.&#39;
        /// </summary>
        /// <value>List of records broken with this result.&#39;</value>
        [DataMember(Name="recordData", EmitDefaultValue=false)]
        public List<RecordData> RecordData { get; set; }


        /// <summary>
        /// Gets or Sets PreviousPhase
        /// </summary>
        [DataMember(Name="previousPhase", EmitDefaultValue=false)]
        public string PreviousPhase { get; set; }


        /// <summary>
        /// Gets or Sets PreviousPersonalBest
        /// </summary>
        [DataMember(Name="previousPersonalBest", EmitDefaultValue=false)]
        public string PreviousPersonalBest { get; set; }


        /// <summary>
        /// Gets or Sets PreviousSeasonBest
        /// </summary>
        [DataMember(Name="previousSeasonBest", EmitDefaultValue=false)]
        public string PreviousSeasonBest { get; set; }

        /// <summary>
        /// World rank This property is related to world athletics outview rankings: https://outview.worldathletics.org/rankings.&#39;
        /// </summary>
        /// <value>World rank This property is related to world athletics outview rankings: https://outview.worldathletics.org/rankings.&#39;</value>
        [DataMember(Name="worldRank", EmitDefaultValue=false)]
        public string WorldRank { get; set; }


        /// <summary>
        /// Gets or Sets IsPhoto
        /// </summary>
        [DataMember(Name="isPhoto", EmitDefaultValue=false)]
        public bool? IsPhoto { get; set; }


        /// <summary>
        /// Gets or Sets IsUnconfirmed
        /// </summary>
        [DataMember(Name="isUnconfirmed", EmitDefaultValue=false)]
        public bool? IsUnconfirmed { get; set; }

        /// <summary>
        /// Penalties in field events (x&#x3D;pass, f&#x3D;fouls) for the details, see attempts.
        /// </summary>
        /// <value>Penalties in field events (x&#x3D;pass, f&#x3D;fouls) for the details, see attempts.</value>
        [DataMember(Name="penalties", EmitDefaultValue=false)]
        public string Penalties { get; set; }

        /// <summary>
        /// Longest time out of zone (e.g. heptathlon cycling) .&#39;
        /// </summary>
        /// <value>Longest time out of zone (e.g. heptathlon cycling) .&#39;</value>
        [DataMember(Name="penaltyZoneTime", EmitDefaultValue=false)]
        public string PenaltyZoneTime { get; set; }

        /// <summary>
        /// Reaction time in a hundredth of a second.&#39;
        /// </summary>
        /// <value>Reaction time in a hundredth of a second.&#39;</value>
        [DataMember(Name="reactionTime", EmitDefaultValue=false)]
        public string ReactionTime { get; set; }

        /// <summary>
        /// RTS - reaction time shown in scoreboards.&#39;
        /// </summary>
        /// <value>RTS - reaction time shown in scoreboards.&#39;</value>
        [DataMember(Name="reactionTimeGuide", EmitDefaultValue=false)]
        public string ReactionTimeGuide { get; set; }


        /// <summary>
        /// Gets or Sets FalseStart
        /// </summary>
        [DataMember(Name="falseStart", EmitDefaultValue=false)]
        public string FalseStart { get; set; }


        /// <summary>
        /// Gets or Sets LastFalseStart
        /// </summary>
        [DataMember(Name="lastFalseStart", EmitDefaultValue=false)]
        public bool? LastFalseStart { get; set; }

        /// <summary>
        /// disqualified by entering neighbour&#39;s lane.&#39;
        /// </summary>
        /// <value>disqualified by entering neighbour&#39;s lane.&#39;</value>
        [DataMember(Name="laneInfringement", EmitDefaultValue=false)]
        public string LaneInfringement { get; set; }

        /// <summary>
        /// lane infringed during preliminary rounds.&#39;
        /// </summary>
        /// <value>lane infringed during preliminary rounds.&#39;</value>
        [DataMember(Name="previousLaneInfringement", EmitDefaultValue=false)]
        public string PreviousLaneInfringement { get; set; }


        /// <summary>
        /// Gets or Sets RaceMembers
        /// </summary>
        [DataMember(Name="raceMembers", EmitDefaultValue=false)]
        public List<RaceMember> RaceMembers { get; set; }
        /// <summary>
        /// Gets or Sets Intermediates
        /// </summary>
        [DataMember(Name="intermediates", EmitDefaultValue=false)]
        public List<RaceIntermediate> Intermediates { get; set; }
        /// <summary>
        /// Unformatted result of a cup ranking (points), next to the formatted Result
        /// </summary>
        [DataMember(Name="rawResult", EmitDefaultValue=false)]
        public double? RawResult { get; set; }
        /// <summary>
        /// Name of the split at which a cup ranking is decided
        /// </summary>
        [DataMember(Name="highestSplit", EmitDefaultValue=false)]
        public string HighestSplit { get; set; }
        /// <summary>
        /// Rank at that split
        /// </summary>
        [DataMember(Name="intermediateRank", EmitDefaultValue=false)]
        public int? IntermediateRank { get; set; }
        /// <summary>
        /// Wind speed of the unit, formatted with sign and one decimal
        /// </summary>
        [DataMember(Name="unitWindSpeed", EmitDefaultValue=false)]
        public string UnitWindSpeed { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // StringBuilder.Append writes nothing for a null argument. A null property and an
            // empty string therefore both print as the label followed directly by the line break,
            // for example "Bib: ". Nullable bools print as True or False. The lists and the
            // dictionary print their type name, not their items, so this text cannot show guides,
            // records, members, intermediates or other rank orders. Lines end with "\n" on every
            // platform, not Environment.NewLine. The header always reads "class RaceResult",
            // including for a derived type that does not override this method.
            var sb = new StringBuilder();
            sb.Append("class RaceResult {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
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
            sb.Append("  IsPhoto: ").Append(IsPhoto).Append("\n");
            sb.Append("  IsUnconfirmed: ").Append(IsUnconfirmed).Append("\n");
            sb.Append("  Penalties: ").Append(Penalties).Append("\n");
            sb.Append("  PenaltyZoneTime: ").Append(PenaltyZoneTime).Append("\n");
            sb.Append("  ReactionTime: ").Append(ReactionTime).Append("\n");
            sb.Append("  ReactionTimeGuide: ").Append(ReactionTimeGuide).Append("\n");
            sb.Append("  FalseStart: ").Append(FalseStart).Append("\n");
            sb.Append("  LastFalseStart: ").Append(LastFalseStart).Append("\n");
            sb.Append("  LaneInfringement: ").Append(LaneInfringement).Append("\n");
            sb.Append("  PreviousLaneInfringement: ").Append(PreviousLaneInfringement).Append("\n");
            sb.Append("  RaceMembers: ").Append(RaceMembers).Append("\n");
            sb.Append("  Intermediates: ").Append(Intermediates).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Json.NET honours [DataContract] and [DataMember], so only members marked DataMember
            // are written, under their Name values such as "participantId" and "rankIsEqual".
            // EmitDefaultValue=false drops every member that holds its type's default. For the
            // strings, nullable values and lists here that default is null, so an unset field is
            // absent from the output rather than written as null. A nullable bool set to false or
            // a nullable int set to 0 is not the default and is still written. An empty list is
            // also written, as []. Indented formatting only adds whitespace. The method is
            // virtual, so a derived type can change the output.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null both for a null argument and for any object that is not a
            // RaceResult, and the typed overload turns that null into false. An instance of a
            // derived type passes the cast and is compared on the properties declared here only.
            return this.Equals(input as RaceResult);
        }

        /// <summary>
        /// Returns true if RaceResult instances are equal
        /// </summary>
        /// <param name="input">Instance of RaceResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(RaceResult input)
        {
            // This check must stay ahead of the comparison below, which reads input's properties
            // on every clause. Without it, comparing against null would throw
            // NullReferenceException instead of returning false.
            if (input == null)
                return false;

            // Every clause follows the same rule: two nulls are equal, and a null never equals a
            // value. So a null string never equals an empty string, and a null list never equals
            // an empty list. String properties compare by exact ordinal content with no trimming,
            // case folding or number parsing. A Result of "10.50" and one of "10.5" make two
            // records unequal, and so do Rank "1" and " 1". Lists compare element by element in
            // order through each element's own Equals, so the same guides, records, members or
            // intermediates in another order count as a difference. The && chain stops at the
            // first property that differs.
            return 
                (
                    this.ParticipantId == input.ParticipantId ||
                    (this.ParticipantId != null &&
                    this.ParticipantId.Equals(input.ParticipantId))
                ) && 
                (
                    this.ParticipantType == input.ParticipantType ||
                    (this.ParticipantType != null &&
                    this.ParticipantType.Equals(input.ParticipantType))
                ) && 
                (
                    this.Bib == input.Bib ||
                    (this.Bib != null &&
                    this.Bib.Equals(input.Bib))
                ) && 
                (
                    this.SportClass == input.SportClass ||
                    (this.SportClass != null &&
                    this.SportClass.Equals(input.SportClass))
                ) && 
                (
                    this.GuideParticipantIds == input.GuideParticipantIds ||
                    this.GuideParticipantIds != null &&
                    input.GuideParticipantIds != null &&
                    this.GuideParticipantIds.SequenceEqual(input.GuideParticipantIds)
                ) && 
                (
                    this.StartPosition == input.StartPosition ||
                    (this.StartPosition != null &&
                    this.StartPosition.Equals(input.StartPosition))
                ) && 
                (
                    this.StartOrder == input.StartOrder ||
                    (this.StartOrder != null &&
                    this.StartOrder.Equals(input.StartOrder))
                ) && 
                (
                    this.StartUnit == input.StartUnit ||
                    (this.StartUnit != null &&
                    this.StartUnit.Equals(input.StartUnit))
                ) && 
                (
                    this.PreviousCard == input.PreviousCard ||
                    (this.PreviousCard != null &&
                    this.PreviousCard.Equals(input.PreviousCard))
                ) && 
                (
                    this.Rank == input.Rank ||
                    (this.Rank != null &&
                    this.Rank.Equals(input.Rank))
                ) && 
                (
                    this.RankIsEqual == input.RankIsEqual ||
                    (this.RankIsEqual != null &&
                    this.RankIsEqual.Equals(input.RankIsEqual))
                ) && 
                (
                    this.RankOrder == input.RankOrder ||
                    (this.RankOrder != null &&
                    this.RankOrder.Equals(input.RankOrder))
                ) && 
                (
                    this.UnitRank == input.UnitRank ||
                    (this.UnitRank != null &&
                    this.UnitRank.Equals(input.UnitRank))
                ) && 
                (
                    this.UnitRankIsEqual == input.UnitRankIsEqual ||
                    (this.UnitRankIsEqual != null &&
                    this.UnitRankIsEqual.Equals(input.UnitRankIsEqual))
                ) && 
                (
                    this.OtherRankOrder == input.OtherRankOrder ||
                    this.OtherRankOrder != null &&
                    input.OtherRankOrder != null &&
                    this.OtherRankOrder.SequenceEqual(input.OtherRankOrder)
                ) && 
                (
                    this.Medal == input.Medal ||
                    (this.Medal != null &&
                    this.Medal.Equals(input.Medal))
                ) && 
                (
                    this.Result == input.Result ||
                    (this.Result != null &&
                    this.Result.Equals(input.Result))
                ) && 
                (
                    this.Irm == input.Irm ||
                    (this.Irm != null &&
                    this.Irm.Equals(input.Irm))
                ) && 
                (
                    this.Diff == input.Diff ||
                    (this.Diff != null &&
                    this.Diff.Equals(input.Diff))
                ) && 
                (
                    this.DqRule == input.DqRule ||
                    (this.DqRule != null &&
                    this.DqRule.Equals(input.DqRule))
                ) && 
                (
                    this.DqDescription == input.DqDescription ||
                    (this.DqDescription != null &&
                    this.DqDescription.Equals(input.DqDescription))
                ) && 
                (
                    this.Card == input.Card ||
                    (this.Card != null &&
                    this.Card.Equals(input.Card))
                ) && 
                (
                    this.UnderProtest == input.UnderProtest ||
                    (this.UnderProtest != null &&
                    this.UnderProtest.Equals(input.UnderProtest))
                ) && 
                (
                    this.RelatedRankings == input.RelatedRankings ||
                    (this.RelatedRankings != null &&
                    this.RelatedRankings.Equals(input.RelatedRankings))
                ) && 
                (
                    this.QualificationMark == input.QualificationMark ||
                    (this.QualificationMark != null &&
                    this.QualificationMark.Equals(input.QualificationMark))
                ) && 
                (
                    this.PotentialQualificationMark == input.PotentialQualificationMark ||
                    (this.PotentialQualificationMark != null &&
                    this.PotentialQualificationMark.Equals(input.PotentialQualificationMark))
                ) && 
                (
                    this.QualificationPhase == input.QualificationPhase ||
                    (this.QualificationPhase != null &&
                    this.QualificationPhase.Equals(input.QualificationPhase))
                ) && 
                (
                    this.RecordFlags == input.RecordFlags ||
                    (this.RecordFlags != null &&
                    this.RecordFlags.Equals(input.RecordFlags))
                ) && 
                (
                    this.RecordData == input.RecordData ||
                    this.RecordData != null &&
                    input.RecordData != null &&
                    this.RecordData.SequenceEqual(input.RecordData)
                ) && 
                (
                    this.PreviousPhase == input.PreviousPhase ||
                    (this.PreviousPhase != null &&
                    this.PreviousPhase.Equals(input.PreviousPhase))
                ) && 
                (
                    this.PreviousPersonalBest == input.PreviousPersonalBest ||
                    (this.PreviousPersonalBest != null &&
                    this.PreviousPersonalBest.Equals(input.PreviousPersonalBest))
                ) && 
                (
                    this.PreviousSeasonBest == input.PreviousSeasonBest ||
                    (this.PreviousSeasonBest != null &&
                    this.PreviousSeasonBest.Equals(input.PreviousSeasonBest))
                ) && 
                (
                    this.WorldRank == input.WorldRank ||
                    (this.WorldRank != null &&
                    this.WorldRank.Equals(input.WorldRank))
                ) && 
                (
                    this.IsPhoto == input.IsPhoto ||
                    (this.IsPhoto != null &&
                    this.IsPhoto.Equals(input.IsPhoto))
                ) && 
                (
                    this.IsUnconfirmed == input.IsUnconfirmed ||
                    (this.IsUnconfirmed != null &&
                    this.IsUnconfirmed.Equals(input.IsUnconfirmed))
                ) && 
                (
                    this.Penalties == input.Penalties ||
                    (this.Penalties != null &&
                    this.Penalties.Equals(input.Penalties))
                ) && 
                (
                    this.PenaltyZoneTime == input.PenaltyZoneTime ||
                    (this.PenaltyZoneTime != null &&
                    this.PenaltyZoneTime.Equals(input.PenaltyZoneTime))
                ) && 
                (
                    this.ReactionTime == input.ReactionTime ||
                    (this.ReactionTime != null &&
                    this.ReactionTime.Equals(input.ReactionTime))
                ) && 
                (
                    this.ReactionTimeGuide == input.ReactionTimeGuide ||
                    (this.ReactionTimeGuide != null &&
                    this.ReactionTimeGuide.Equals(input.ReactionTimeGuide))
                ) && 
                (
                    this.FalseStart == input.FalseStart ||
                    (this.FalseStart != null &&
                    this.FalseStart.Equals(input.FalseStart))
                ) && 
                (
                    this.LastFalseStart == input.LastFalseStart ||
                    (this.LastFalseStart != null &&
                    this.LastFalseStart.Equals(input.LastFalseStart))
                ) && 
                (
                    this.LaneInfringement == input.LaneInfringement ||
                    (this.LaneInfringement != null &&
                    this.LaneInfringement.Equals(input.LaneInfringement))
                ) && 
                (
                    this.PreviousLaneInfringement == input.PreviousLaneInfringement ||
                    (this.PreviousLaneInfringement != null &&
                    this.PreviousLaneInfringement.Equals(input.PreviousLaneInfringement))
                ) && 
                (
                    this.RaceMembers == input.RaceMembers ||
                    this.RaceMembers != null &&
                    input.RaceMembers != null &&
                    this.RaceMembers.SequenceEqual(input.RaceMembers)
                ) && 
                (
                    this.Intermediates == input.Intermediates ||
                    this.Intermediates != null &&
                    input.Intermediates != null &&
                    this.Intermediates.SequenceEqual(input.Intermediates)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Arithmetic inside this block wraps instead of throwing OverflowException, even when
            // the project is built with overflow checking on. Wrapping is certain here: the seed
            // alone, multiplied through five properties, gives 41 * 59^5 = 29,311,896,259, which
            // is far above int.MaxValue.
            unchecked // Overflow is fine, just wrap
            {
                // Each non-null property updates the hash as hash * 59 + its own hash, starting
                // from 41. With only Bib set, the result is 41 * 59 + Bib.GetHashCode(), which is
                // 2419 + Bib.GetHashCode(). A null property is skipped without a multiply, so a
                // value's position is not encoded in the hash. ParticipantId "7" with Bib null and
                // ParticipantId null with Bib "7" both hash to 2419 + "7".GetHashCode(). Equals
                // still tells these two apart, and a shared hash only costs a collision.
                int hashCode = 41;
                // Every property read here is settable, so changing any of them after the instance
                // is stored in a HashSet or used as a Dictionary key leaves it in the wrong
                // bucket. It can then no longer be found there. String hashes are not guaranteed
                // to stay the same across processes or runtimes, so this value must not be
                // persisted or sent to the service.
                if (this.ParticipantId != null)
                    hashCode = hashCode * 59 + this.ParticipantId.GetHashCode();
                if (this.ParticipantType != null)
                    hashCode = hashCode * 59 + this.ParticipantType.GetHashCode();
                if (this.Bib != null)
                    hashCode = hashCode * 59 + this.Bib.GetHashCode();
                if (this.SportClass != null)
                    hashCode = hashCode * 59 + this.SportClass.GetHashCode();
                if (this.GuideParticipantIds != null)
                    hashCode = hashCode * 59 + SequenceHash(this.GuideParticipantIds);
                if (this.StartPosition != null)
                    hashCode = hashCode * 59 + this.StartPosition.GetHashCode();
                if (this.StartOrder != null)
                    hashCode = hashCode * 59 + this.StartOrder.GetHashCode();
                if (this.StartUnit != null)
                    hashCode = hashCode * 59 + this.StartUnit.GetHashCode();
                if (this.PreviousCard != null)
                    hashCode = hashCode * 59 + this.PreviousCard.GetHashCode();
                if (this.Rank != null)
                    hashCode = hashCode * 59 + this.Rank.GetHashCode();
                if (this.RankIsEqual != null)
                    hashCode = hashCode * 59 + this.RankIsEqual.GetHashCode();
                if (this.RankOrder != null)
                    hashCode = hashCode * 59 + this.RankOrder.GetHashCode();
                if (this.UnitRank != null)
                    hashCode = hashCode * 59 + this.UnitRank.GetHashCode();
                if (this.UnitRankIsEqual != null)
                    hashCode = hashCode * 59 + this.UnitRankIsEqual.GetHashCode();
                if (this.OtherRankOrder != null)
                    hashCode = hashCode * 59 + SequenceHash(this.OtherRankOrder);
                if (this.Medal != null)
                    hashCode = hashCode * 59 + this.Medal.GetHashCode();
                if (this.Result != null)
                    hashCode = hashCode * 59 + this.Result.GetHashCode();
                if (this.Irm != null)
                    hashCode = hashCode * 59 + this.Irm.GetHashCode();
                if (this.Diff != null)
                    hashCode = hashCode * 59 + this.Diff.GetHashCode();
                if (this.DqRule != null)
                    hashCode = hashCode * 59 + this.DqRule.GetHashCode();
                if (this.DqDescription != null)
                    hashCode = hashCode * 59 + this.DqDescription.GetHashCode();
                if (this.Card != null)
                    hashCode = hashCode * 59 + this.Card.GetHashCode();
                if (this.UnderProtest != null)
                    hashCode = hashCode * 59 + this.UnderProtest.GetHashCode();
                if (this.RelatedRankings != null)
                    hashCode = hashCode * 59 + this.RelatedRankings.GetHashCode();
                if (this.QualificationMark != null)
                    hashCode = hashCode * 59 + this.QualificationMark.GetHashCode();
                if (this.PotentialQualificationMark != null)
                    hashCode = hashCode * 59 + this.PotentialQualificationMark.GetHashCode();
                if (this.QualificationPhase != null)
                    hashCode = hashCode * 59 + this.QualificationPhase.GetHashCode();
                if (this.RecordFlags != null)
                    hashCode = hashCode * 59 + this.RecordFlags.GetHashCode();
                if (this.RecordData != null)
                    hashCode = hashCode * 59 + SequenceHash(this.RecordData);
                if (this.PreviousPhase != null)
                    hashCode = hashCode * 59 + this.PreviousPhase.GetHashCode();
                if (this.PreviousPersonalBest != null)
                    hashCode = hashCode * 59 + this.PreviousPersonalBest.GetHashCode();
                if (this.PreviousSeasonBest != null)
                    hashCode = hashCode * 59 + this.PreviousSeasonBest.GetHashCode();
                if (this.WorldRank != null)
                    hashCode = hashCode * 59 + this.WorldRank.GetHashCode();
                if (this.IsPhoto != null)
                    hashCode = hashCode * 59 + this.IsPhoto.GetHashCode();
                if (this.IsUnconfirmed != null)
                    hashCode = hashCode * 59 + this.IsUnconfirmed.GetHashCode();
                if (this.Penalties != null)
                    hashCode = hashCode * 59 + this.Penalties.GetHashCode();
                if (this.PenaltyZoneTime != null)
                    hashCode = hashCode * 59 + this.PenaltyZoneTime.GetHashCode();
                if (this.ReactionTime != null)
                    hashCode = hashCode * 59 + this.ReactionTime.GetHashCode();
                if (this.ReactionTimeGuide != null)
                    hashCode = hashCode * 59 + this.ReactionTimeGuide.GetHashCode();
                if (this.FalseStart != null)
                    hashCode = hashCode * 59 + this.FalseStart.GetHashCode();
                if (this.LastFalseStart != null)
                    hashCode = hashCode * 59 + this.LastFalseStart.GetHashCode();
                if (this.LaneInfringement != null)
                    hashCode = hashCode * 59 + this.LaneInfringement.GetHashCode();
                if (this.PreviousLaneInfringement != null)
                    hashCode = hashCode * 59 + this.PreviousLaneInfringement.GetHashCode();
                if (this.RaceMembers != null)
                    hashCode = hashCode * 59 + SequenceHash(this.RaceMembers);
                if (this.Intermediates != null)
                    hashCode = hashCode * 59 + SequenceHash(this.Intermediates);
                // When every property is null, no step runs and the hash is the bare seed, 41.
                return hashCode;
            }
        }

        private static int SequenceHash<T>(IEnumerable<T> items)
        {
            unchecked
            {
                int hash = 41;
                foreach (var item in items)
                    hash = hash * 59 + (item == null ? 0 : item.GetHashCode());
                return hash;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // No rule is checked and no result is ever yielded. The properties carry no
            // DataAnnotations attributes either, so every instance passes validation, including
            // one with every property null.
            yield break;
        }
    }
}
