using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IO.Swagger.Model
{
    /// <summary>
    /// Result of an Height heat containing the rounds jumps and exceptional performances results
    /// </summary>
    [DataContract]
    public class HeightResult :  IEquatable<HeightResult>, IValidatableObject, BasicDradeZaResult
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="HeightResult" /> class.
        /// </summary>
        /// <param name="participantId">Identifier of the participant.  As defined in /schemas/ParticipantId Must be unique. Could be the FNGA license if known and relevant.</param>
        /// <param name="participantType">Indicates if the participant is a person or a team if true.</param>
        /// <param name="bib">Bib number</param>
        /// <param name="sportClass">SportClass of the parathletes in this heat.</param>
        /// <param name="guideParticipantIds">Identifier of the guides (empty if no guides) (maximum: 1; transformIfDimensions: flat).</param>
        /// <param name="startPosition">Allow to choose a name for the location of the starting blocks e.g \\\&quot;1-21\\\&quot;, \\\&quot;A\\\&quot;.</param>
        /// <param name="startOrder">Positive integer indicating the order of the participant in the list of start entries. Provides the order in which athletes are starting in this heat. &gt;&#x3D; 1.</param>
        /// <param name="startUnit">Name of the starting unit in this heat. Use in case there were several starting units in the same heat. Generally, it\\\&quot;s not expected that participants from different units would be competing within the same heat. In case they do, this metadata might help to disambiguate.</param>
        /// <param name="previousCard">Card shown during the previous competitions of this event in the context of same heat.</param>
        /// <param name="rank">Final placings The order of the events is unique for a heat. In case of a tie, optional attribute rankIsEqual is set to true and a rank is given. In case of an untie procedure, the tie procedure property shall explain what happened. The rank IAAF convention for ties like 4.50, 5.25, 5.25, 5.60 is Rank 1, empty, empty, 4. </param>
        /// <param name="rankIsEqual">placeholder </param>
        /// <param name="rankOrder">Placements for all participants where 1 corresponds to the winner. In case of a tie, the field contains the same value. In case of a tie, all affected athletes still have a rankOrder and a rank</param>
        /// <param name="unitRank">Unit rank (will always be a number)</param>
        /// <param name="unitRankIsEqual">True iff unitRank is shared by multiple participants </param>
        /// <param name="otherRankOrder">Map from rankingCategory (as defined in RankingCategories stream) to RankingCategory ranking. Will always be a number. (Note: if unitRank is defined, otherRankOrder must not contain an entry for its rankingCategory.)</param>
        /// <param name="medal">Awarded medal (NEW IN 3.0 - use as replacement for medal in PositionData).</param>
        /// <param name="result">Final result as a OMEGA string. It has no unit as it is the unit of the heat. \&quot;i\&quot; is attached to a mark where at least once failed attempt occurred. \&quot;x\&quot; or \&quot;N\&quot; in attemps means pass, in passOrFail means fail. Mark of disqualified attempts are shown with the brackets \&quot;()\&quot;. Valid sample values are: \&quot;5.23\&quot;, \&quot;5.23i\&quot;, \&quot;5.23(i)\&quot; , \&quot;1.68 1.78 1.88 1.93 2.05\&quot; (NEW: normalized mark if exists otherwise passOrFail) , \&quot;2:01.65m\&quot;, \&quot;DNF\&quot; (well formatted athletics time DNF, DNS, DQ, DSQ , \&quot;555.3\&quot; (points)... Use LAP values when resutls are \&quot;OnlyLaps\&quot;..</param>
        /// <param name="irm">Informational result in OMEGA format. It has no unit since unit is the same as attempt.</param>
        /// <param name="diff">For relay and other team competition, the time or distance difference from the team in front of this team. Starts with \\\&quot;&#x3D;\\\&quot; for a relay. e.g. \\\&quot;+12.34\\\&quot;, \\\&quot;-1:23.45\\\&quot;, \\\&quot;=+0.21\\\&quot;, \\\&quot;-1 HLS\\\&quot;.</param>
        /// <param name="dqRule">Rule-ID. e.g. \\\&quot;TR 17.4.1\\\&quot;, \\\&quot;TF5.2\\\&quot;, \\\&quot;CC 144.3\\\&quot;.</param>
        /// <param name="dqDescription">Display string for host.</param>
        /// <param name="card">card.</param>
        /// <param name="underProtest">typically all entries are false. </param>
        /// <param name="relatedRankings">relatedRankings.</param>
        /// <param name="qualificationMark">OMEGA string like Q, q, W, Y, WY, ...</param>
        /// <param name="potentialQualificationMark">OMEGA string </param>
        /// <param name="qualificationPhase">Qualification result of the performance such has preliminary round, primary round, ...It\\\&quot;s used when a competition offers two different \\\&quot;competition phases\\\&quot;, where results from a qualification phase determine which\\/how many participants proceed to the finals.</param>
        /// <param name="recordFlags">Flags to specify a new record. It can be a continent record or a new world record.</param>
        /// <param name="recordData">List of data concerned by records.</param>
        /// <param name="previousPhase">First found : - Performance of the previous attempt (same heat though) - Athlete\\\&#39;s season / personal best Format depends on the context. Uses relative notation.</param>
        /// <param name="previousPersonalBest">Athlete\\&#39;s season personal best Format depends on the context. Uses relative notation.</param>
        /// <param name="previousSeasonBest">Athlete\\&#39;s personal best Format depends on the context. Uses relative notation.</param>
        /// <param name="worldRank">One of the criteria to rank athletes of the same sport class during a competition..</param>
        /// <param name="rounds">Array of rounds.</param>
        public HeightResult(string participantId = default(string), ParticipantType participantType = default(ParticipantType), string bib = default(string), string sportClass = default(string), List<string> guideParticipantIds = default(List<string>), string startPosition = default(string), int? startOrder = default(int?), string startUnit = default(string), CardType previousCard = default(CardType), string rank = default(string), bool? rankIsEqual = default(bool?), int? rankOrder = default(int?), string unitRank = default(string), bool? unitRankIsEqual = default(bool?), Dictionary<string, int?> otherRankOrder = default(Dictionary<string, int?>), MedalType medal = default(MedalType), string result = default(string), string irm = default(string), string diff = default(string), string dqRule = default(string), string dqDescription = default(string), CardType card = default(CardType), bool? underProtest = default(bool?), CombinedResultRelatedRankings relatedRankings = default(CombinedResultRelatedRankings), string qualificationMark = default(string), string potentialQualificationMark = default(string), string qualificationPhase = default(string), string recordFlags = default(string), List<RecordData> recordData = default(List<RecordData>), string previousPhase = default(string), string previousPersonalBest = default(string), string previousSeasonBest = default(string), string worldRank = default(string), List<HeightRound> rounds = default(List<HeightRound>))
        {
            // Values are stored as given, with no range or format checks. A parameter left out
            // keeps its default: null for strings, nullables and lists, and default(T) for
            // ParticipantType, CardType and MedalType.
            this.ParticipantId = participantId;
            this.ParticipantType = participantType;
            this.Bib = bib;
            this.SportClass = sportClass;
            // Only the reference is stored. A caller that later changes this list also changes
            // this object, and with it what Equals sees.
            this.GuideParticipantIds = guideParticipantIds;
            this.StartPosition = startPosition;
            this.StartOrder = startOrder;
            this.StartUnit = startUnit;
            // PreviousCard and Card below are separate fields of the same CardType. One is kept
            // for the earlier competitions of the event in this heat, and the other for this
            // result.
            this.PreviousCard = previousCard;
            // Rank is text, so it can be empty for tied places while RankOrder still carries a
            // number. In the example 4.50, 5.25, 5.25, 5.60, Rank is 1, empty, empty, 4.
            this.Rank = rank;
            this.RankIsEqual = rankIsEqual;
            // RankOrder starts at 1 for the winner and repeats the same value for tied athletes.
            this.RankOrder = rankOrder;
            this.UnitRank = unitRank;
            this.UnitRankIsEqual = unitRankIsEqual;
            // This is the same reference as the caller's dictionary. Entries added or removed
            // afterwards show up here and in the JSON.
            this.OtherRankOrder = otherRankOrder;
            this.Medal = medal;
            this.Result = result;
            this.Irm = irm;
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
            // The list reference is stored as passed, like the other list parameters.
            this.RecordData = recordData;
            this.PreviousPhase = previousPhase;
            this.PreviousPersonalBest = previousPersonalBest;
            this.PreviousSeasonBest = previousSeasonBest;
            this.WorldRank = worldRank;
            // Rounds holds the attempts in list order. Equals compares them in that order.
            this.Rounds = rounds;
        }
        
        /// <summary>
        /// Identifier of the participant.  As defined in /schemas/ParticipantId Must be unique. Could be the FNGA license if known and relevant
        /// </summary>
        /// <value>Identifier of the participant.  As defined in /schemas/ParticipantId Must be unique. Could be the FNGA license if known and relevant</value>
        [DataMember(Name="participantId", EmitDefaultValue=false)]
        public string ParticipantId { get; set; }

        /// <summary>
        /// Indicates if the participant is a person or a team if true.
        /// </summary>
        /// <value>Indicates if the participant is a person or a team if true.</value>
        [DataMember(Name="participantType", EmitDefaultValue=false)]
        public ParticipantType ParticipantType { get; set; }

        /// <summary>
        /// Bib number
        /// </summary>
        /// <value>Bib number</value>
        [DataMember(Name="bib", EmitDefaultValue=false)]
        public string Bib { get; set; }

        /// <summary>
        /// SportClass of the parathletes in this heat
        /// </summary>
        /// <value>SportClass of the parathletes in this heat</value>
        [DataMember(Name="sportClass", EmitDefaultValue=false)]
        public string SportClass { get; set; }
        /// <summary>
        /// Identifier of the guides (empty if no guides)
        /// </summary>
        /// <value>Identifier of the guides (empty if no guides)</value>
        [DataMember(Name="guideParticipantIds", EmitDefaultValue=false)]
        public List<string> GuideParticipantIds { get; set; }
        /// <summary>
        /// Allow to choose a name for the location of the starting blocks e.g \\\&quot;1-21\\\&quot;, \\\&quot;A\\\&quot;
        /// </summary>
        /// <value>Allow to choose a name for the location of the starting blocks e.g \\\&quot;1-21\\\&quot;, \\\&quot;A\\\&quot;</value>
        [DataMember(Name="startPosition", EmitDefaultValue=false)]
        public string StartPosition { get; set; }

        /// <summary>
        /// Positive integer indicating the order of the participant in the list of start entries. Provides the order in which athletes are starting in this heat. &gt;&#x3D; 1
        /// </summary>
        /// <value>Positive integer indicating the order of the participant in the list of start entries. Provides the order in which athletes are starting in this heat. &gt;&#x3D; 1</value>
        [DataMember(Name="startOrder", EmitDefaultValue=false)]
        public int? StartOrder { get; set; }

        /// <summary>
        /// Name of the starting unit in this heat. Use in case there were several starting units in the same heat. Generally, it\\\&quot;s not expected that participants from different units would be competing within the same heat. In case they do, this metadata might help to disambiguate.
        /// </summary>
        /// <value>Name of the starting unit in this heat. Use in case there were several starting units in the same heat. Generally, it\\\&quot;s not expected that participants from different units would be competing within the same heat. In case they do, this metadata might help to disambiguate.</value>
        [DataMember(Name="startUnit", EmitDefaultValue=false)]
        public string StartUnit { get; set; }

        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [DataMember(Name="previousCard", EmitDefaultValue=false)]
        public CardType PreviousCard { get; set; }

        /// <summary>
        /// Final placings The order of the events is unique for a heat. In case of a tie, optional attribute rankIsEqual is set to true and a rank is given. In case of an untie procedure, the tie procedure property shall explain what happened. The rank IAAF convention for ties like 4.50, 5.25, 5.25, 5.60 is Rank 1, empty, empty, 4.
        /// </summary>
        /// <value>Final placings The order of the events is unique for a heat. In case of a tie, optional attribute rankIsEqual is set to true and a rank is given. In case of an untie procedure, the tie procedure property shall explain what happened. The rank IAAF convention for ties like 4.50, 5.25, 5.25, 5.60 is Rank 1, empty, empty, 4.</value>
        [DataMember(Name="rank", EmitDefaultValue=false)]
        public string Rank { get; set; }
        /// <summary>
        /// placeholder
        /// </summary>
        /// <value>placeholder</value>
        [DataMember(Name="rankIsEqual", EmitDefaultValue=false)]
        public bool? RankIsEqual { get; set; }

        /// <summary>
        /// Placements for all participants where 1 corresponds to the winner. In case of a tie, the field contains the same value. In case of a tie, all affected athletes still have a rankOrder and a rank
        /// </summary>
        /// <value>Placements for all participants where 1 corresponds to the winner. In case of a tie, the field contains the same value. In case of a tie, all affected athletes still have a rankOrder and a rank</value>
        [DataMember(Name="rankOrder", EmitDefaultValue=false)]
        public int? RankOrder { get; set; }

        /// <summary>
        /// Unit rank (will always be a number)
        /// </summary>
        /// <value>Unit rank (will always be a number)</value>
        [DataMember(Name="unitRank", EmitDefaultValue=false)]
        public string UnitRank { get; set; }
        /// <summary>
        /// True iff unitRank is shared by multiple participants 
        /// </summary>
        /// <value>True iff unitRank is shared by multiple participants </value>
        [DataMember(Name="unitRankIsEqual", EmitDefaultValue=false)]
        public bool? UnitRankIsEqual { get; set; }
        /// <summary>
        /// Map from rankingCategory (as defined in RankingCategories stream) to RankingCategory ranking. Will always be a number. (Note: if unitRank is defined, otherRankOrder must not contain an entry for its rankingCategory.)
        /// </summary>
        /// <value>Map from rankingCategory (as defined in RankingCategories stream) to RankingCategory ranking. Will always be a number. (Note: if unitRank is defined, otherRankOrder must not contain an entry for its rankingCategory.)</value>
        [DataMember(Name="otherRankOrder", EmitDefaultValue=false)]
        public Dictionary<string, int?> OtherRankOrder { get; set; }

        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [DataMember(Name="medal", EmitDefaultValue=false)]
        public MedalType Medal { get; set; }

        /// <summary>
        /// Final result as a OMEGA string. It has no unit as it is the unit of the heat. \&quot;i\&quot; is attached to a mark where at least once failed attempt occurred. \&quot;x\&quot; or \&quot;N\&quot; in attemps means pass, in passOrFail means fail. Mark of disqualified attempts are shown with the brackets \&quot;()\&quot;. Valid sample values are: \&quot;5.23\&quot;, \&quot;5.23i\&quot;, \&quot;5.23(i)\&quot; , \&quot;1.68 1.78 1.88 1.93 2.05\&quot; (NEW: normalized mark if exists otherwise passOrFail) , \&quot;2:01.65m\&quot;, \&quot;DNF\&quot; (well formatted athletics time DNF, DNS, DQ, DSQ , \&quot;555.3\&quot; (points)... Use LAP values when resutls are \&quot;OnlyLaps\&quot;.
        /// </summary>
        /// <value>Final result as a OMEGA string. It has no unit as it is the unit of the heat. \&quot;i\&quot; is attached to a mark where at least once failed attempt occurred. \&quot;x\&quot; or \&quot;N\&quot; in attemps means pass, in passOrFail means fail. Mark of disqualified attempts are shown with the brackets \&quot;()\&quot;. Valid sample values are: \&quot;5.23\&quot;, \&quot;5.23i\&quot;, \&quot;5.23(i)\&quot; , \&quot;1.68 1.78 1.88 1.93 2.05\&quot; (NEW: normalized mark if exists otherwise passOrFail) , \&quot;2:01.65m\&quot;, \&quot;DNF\&quot; (well formatted athletics time DNF, DNS, DQ, DSQ , \&quot;555.3\&quot; (points)... Use LAP values when resutls are \&quot;OnlyLaps\&quot;.</value>
        [DataMember(Name="result", EmitDefaultValue=false)]
        public string Result { get; set; }

        /// <summary>
        /// Informational result in OMEGA format. It has no unit since unit is the same as attempt
        /// </summary>
        /// <value>Informational result in OMEGA format. It has no unit since unit is the same as attempt</value>
        [DataMember(Name="irm", EmitDefaultValue=false)]
        public string Irm { get; set; }

        /// <summary>
        /// For relay and other team competition, the time or distance difference from the team in front of this team. Starts with \\\&quot;&#x3D;\\\&quot; for a relay. e.g. \\\&quot;+12.34\\\&quot;, \\\&quot;-1:23.45\\\&quot;, \\\&quot;&#x3D;+0.21\\\&quot;, \\\&quot;-1 HLS\\\&quot;
        /// </summary>
        /// <value>For relay and other team competition, the time or distance difference from the team in front of this team. Starts with \\\&quot;&#x3D;\\\&quot; for a relay. e.g. \\\&quot;+12.34\\\&quot;, \\\&quot;-1:23.45\\\&quot;, \\\&quot;&#x3D;+0.21\\\&quot;, \\\&quot;-1 HLS\\\&quot;</value>
        [DataMember(Name="diff", EmitDefaultValue=false)]
        public string Diff { get; set; }

        /// <summary>
        /// Rule-ID. e.g. \\\&quot;TR 17.4.1\\\&quot;, \\\&quot;TF5.2\\\&quot;, \\\&quot;CC 144.3\\\&quot;
        /// </summary>
        /// <value>Rule-ID. e.g. \\\&quot;TR 17.4.1\\\&quot;, \\\&quot;TF5.2\\\&quot;, \\\&quot;CC 144.3\\\&quot;</value>
        [DataMember(Name="dqRule", EmitDefaultValue=false)]
        public string DqRule { get; set; }

        /// <summary>
        /// Display string for host
        /// </summary>
        /// <value>Display string for host</value>
        [DataMember(Name="dqDescription", EmitDefaultValue=false)]
        public string DqDescription { get; set; }

        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [DataMember(Name="card", EmitDefaultValue=false)]
        public CardType Card { get; set; }
        /// <summary>
        /// typically all entries are false. 
        /// </summary>
        /// <value>typically all entries are false. </value>
        [DataMember(Name="underProtest", EmitDefaultValue=false)]
        public bool? UnderProtest { get; set; }

        /// <summary>
        /// Gets or Sets RelatedRankings
        /// </summary>
        [DataMember(Name="relatedRankings", EmitDefaultValue=false)]
        public CombinedResultRelatedRankings RelatedRankings { get; set; }
        /// <summary>
        /// OMEGA string like Q, q, W, Y, WY, ...
        /// </summary>
        /// <value>OMEGA string like Q, q, W, Y, WY, ...</value>
        [DataMember(Name="qualificationMark", EmitDefaultValue=false)]
        public string QualificationMark { get; set; }
        /// <summary>
        /// OMEGA string 
        /// </summary>
        /// <value>OMEGA string </value>
        [DataMember(Name="potentialQualificationMark", EmitDefaultValue=false)]
        public string PotentialQualificationMark { get; set; }
        /// <summary>
        /// Qualification result of the performance such has preliminary round, primary round, ...It\\\&quot;s used when a competition offers two different \\\&quot;competition phases\\\&quot;, where results from a qualification phase determine which\\/how many participants proceed to the finals
        /// </summary>
        /// <value>Qualification result of the performance such has preliminary round, primary round, ...It\\\&quot;s used when a competition offers two different \\\&quot;competition phases\\\&quot;, where results from a qualification phase determine which\\/how many participants proceed to the finals</value>
        [DataMember(Name="qualificationPhase", EmitDefaultValue=false)]
        public string QualificationPhase { get; set; }
        /// <summary>
        /// Flags to specify a new record. It can be a continent record or a new world record
        /// </summary>
        /// <value>Flags to specify a new record. It can be a continent record or a new world record</value>
        [DataMember(Name="recordFlags", EmitDefaultValue=false)]
        public string RecordFlags { get; set; }
        /// <summary>
        /// List of data concerned by records
        /// </summary>
        /// <value>List of data concerned by records</value>
        [DataMember(Name="recordData", EmitDefaultValue=false)]
        public List<RecordData> RecordData { get; set; }
        /// <summary>
        /// First found : - Performance of the previous attempt (same heat though) - Athlete\\\&#39;s season / personal best Format depends on the context. Uses relative notation
        /// </summary>
        /// <value>First found : - Performance of the previous attempt (same heat though) - Athlete\\\&#39;s season / personal best Format depends on the context. Uses relative notation</value>
        [DataMember(Name="previousPhase", EmitDefaultValue=false)]
        public string PreviousPhase { get; set; }
        /// <summary>
        /// Athlete\\&#39;s season personal best Format depends on the context. Uses relative notation
        /// </summary>
        /// <value>Athlete\\&#39;s season personal best Format depends on the context. Uses relative notation</value>
        [DataMember(Name="previousPersonalBest", EmitDefaultValue=false)]
        public string PreviousPersonalBest { get; set; }
        /// <summary>
        /// Athlete\\&#39;s personal best Format depends on the context. Uses relative notation
        /// </summary>
        /// <value>Athlete\\&#39;s personal best Format depends on the context. Uses relative notation</value>
        [DataMember(Name="previousSeasonBest", EmitDefaultValue=false)]
        public string PreviousSeasonBest { get; set; }
        /// <summary>
        /// One of the criteria to rank athletes of the same sport class during a competition.
        /// </summary>
        /// <value>One of the criteria to rank athletes of the same sport class during a competition.</value>
        [DataMember(Name="worldRank", EmitDefaultValue=false)]
        public string WorldRank { get; set; }
        /// <summary>
        /// Array of rounds
        /// </summary>
        /// <value>Array of rounds</value>
        [DataMember(Name="rounds", EmitDefaultValue=false)]
        public List<HeightRound> Rounds { get; set; }


        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This is a readable dump, not an exchange format. Every field gets its own line, even
            // when it is null, and a null appends nothing after the label. Lists and the
            // dictionary print through their own ToString, so they show a type name rather than
            // their items.
            var sb = new StringBuilder();
            sb.Append("class HeightResult {\n");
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
            // RelatedRankings prints through its own ToString, so its layout is decided by
            // CombinedResultRelatedRankings.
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
            sb.Append("  Rounds: ").Append(Rounds).Append("\n");
            // The closing brace line ends with a newline too, so dumps of several objects can be
            // joined back to back.
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Newtonsoft.Json reads the DataContract/DataMember attributes, so only the marked
            // properties are written, under their Name values such as "participantId". With
            // EmitDefaultValue=false, a null property and a property holding its type's default
            // value are left out of the output. They are not written as null. Formatting.Indented
            // adds line breaks and spaces, so the text is longer than the compact form but holds
            // the same data.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // The as cast yields null for null or for an object of another type, and the typed
            // overload then returns false. Instances of a subclass pass the cast and are compared
            // on these fields only.
            return this.Equals(input as HeightResult);
        }

        /// <summary>
        /// Returns true if HeightResult instances are equal
        /// </summary>
        /// <param name="input">Instance of HeightResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(HeightResult input)
        {
            // An instance is never equal to null. This check must stay first, because every clause
            // below reads input's properties.
            if (input == null)
                return false;

            // Every clause treats two nulls as equal and a null on one side only as unequal. A new
            // property has to be added here, in GetHashCode, in ToString and in the constructor,
            // or those members stop agreeing on which fields count.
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
                    this.Rounds == input.Rounds ||
                    this.Rounds != null &&
                    input.Rounds != null &&
                    this.Rounds.SequenceEqual(input.Rounds)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Both multiplications here can go past int.MaxValue once a few fields are set. Inside
            // unchecked they wrap around, even when the project is built with checked arithmetic;
            // without it that build setting would make GetHashCode throw OverflowException.
            unchecked // Overflow is fine, just wrap
            {
                // The value starts at 41, and each non-null field multiplies it by 59 and adds the
                // field's own hash. With every field null the result is 41. With only Result set
                // it is 41 * 59 + h(Result) = 2419 + h(Result). A second field h2 makes it (2419 +
                // h1) * 59 + h2. The fields are folded in a fixed order, so changing that order
                // changes every hash value.
                int hashCode = 41;
                // A null field is skipped rather than mixed in as zero. Because of that, the
                // number of steps depends on how many fields are set.
                if (this.ParticipantId != null)
                    hashCode = hashCode * 59 + this.ParticipantId.GetHashCode();
                if (this.ParticipantType != null)
                    hashCode = hashCode * 59 + this.ParticipantType.GetHashCode();
                if (this.Bib != null)
                    hashCode = hashCode * 59 + this.Bib.GetHashCode();
                if (this.SportClass != null)
                    hashCode = hashCode * 59 + this.SportClass.GetHashCode();
                if (this.GuideParticipantIds != null)
                    hashCode = hashCode * 59 + this.GuideParticipantIds.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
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
                    hashCode = hashCode * 59 + this.OtherRankOrder.Aggregate(41, (h, e) => (h * 59 + e.Key.GetHashCode()) * 59 + e.Value.GetHashCode());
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
                    hashCode = hashCode * 59 + this.RecordData.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.PreviousPhase != null)
                    hashCode = hashCode * 59 + this.PreviousPhase.GetHashCode();
                if (this.PreviousPersonalBest != null)
                    hashCode = hashCode * 59 + this.PreviousPersonalBest.GetHashCode();
                if (this.PreviousSeasonBest != null)
                    hashCode = hashCode * 59 + this.PreviousSeasonBest.GetHashCode();
                if (this.WorldRank != null)
                    hashCode = hashCode * 59 + this.WorldRank.GetHashCode();
                if (this.Rounds != null)
                    hashCode = hashCode * 59 + this.Rounds.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                return hashCode;
            }
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        /// <param name="validationContext">Validation context</param>
        /// <returns>Validation Result</returns>
        IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            // This is an explicit interface implementation, so it is reached only through
            // IValidatableObject, for example by Validator. It yields no results, so every
            // instance is reported as valid.
            yield break;
        }
    }
}
