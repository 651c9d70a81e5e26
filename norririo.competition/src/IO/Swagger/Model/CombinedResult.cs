/*
 * Carries one result row as a data contract of settable properties, mostly strings, nullable
 * numbers and nullable flags, plus three lists, a string-keyed dictionary of nullable ints and a
 * nested CombinedResultRelatedRankings object. The constructor takes every property as an optional
 * argument and stores it unchanged. ToString and ToJson render that same state as indented text or
 * indented JSON. Equals and GetHashCode walk the properties in the same order, so two instances
 * that compare equal member by member also hash alike. Validate adds no checks, so every
 * combination of values passes validation.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Model
{
    /// <summary>
    /// CombinedResult
    /// </summary>
    [DataContract]
    public class CombinedResult : IEquatable<CombinedResult>, IValidatableObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedResult" /> class.
        /// </summary>
        /// <param name="participantId">ParticipantId.</param>
        /// <param name="participantType">ParticipantType.</param>
        /// <param name="bib">Bib.</param>
        /// <param name="sportClass">SportClass.</param>
        /// <param name="guideParticipantIds">GuideParticipantIds.</param>
        /// <param name="startPosition">StartPosition.</param>
        /// <param name="startOrder">StartOrder.</param>
        /// <param name="startUnit">StartUnit.</param>
        /// <param name="previousCard">PreviousCard.</param>
        /// <param name="rank">Rank.</param>
        /// <param name="rankIsEqual">RankIsEqual.</param>
        /// <param name="rankOrder">RankOrder.</param>
        /// <param name="unitRank">UnitRank.</param>
        /// <param name="unitRankIsEqual">UnitRankIsEqual.</param>
        /// <param name="otherRankOrder">OtherRankOrder.</param>
        /// <param name="medal">Medal.</param>
        /// <param name="result">Result.</param>
        /// <param name="irm">Irm.</param>
        /// <param name="diff">Diff.</param>
        /// <param name="dqRule">DqRule.</param>
        /// <param name="dqDescription">DqDescription.</param>
        /// <param name="card">Card.</param>
        /// <param name="underProtest">UnderProtest.</param>
        /// <param name="relatedRankings">RelatedRankings.</param>
        /// <param name="qualificationMark">QualificationMark.</param>
        /// <param name="potentialQualificationMark">PotentialQualificationMark.</param>
        /// <param name="qualificationPhase">QualificationPhase.</param>
        /// <param name="recordFlags">RecordFlags.</param>
        /// <param name="recordData">RecordData.</param>
        /// <param name="previousPhase">PreviousPhase.</param>
        /// <param name="previousPersonalBest">PreviousPersonalBest.</param>
        /// <param name="previousSeasonBest">PreviousSeasonBest.</param>
        /// <param name="worldRank">WorldRank.</param>
        /// <param name="subEventResults">SubEventResults.</param>
        public CombinedResult(string participantId = null, ParticipantType participantType = default(ParticipantType), string bib = null, string sportClass = null, List<string> guideParticipantIds = null, string startPosition = null, int? startOrder = null, string startUnit = null, CardType previousCard = default(CardType), string rank = null, bool? rankIsEqual = null, int? rankOrder = null, string unitRank = null, bool? unitRankIsEqual = null, Dictionary<string, int?> otherRankOrder = null, MedalType medal = default(MedalType), string result = null, string irm = null, string diff = null, string dqRule = null, string dqDescription = null, CardType card = default(CardType), bool? underProtest = null, CombinedResultRelatedRankings relatedRankings = null, string qualificationMark = null, string potentialQualificationMark = null, string qualificationPhase = null, string recordFlags = null, List<RecordData> recordData = null, string previousPhase = null, string previousPersonalBest = null, string previousSeasonBest = null, string worldRank = null, List<SubResult> subEventResults = null)
        {
            // Every argument is optional and is stored as given, with no checks or conversions. An
            // instance built with no arguments has null in every reference and nullable member,
            // and the default value of its type in ParticipantType, PreviousCard, Medal and Card.
            this.ParticipantId = participantId;
            this.ParticipantType = participantType;
            this.Bib = bib;
            this.SportClass = sportClass;
            // The list is stored by reference, not copied. Later changes the caller makes to it
            // show through here and in Equals, GetHashCode and ToJson.
            this.GuideParticipantIds = guideParticipantIds;
            this.StartPosition = startPosition;
            this.StartOrder = startOrder;
            this.StartUnit = startUnit;
            this.PreviousCard = previousCard;
            this.Rank = rank;
            this.RankIsEqual = rankIsEqual;
            this.RankOrder = rankOrder;
            this.UnitRank = unitRank;
            this.UnitRankIsEqual = unitRankIsEqual;
            // The dictionary is also shared with the caller rather than copied. Its enumeration
            // order later drives both the Equals comparison and the hash.
            this.OtherRankOrder = otherRankOrder;
            this.Medal = medal;
            this.Result = result;
            this.Irm = irm;
            this.Diff = diff;
            this.DqRule = dqRule;
            this.DqDescription = dqDescription;
            this.Card = card;
            this.UnderProtest = underProtest;
            // This nested object takes part in equality and hashing through
            // CombinedResultRelatedRankings' own member-by-member Equals and GetHashCode over its
            // four members.
            this.RelatedRankings = relatedRankings;
            this.QualificationMark = qualificationMark;
            this.PotentialQualificationMark = potentialQualificationMark;
            this.QualificationPhase = qualificationPhase;
            this.RecordFlags = recordFlags;
            // Equals compares this list element by element, so how two entries match depends on
            // RecordData's own equality.
            this.RecordData = recordData;
            this.PreviousPhase = previousPhase;
            this.PreviousPersonalBest = previousPersonalBest;
            this.PreviousSeasonBest = previousSeasonBest;
            this.WorldRank = worldRank;
            // Equals and GetHashCode treat SubEventResults like RecordData: element by element, in
            // order, through SubResult's own equality and hash.
            this.SubEventResults = subEventResults;
        }

        /// <summary>
        /// Gets or Sets ParticipantId
        /// </summary>
        [DataMember(Name="participantId", EmitDefaultValue=false)]
        public string ParticipantId { get; set; }

        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [DataMember(Name="participantType", EmitDefaultValue=false)]
        public ParticipantType ParticipantType { get; set; }

        /// <summary>
        /// Gets or Sets Bib
        /// </summary>
        [DataMember(Name="bib", EmitDefaultValue=false)]
        public string Bib { get; set; }

        /// <summary>
        /// Gets or Sets SportClass
        /// </summary>
        [DataMember(Name="sportClass", EmitDefaultValue=false)]
        public string SportClass { get; set; }

        /// <summary>
        /// Gets or Sets GuideParticipantIds
        /// </summary>
        [DataMember(Name="guideParticipantIds", EmitDefaultValue=false)]
        public List<string> GuideParticipantIds { get; set; }

        /// <summary>
        /// Gets or Sets StartPosition
        /// </summary>
        [DataMember(Name="startPosition", EmitDefaultValue=false)]
        public string StartPosition { get; set; }

        /// <summary>
        /// Gets or Sets StartOrder
        /// </summary>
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
        public CardType PreviousCard { get; set; }

        /// <summary>
        /// Gets or Sets Rank
        /// </summary>
        [DataMember(Name="rank", EmitDefaultValue=false)]
        public string Rank { get; set; }

        /// <summary>
        /// Gets or Sets RankIsEqual
        /// </summary>
        [DataMember(Name="rankIsEqual", EmitDefaultValue=false)]
        public bool? RankIsEqual { get; set; }

        /// <summary>
        /// Gets or Sets RankOrder
        /// </summary>
        [DataMember(Name="rankOrder", EmitDefaultValue=false)]
        public int? RankOrder { get; set; }

        /// <summary>
        /// Gets or Sets UnitRank
        /// </summary>
        [DataMember(Name="unitRank", EmitDefaultValue=false)]
        public string UnitRank { get; set; }

        /// <summary>
        /// Gets or Sets UnitRankIsEqual
        /// </summary>
        [DataMember(Name="unitRankIsEqual", EmitDefaultValue=false)]
        public bool? UnitRankIsEqual { get; set; }

        /// <summary>
        /// Gets or Sets OtherRankOrder
        /// </summary>
        [DataMember(Name="otherRankOrder", EmitDefaultValue=false)]
        public Dictionary<string, int?> OtherRankOrder { get; set; }

        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [DataMember(Name="medal", EmitDefaultValue=false)]
        public MedalType Medal { get; set; }

        /// <summary>
        /// Gets or Sets Result
        /// </summary>
        [DataMember(Name="result", EmitDefaultValue=false)]
        public string Result { get; set; }

        /// <summary>
        /// Gets or Sets Irm
        /// </summary>
        [DataMember(Name="irm", EmitDefaultValue=false)]
        public string Irm { get; set; }

        /// <summary>
        /// Gets or Sets Diff
        /// </summary>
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
        public CardType Card { get; set; }

        /// <summary>
        /// Gets or Sets UnderProtest
        /// </summary>
        [DataMember(Name="underProtest", EmitDefaultValue=false)]
        public bool? UnderProtest { get; set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [DataMember(Name="relatedRankings", EmitDefaultValue=false)]
        public CombinedResultRelatedRankings RelatedRankings { get; set; }

        /// <summary>
        /// Gets or Sets QualificationMark
        /// </summary>
        [DataMember(Name="qualificationMark", EmitDefaultValue=false)]
        public string QualificationMark { get; set; }

        /// <summary>
        /// Gets or Sets PotentialQualificationMark
        /// </summary>
        [DataMember(Name="potentialQualificationMark", EmitDefaultValue=false)]
        public string PotentialQualificationMark { get; set; }

        /// <summary>
        /// Gets or Sets QualificationPhase
        /// </summary>
        [DataMember(Name="qualificationPhase", EmitDefaultValue=false)]
        public string QualificationPhase { get; set; }

        /// <summary>
        /// Gets or Sets RecordFlags
        /// </summary>
        [DataMember(Name="recordFlags", EmitDefaultValue=false)]
        public string RecordFlags { get; set; }

        /// <summary>
        /// Gets or Sets RecordData
        /// </summary>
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
        /// Gets or Sets WorldRank
        /// </summary>
        [DataMember(Name="worldRank", EmitDefaultValue=false)]
        public string WorldRank { get; set; }

        /// <summary>
        /// Gets or Sets SubEventResults
        /// </summary>
        [DataMember(Name="subEventResults", EmitDefaultValue=false)]
        public List<SubResult> SubEventResults { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Builds a header line, then one line per property in declaration order, each indented
            // two spaces and ended by a newline, then a closing brace line. A null string or null
            // nullable value appends nothing after the colon. For example, ParticipantId "A1" with
            // Bib null yields the lines "  ParticipantId: A1" and "  Bib: " with nothing after
            // that colon.
            StringBuilder sb = new StringBuilder();
            sb.Append("class CombinedResult {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            // Lists and the dictionary are appended through their own ToString, which gives the
            // collection's type name rather than its elements. GuideParticipantIds,
            // OtherRankOrder, RecordData and SubEventResults therefore never show their contents
            // here.
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  StartPosition: ").Append(StartPosition).Append("\n");
            // A nullable int is boxed for Append: null appends nothing, and a value such as 7
            // appends 7.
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
            // RelatedRankings appends its own multi-line block, with its own header and closing
            // brace. That block is inserted as is, without extra indentation, so its lines are not
            // indented under this label.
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
            sb.Append("  SubEventResults: ").Append(SubEventResults).Append("\n");
            sb.Append("}\n");
            // The text always starts with the header line and ends with the closing brace and a
            // newline, even when every property is null.
            return sb.ToString();
        }

        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Json.NET follows the DataContract attributes here: only DataMember properties are
            // written, under the names given in each attribute. EmitDefaultValue=false makes it
            // leave out members that hold null or their type's default. For example, an instance
            // built with only participantId "A1" serializes to an indented object with the single
            // key participantId. The nested RelatedRankings is written under its own attribute
            // names.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for a null argument or for any object that is not a
            // CombinedResult. The typed overload below then returns false.
            return this.Equals(input as CombinedResult);
        }

        /// <summary>
        /// Returns true if CombinedResult instances are equal
        /// </summary>
        /// <param name="input">Instance of CombinedResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CombinedResult input)
        {
            // A null input is never equal. Below, the three lists and the dictionary need both
            // sides non-null before SequenceEqual compares elements pairwise in order. So a null
            // list never equals an empty one, and a list holding a then b differs from one holding
            // b then a. Dictionary pairs are compared in each dictionary's enumeration order.
            if (input == null)
                return false;

            // Each member test first uses ==, which is true when both sides are null, when both
            // refer to the same object, or, for strings and nullable numbers and flags, when the
            // values match. Otherwise it calls Equals on a non-null left side, so null on one side
            // against a value on the other fails. For example, Rank "3" against "3" matches, null
            // against "3" fails and null against null matches. Every member must pass for the
            // result to be true.
            return 
                (
                    this.ParticipantId == input.ParticipantId ||
                    (this.ParticipantId != null &&
                    this.ParticipantId.Equals(input.ParticipantId))
                ) && 
                (
                    this.ParticipantType == input.ParticipantType ||
                    this.ParticipantType.Equals(input.ParticipantType)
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
                    this.PreviousCard.Equals(input.PreviousCard)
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
                    this.Medal.Equals(input.Medal)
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
                    this.Card.Equals(input.Card)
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
                    this.SubEventResults == input.SubEventResults ||
                    this.SubEventResults != null &&
                    input.SubEventResults != null &&
                    this.SubEventResults.SequenceEqual(input.SubEventResults)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Arithmetic runs unchecked so the repeated multiply-and-add wraps within int instead
            // of throwing OverflowException, even in a build compiled with overflow checking on.
            unchecked // Overflow is fine, just wrap
            {
                // The hash starts at 41 and folds in each member as hash * 59 + memberHash, in the
                // same member order that Equals tests them. With member hashes 3 then 5, it goes
                // from 41 to 41 * 59 + 3 = 2422, then to 2422 * 59 + 5 = 142903. Null members are
                // skipped rather than folded in as zero.
                int hashCode = 41;
                if (this.ParticipantId != null)
                    hashCode = (hashCode * 59) + this.ParticipantId.GetHashCode();
                // ParticipantType, PreviousCard, Medal and Card have no null test and always
                // contribute. This matches Equals, which also reads these four without a null
                // guard.
                hashCode = (hashCode * 59) + this.ParticipantType.GetHashCode();
                if (this.Bib != null)
                    hashCode = (hashCode * 59) + this.Bib.GetHashCode();
                if (this.SportClass != null)
                    hashCode = (hashCode * 59) + this.SportClass.GetHashCode();
                // A list hashes as its own fold over its elements in order, seeded at 41, with a
                // null element counting as 0. Lists that SequenceEqual accepts therefore give the
                // same value, as long as the element type hashes consistently with its Equals.
                if (this.GuideParticipantIds != null)
                    hashCode = (hashCode * 59) + this.GuideParticipantIds.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.StartPosition != null)
                    hashCode = (hashCode * 59) + this.StartPosition.GetHashCode();
                // For a nullable int, the null test checks whether a value is present. A present
                // value folds in its int hash.
                if (this.StartOrder != null)
                    hashCode = (hashCode * 59) + this.StartOrder.GetHashCode();
                if (this.StartUnit != null)
                    hashCode = (hashCode * 59) + this.StartUnit.GetHashCode();
                hashCode = (hashCode * 59) + this.PreviousCard.GetHashCode();
                if (this.Rank != null)
                    hashCode = (hashCode * 59) + this.Rank.GetHashCode();
                if (this.RankIsEqual != null)
                    hashCode = (hashCode * 59) + this.RankIsEqual.GetHashCode();
                if (this.RankOrder != null)
                    hashCode = (hashCode * 59) + this.RankOrder.GetHashCode();
                if (this.UnitRank != null)
                    hashCode = (hashCode * 59) + this.UnitRank.GetHashCode();
                if (this.UnitRankIsEqual != null)
                    hashCode = (hashCode * 59) + this.UnitRankIsEqual.GetHashCode();
                // Each dictionary pair folds in its key and then its value, in enumeration order,
                // matching the order-sensitive comparison in Equals. A null value hashes to 0
                // through Nullable's GetHashCode, and a Dictionary never holds a null key.
                if (this.OtherRankOrder != null)
                    hashCode = (hashCode * 59) + this.OtherRankOrder.Aggregate(41, (h, e) => (h * 59 + e.Key.GetHashCode()) * 59 + e.Value.GetHashCode());
                hashCode = (hashCode * 59) + this.Medal.GetHashCode();
                if (this.Result != null)
                    hashCode = (hashCode * 59) + this.Result.GetHashCode();
                if (this.Irm != null)
                    hashCode = (hashCode * 59) + this.Irm.GetHashCode();
                if (this.Diff != null)
                    hashCode = (hashCode * 59) + this.Diff.GetHashCode();
                if (this.DqRule != null)
                    hashCode = (hashCode * 59) + this.DqRule.GetHashCode();
                if (this.DqDescription != null)
                    hashCode = (hashCode * 59) + this.DqDescription.GetHashCode();
                hashCode = (hashCode * 59) + this.Card.GetHashCode();
                if (this.UnderProtest != null)
                    hashCode = (hashCode * 59) + this.UnderProtest.GetHashCode();
                // RelatedRankings folds in the single value from
                // CombinedResultRelatedRankings.GetHashCode, which applies the same 41-and-59
                // scheme to its four members.
                if (this.RelatedRankings != null)
                    hashCode = (hashCode * 59) + this.RelatedRankings.GetHashCode();
                if (this.QualificationMark != null)
                    hashCode = (hashCode * 59) + this.QualificationMark.GetHashCode();
                if (this.PotentialQualificationMark != null)
                    hashCode = (hashCode * 59) + this.PotentialQualificationMark.GetHashCode();
                if (this.QualificationPhase != null)
                    hashCode = (hashCode * 59) + this.QualificationPhase.GetHashCode();
                if (this.RecordFlags != null)
                    hashCode = (hashCode * 59) + this.RecordFlags.GetHashCode();
                // RecordData elements contribute through their own GetHashCode, with a null
                // element counting as 0.
                if (this.RecordData != null)
                    hashCode = (hashCode * 59) + this.RecordData.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.PreviousPhase != null)
                    hashCode = (hashCode * 59) + this.PreviousPhase.GetHashCode();
                if (this.PreviousPersonalBest != null)
                    hashCode = (hashCode * 59) + this.PreviousPersonalBest.GetHashCode();
                if (this.PreviousSeasonBest != null)
                    hashCode = (hashCode * 59) + this.PreviousSeasonBest.GetHashCode();
                if (this.WorldRank != null)
                    hashCode = (hashCode * 59) + this.WorldRank.GetHashCode();
                // SubEventResults is folded the same way as the other lists, so only the elements'
                // own hashes and their order matter.
                if (this.SubEventResults != null)
                    hashCode = (hashCode * 59) + this.SubEventResults.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // Every property is settable and feeds this value. An instance stored as a key in
                // a hash-based set or dictionary must therefore not be changed while it is there,
                // or lookups will miss it.
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // yield break makes this an empty iterator, so a validator that calls it finds no
            // errors whatever the property values. The method is implemented explicitly, so it can
            // be reached only through the IValidatableObject interface.
            yield break;
        }
    }

}
