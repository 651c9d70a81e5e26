using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace IO.Swagger.Model
{ 
    /// <summary>
    /// Contains all the different kinds of values a throw or long jump result could have in the DradeZa world.
    /// </summary>
    [DataContract]
    public class ThrowLongResult : IEquatable<ThrowLongResult>, IValidatableObject, BasicDradeZaResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThrowLongResult" /> class.
        /// </summary>
        /// <param name="participantId">Refers to a &#x60;participant&#x60; or &#x60;relay&#x60; object.&lt;br&gt;If the &#x60;participantType&#x60; value set to &#x60;Participant&#x60; the ID matches an existing one supplied by &#x60;GetList&trade;&#x60; methods with the &#x60;ParticipantBasic&#x60; or &#x60;ParticipantFull&#x60; methods OR created by the &#x60;PostCreate&trade;&#x60; method if the file doesn&#x27;t contain existing participant IDs.&lt;br&gt;In case ofe the &#x60;participantType&#x60; is &#x60;Relay&#x60; then the IDs will be those of the relays.&lt;br&gt;The maximum length of &#x60;participantId&#x60; is 30 characters although the implementation of the API should accept IDs up to 40 characters.</param>
        ///<param name="participantType">ParticipantType</param>
        /// <param name="bib">The participant&#x27;s official competition bib number..</param>
        /// <param name="sportClass">The classification of athletes based on their impairment within the Paralympic Movement..</param>
        /// <param name="guideParticipantIds">For athletes with a visual impairment and a sighting guide, then the list of the sighting guide(s) should be in manner similar to &#x27;C1-AA8&#x27;, where &#x27;C1&#x27; refers to the guide cateogry and &#x27;AA8&#x27; refers to the guide&#x27;s disability status..</param>
        /// <param name="startPosition">Represents either the start lane ID or a start position combination that&#x27;s not a &#x60;Rank&#x60;, &#x60;GainedRank&#x60; or &#x60;LostRank&#x60;. &lt;br&gt;The &#x60;startLaneId&#x60; is the number or letter (1,2,3 / in case of &#x60;startPosItionsh&#x60; for example &#x27;a&#x27;,&#x27;b&#x27;,&#x27;c&#x27;) of the track lane assigned to a given round.&lt;br&gt;Besides the lane assignment we need also a representation of the participant&#x27;s laceup position during the start. When the &#x27;LaceUpPositions&#x27; is &#x27;true&#x27;, the &#x27;StartPosition&#x27; can hold one of the following values:&lt;ul&gt;&lt;li&gt;&#x27;a&#x27; -&#x3D; &#x60;OutsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;A&#x27; -&#x3D; &#x60;OutsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;b&#x27; -&#x3D; &#x60;MiddleInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;B&#x27; -&#x3D; &#x60;MiddleOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;c&#x27; -&#x3D; &#x60;InsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;C&#x27; -&#x3D; &#x60;InsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;L&#x27; -&#x3D; &#x60;Left&#x60;&lt;/li&gt;&lt;li&gt;&#x27;R&#x27; -&#x3D; &#x60;Right&#x60;&lt;/li&gt;&lt;ul&gt;&lt;br&gt;Please note that if &#x27;LaceUpPositions&#x27; is &#x27;false&#x27;, then then Inner, Middle, Outer assignments are not valid. In this case use &#x27;L&#x27; and &#x27;R&#x27; letters..</param>
        /// <param name="startOrder">How the athletes line up on the track relative to their &#x60;StartPosition&#x60;. &lt;br&gt;For example in the 800m men&#x27;s Outside and inside should run 25m behind the inside athlete..</param>
        /// <param name="startUnit">Specifies which measurement unit is used in the race course. Values may specify &#x27;meters&#x27; or &#x27;yards&#x27;..</param>
        ///<param name="previousCard">PreviousCard</param>
        /// <param name="rank">The athlete&#x27;s official competition ranking in a given stage. It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result..</param>
        /// <param name="rankIsEqual">Indicates whether the rank was equal to another competitor. &lt;br&gt;It is calculated based on the IRM value between the athletes..</param>
        /// <param name="rankOrder">Related to &#x60;rank&#x60; and &#x27;rankingIsEqual&#x60; to support all ranking rule options.&lt;br&gt;Will hold a &#x27;1&#x27; for an athlete with a lower IRM than an athlete ranked &#x27;2&#x27; , but with an equal IRM to an athlete ranked &#x27;3&#x27; (using the IAAF&#x27;s grouped tiebreak rule)..</param>
        /// <param name="unitRank">The athlete&#x27;s official competition ranking within the unit (e.g. NPC). It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result..</param>
        /// <param name="unitRankIsEqual">Indicates whether the rank within the unit is equal to another competitor..</param>
        /// <param name="otherRankOrder">A key/value pair object containing rank orders that are important for othe relativ rankings..</param>
        ///<param name="medal">Medal</param>
        /// <param name="result">The official competition result of the athlete. &lt;br&gt;Based on &#x the target race/race pattern, the value can be about seconds/milliseconds, thows, height..</param>
        /// <param name="irm">The &#x27;ID relative mark&#x27;. Used to calculate &#x60;rank&#x60;, &#x60;rankIsEqual&#x60; and &#x60;rankOrder&#x60; and to support IAAF&#x27;s Groupped Tiewbreak rule (GR163.3)..</param>
        /// <param name="diff">Provide the difference in time between a race or between race yardsticks (e.g. split laps) based on the official start time of the event..</param>
        /// <param name="dqRule">IAAF Rule related to specific disqualification..</param>
        /// <param name="dqDescription">Locale specific description of the disqualification..</param>
        ///<param name="card">Card</param>
        /// <param name="underProtest">Athlete is still under protest after his competition.&lt;br&gt;The result and ranking can be changed further..</param>
        /// <param name="relatedRankings">CombinedResultRelatedRankings.</param>
        /// <param name="qualificationMark">qualificationMark.</param>
        /// <param name="potentialQualificationMark">potentialQualificationMark.</param>
        /// <param name="qualificationPhase">qualificationPhase.</param>
        /// <param name="recordFlags">recordFlags.</param>
        /// <param name="recordData">recordData.</param>
        /// <param name="previousPhase">previousPhase.</param>
        /// <param name="previousPersonalBest">The athlete&#x27;s personal best before the given result was produce..</param>
        /// <param name="previousSeasonBest">The athlete&#x27;s season best before the given result was produce..</param>
        /// <param name="worldRank">The athlete&#x27;s world ranking given by the IAAF..</param>
        /// <param name="currentStartOrder">Current start order..</param>
        /// <param name="bestRound">Best round.</param>
        /// <param name="resultWind">Wind value of the result..</param>
        /// <param name="resultLegalWind">Legal wind value of the result..</param>
        /// <param name="bestRoundLegalWind">Best round with legal wind.</param>
        /// <param name="resultImperial">Result to the unit &quot;Feet&quot;..</param>
        /// <param name="rounds">List of round results for combined games.</param>
        public ThrowLongResult(string participantId = null, ParticipantType participantType = default(ParticipantType), string bib = null, string sportClass = null, List<string> guideParticipantIds = null, string startPosition = null, int? startOrder = null, string startUnit = null, CardType previousCard = default(CardType), string rank = null, bool? rankIsEqual = null, int? rankOrder = null, string unitRank = null, bool? unitRankIsEqual = null, Dictionary<string, int?> otherRankOrder = null, MedalType medal = default(MedalType), string result = null, string irm = null, string diff = null, string dqRule = null, string dqDescription = null, CardType card = default(CardType), bool? underProtest = null, CombinedResultRelatedRankings relatedRankings = null, string qualificationMark = null, string potentialQualificationMark = null, string qualificationPhase = null, string recordFlags = null, List<RecordData> recordData = null, string previousPhase = null, string previousPersonalBest = null, string previousSeasonBest = null, string worldRank = null, int? currentStartOrder = null, int? bestRound = null, string resultWind = null, string resultLegalWind = null, int? bestRoundLegalWind = null, string resultImperial = null, List<ThrowLongRound> rounds = null)
        {
            this.ParticipantId = participantId;
            // When this argument is omitted, the enum holds its default value. With
            // EmitDefaultValue=false that value is left out of the serialized output.
            this.ParticipantType = participantType;
            this.Bib = bib;
            this.SportClass = sportClass;
            // The caller's list is stored as the same reference, not copied. Later changes to it
            // by the caller show up in this object, in Equals and in ToJson.
            this.GuideParticipantIds = guideParticipantIds;
            this.StartPosition = startPosition;
            this.StartOrder = startOrder;
            this.StartUnit = startUnit;
            // The three CardType arguments and the MedalType argument default to the enum's
            // default value, not to null. They cannot be absent in memory, only omitted from
            // serialized output.
            this.PreviousCard = previousCard;
            this.Rank = rank;
            this.RankIsEqual = rankIsEqual;
            this.RankOrder = rankOrder;
            this.UnitRank = unitRank;
            this.UnitRankIsEqual = unitRankIsEqual;
            // The dictionary is stored by reference. Its values are int?, so an entry can exist
            // with a null rank order.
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
            // RecordData is stored by reference, like the other list arguments.
            this.RecordData = recordData;
            this.PreviousPhase = previousPhase;
            this.PreviousPersonalBest = previousPersonalBest;
            this.PreviousSeasonBest = previousSeasonBest;
            this.WorldRank = worldRank;
            this.CurrentStartOrder = currentStartOrder;
            this.BestRound = bestRound;
            this.ResultWind = resultWind;
            this.ResultLegalWind = resultLegalWind;
            this.BestRoundLegalWind = bestRoundLegalWind;
            this.ResultImperial = resultImperial;
            // Rounds is stored by reference. Equals compares these rounds in order, so the order
            // the caller builds them in matters for equality.
            this.Rounds = rounds;
        }
        
        /// <summary>
        /// Refers to a &#x60;participant&#x60; or &#x60;relay&#x60; object.&lt;br&gt;If the &#x60;participantType&#x60; value set to &#x60;Participant&#x60; the ID matches an existing one supplied by &#x60;GetList&trade;&#x60; methods with the &#x60;ParticipantBasic&#x60; or &#x60;ParticipantFull&#x60; methods OR created by the &#x60;PostCreate&trade;&#x60; method if the file doesn&#x27;t contain existing participant IDs.&lt;br&gt;In case ofe the &#x60;participantType&#x60; is &#x60;Relay&#x60; then the IDs will be those of the relays.&lt;br&gt;The maximum length of &#x60;participantId&#x60; is 30 characters although the implementation of the API should accept IDs up to 40 characters
        /// </summary>
        /// <value>Refers to a &#x60;participant&#x60; or &#x60;relay&#x60; object.&lt;br&gt;If the &#x60;participantType&#x60; value set to &#x60;Participant&#x60; the ID matches an existing one supplied by &#x60;GetList&trade;&#x60; methods with the &#x60;ParticipantBasic&#x60; or &#x60;ParticipantFull&#x60; methods OR created by the &#x60;PostCreate&trade;&#x60; method if the file doesn&#x27;t contain existing participant IDs.&lt;br&gt;In case ofe the &#x60;participantType&#x60; is &#x60;Relay&#x60; then the IDs will be those of the relays.&lt;br&gt;The maximum length of &#x60;participantId&#x60; is 30 characters although the implementation of the API should accept IDs up to 40 characters</value>
        [DataMember(Name="participantId", EmitDefaultValue=false)]
        public string ParticipantId { get; set; }
        /// <summary>
        /// Gets or Sets ParticipantType
        /// </summary>
        [DataMember(Name="participantType", EmitDefaultValue=false)]
        public ParticipantType ParticipantType { get; set; }
        /// <summary>
        /// The participant&#x27;s official competition bib number.
        /// </summary>
        /// <value>The participant&#x27;s official competition bib number.</value>
        [DataMember(Name="bib", EmitDefaultValue=false)]
        public string Bib { get; set; }
        /// <summary>
        /// The classification of athletes based on their impairment within the Paralympic Movement.
        /// </summary>
        /// <value>The classification of athletes based on their impairment within the Paralympic Movement.</value>
        [DataMember(Name="sportClass", EmitDefaultValue=false)]
        public string SportClass { get; set; }
        /// <summary>
        /// For athletes with a visual impairment and a sighting guide, then the list of the sighting guide(s) should be in manner similar to &#x27;C1-AA8&#x27;, where &#x27;C1&#x27; refers to the guide cateogry and &#x27;AA8&#x27; refers to the guide&#x27;s disability status.
        /// </summary>
        /// <value>For athletes with a visual impairment and a sighting guide, then the list of the sighting guide(s) should be in manner similar to &#x27;C1-AA8&#x27;, where &#x27;C1&#x27; refers to the guide cateogry and &#x27;AA8&#x27; refers to the guide&#x27;s disability status.</value>
        [DataMember(Name="guideParticipantIds", EmitDefaultValue=false)]
        public List<string> GuideParticipantIds { get; set; }
        /// <summary>
        /// Represents either the start lane ID or a start position combination that&#x27;s not a &#x60;Rank&#x60;, &#x60;GainedRank&#x60; or &#x60;LostRank&#x60;. &lt;br&gt;The &#x60;startLaneId&#x60; is the number or letter (1,2,3 / in case of &#x60;startPosItionsh&#x60; for example &#x27;a&#x27;,&#x27;b&#x27;,&#x27;c&#x27;) of the track lane assigned to a given round.&lt;br&gt;Besides the lane assignment we need also a representation of the participant&#x27;s laceup position during the start. When the &#x27;LaceUpPositions&#x27; is &#x27;true&#x27;, the &#x27;StartPosition&#x27; can hold one of the following values:&lt;ul&gt;&lt;li&gt;&#x27;a&#x27; -&#x3D; &#x60;OutsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;A&#x27; -&#x3D; &#x60;OutsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;b&#x27; -&#x3D; &#x60;MiddleInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;B&#x27; -&#x3D; &#x60;MiddleOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;c&#x27; -&#x3D; &#x60;InsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;C&#x27; -&#x3D; &#x60;InsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;L&#x27; -&#x3D; &#x60;Left&#x60;&lt;/li&gt;&lt;li&gt;&#x27;R&#x27; -&#x3D; &#x60;Right&#x60;&lt;/li&gt;&lt;ul&gt;&lt;br&gt;Please note that if &#x27;LaceUpPositions&#x27; is &#x27;false&#x27;, then then Inner, Middle, Outer assignments are not valid. In this case use &#x27;L&#x27; and &#x27;R&#x27; letters.
        /// </summary>
        /// <value>Represents either the start lane ID or a start position combination that&#x27;s not a &#x60;Rank&#x60;, &#x60;GainedRank&#x60; or &#x60;LostRank&#x60;. &lt;br&gt;The &#x60;startLaneId&#x60; is the number or letter (1,2,3 / in case of &#x60;startPosItionsh&#x60; for example &#x27;a&#x27;,&#x27;b&#x27;,&#x27;c&#x27;) of the track lane assigned to a given round.&lt;br&gt;Besides the lane assignment we need also a representation of the participant&#x27;s laceup position during the start. When the &#x27;LaceUpPositions&#x27; is &#x27;true&#x27;, the &#x27;StartPosition&#x27; can hold one of the following values:&lt;ul&gt;&lt;li&gt;&#x27;a&#x27; -&#x3D; &#x60;OutsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;A&#x27; -&#x3D; &#x60;OutsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;b&#x27; -&#x3D; &#x60;MiddleInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;B&#x27; -&#x3D; &#x60;MiddleOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;c&#x27; -&#x3D; &#x60;InsideInner&#x60;&lt;/li&gt;&lt;li&gt;&#x27;C&#x27; -&#x3D; &#x60;InsideOuter&#x60;&lt;/li&gt;&lt;li&gt;&#x27;L&#x27; -&#x3D; &#x60;Left&#x60;&lt;/li&gt;&lt;li&gt;&#x27;R&#x27; -&#x3D; &#x60;Right&#x60;&lt;/li&gt;&lt;ul&gt;&lt;br&gt;Please note that if &#x27;LaceUpPositions&#x27; is &#x27;false&#x27;, then then Inner, Middle, Outer assignments are not valid. In this case use &#x27;L&#x27; and &#x27;R&#x27; letters.</value>
        [DataMember(Name="startPosition", EmitDefaultValue=false)]
        public string StartPosition { get; set; }
        /// <summary>
        /// How the athletes line up on the track relative to their &#x60;StartPosition&#x60;. &lt;br&gt;For example in the 800m men&#x27;s Outside and inside should run 25m behind the inside athlete.
        /// </summary>
        /// <value>How the athletes line up on the track relative to their &#x60;StartPosition&#x60;. &lt;br&gt;For example in the 800m men&#x27;s Outside and inside should run 25m behind the inside athlete.</value>
        [DataMember(Name="startOrder", EmitDefaultValue=false)]
        public int? StartOrder { get; set; }
        /// <summary>
        /// Specifies which measurement unit is used in the race course. Values may specify &#x27;meters&#x27; or &#x27;yards&#x27;.
        /// </summary>
        /// <value>Specifies which measurement unit is used in the race course. Values may specify &#x27;meters&#x27; or &#x27;yards&#x27;.</value>
        [DataMember(Name="startUnit", EmitDefaultValue=false)]
        public string StartUnit { get; set; }
        /// <summary>
        /// Gets or Sets PreviousCard
        /// </summary>
        [DataMember(Name="previousCard", EmitDefaultValue=false)]
        public CardType PreviousCard { get; set; }
        /// <summary>
        /// The athlete&#x27;s official competition ranking in a given stage. It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result.
        /// </summary>
        /// <value>The athlete&#x27;s official competition ranking in a given stage. It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result.</value>
        [DataMember(Name="rank", EmitDefaultValue=false)]
        public string Rank { get; set; }
        /// <summary>
        /// Indicates whether the rank was equal to another competitor. &lt;br&gt;It is calculated based on the IRM value between the athletes.
        /// </summary>
        /// <value>Indicates whether the rank was equal to another competitor. &lt;br&gt;It is calculated based on the IRM value between the athletes.</value>
        [DataMember(Name="rankIsEqual", EmitDefaultValue=false)]
        public bool? RankIsEqual { get; set; }
        /// <summary>
        /// Related to &#x60;rank&#x60; and &#x27;rankingIsEqual&#x60; to support all ranking rule options.&lt;br&gt;Will hold a &#x27;1&#x27; for an athlete with a lower IRM than an athlete ranked &#x27;2&#x27; , but with an equal IRM to an athlete ranked &#x27;3&#x27; (using the IAAF&#x27;s grouped tiebreak rule).
        /// </summary>
        /// <value>Related to &#x60;rank&#x60; and &#x27;rankingIsEqual&#x60; to support all ranking rule options.&lt;br&gt;Will hold a &#x27;1&#x27; for an athlete with a lower IRM than an athlete ranked &#x27;2&#x27; , but with an equal IRM to an athlete ranked &#x27;3&#x27; (using the IAAF&#x27;s grouped tiebreak rule).</value>
        [DataMember(Name="rankOrder", EmitDefaultValue=false)]
        public int? RankOrder { get; set; }
        /// <summary>
        /// The athlete&#x27;s official competition ranking within the unit (e.g. NPC). It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result.
        /// </summary>
        /// <value>The athlete&#x27;s official competition ranking within the unit (e.g. NPC). It uses the IRM that&#x27;s also communicated in for the athlete&#x27;s result.</value>
        [DataMember(Name="unitRank", EmitDefaultValue=false)]
        public string UnitRank { get; set; }
        /// <summary>
        /// Indicates whether the rank within the unit is equal to another competitor.
        /// </summary>
        /// <value>Indicates whether the rank within the unit is equal to another competitor.</value>
        [DataMember(Name="unitRankIsEqual", EmitDefaultValue=false)]
        public bool? UnitRankIsEqual { get; set; }
        /// <summary>
        /// A key/value pair object containing rank orders that are important for othe relativ rankings.
        /// </summary>
        /// <value>A key/value pair object containing rank orders that are important for othe relativ rankings.</value>
        [DataMember(Name="otherRankOrder", EmitDefaultValue=false)]
        public Dictionary<string, int?> OtherRankOrder { get; set; }
        /// <summary>
        /// Gets or Sets Medal
        /// </summary>
        [DataMember(Name="medal", EmitDefaultValue=false)]
        public MedalType Medal { get; set; }
        /// <summary>
        /// The official competition result of the athlete. &lt;br&gt;Based on &#x the target race/race pattern, the value can be about seconds/milliseconds, thows, height.
        /// </summary>
        /// <value>The official competition result of the athlete. &lt;br&gt;Based on &#x the target race/race pattern, the value can be about seconds/milliseconds, thows, height.</value>
        [DataMember(Name="result", EmitDefaultValue=false)]
        public string Result { get; set; }
        /// <summary>
        /// The &#x27;ID relative mark&#x27;. Used to calculate &#x60;rank&#x60;, &#x60;rankIsEqual&#x60; and &#x60;rankOrder&#x60; and to support IAAF&#x27;s Groupped Tiewbreak rule (GR163.3).
        /// </summary>
        /// <value>The &#x27;ID relative mark&#x27;. Used to calculate &#x60;rank&#x60;, &#x60;rankIsEqual&#x60; and &#x60;rankOrder&#x60; and to support IAAF&#x27;s Groupped Tiewbreak rule (GR163.3).</value>
        [DataMember(Name="irm", EmitDefaultValue=false)]
        public string Irm { get; set; }
        /// <summary>
        /// Provide the difference in time between a race or between race yardsticks (e.g. split laps) based on the official start time of the event.
        /// </summary>
        /// <value>Provide the difference in time between a race or between race yardsticks (e.g. split laps) based on the official start time of the event.</value>
        [DataMember(Name="diff", EmitDefaultValue=false)]
        public string Diff { get; set; }
        /// <summary>
        /// IAAF Rule related to specific disqualification.
        /// </summary>
        /// <value>IAAF Rule related to specific disqualification.</value>
        [DataMember(Name="dqRule", EmitDefaultValue=false)]
        public string DqRule { get; set; }
        /// <summary>
        /// Locale specific description of the disqualification.
        /// </summary>
        /// <value>Locale specific description of the disqualification.</value>
        [DataMember(Name="dqDescription", EmitDefaultValue=false)]
        public string DqDescription { get; set; }
        /// <summary>
        /// Gets or Sets Card
        /// </summary>
        [DataMember(Name="card", EmitDefaultValue=false)]
        public CardType Card { get; set; }
        /// <summary>
        /// Athlete is still under protest after his competition.&lt;br&gt;The result and ranking can be changed further.
        /// </summary>
        /// <value>Athlete is still under protest after his competition.&lt;br&gt;The result and ranking can be changed further.</value>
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
        /// The athlete&#x27;s personal best before the given result was produce.
        /// </summary>
        /// <value>The athlete&#x27;s personal best before the given result was produce.</value>
        [DataMember(Name="previousPersonalBest", EmitDefaultValue=false)]
        public string PreviousPersonalBest { get; set; }
        /// <summary>
        /// The athlete&#x27;s season best before the given result was produce.
        /// </summary>
        /// <value>The athlete&#x27;s season best before the given result was produce.</value>
        [DataMember(Name="previousSeasonBest", EmitDefaultValue=false)]
        public string PreviousSeasonBest { get; set; }
        /// <summary>
        /// The athlete&#x27;s world ranking given by the IAAF.
        /// </summary>
        /// <value>The athlete&#x27;s world ranking given by the IAAF.</value>
        [DataMember(Name="worldRank", EmitDefaultValue=false)]
        public string WorldRank { get; set; }
        /// <summary>
        /// Current start order.
        /// </summary>
        /// <value>Current start order.</value>
        [DataMember(Name="currentStartOrder", EmitDefaultValue=false)]
        public int? CurrentStartOrder { get; set; }
        /// <summary>
        /// Best round
        /// </summary>
        /// <value>Best round</value>
        [DataMember(Name="bestRound", EmitDefaultValue=false)]
        public int? BestRound { get; set; }
        /// <summary>
        /// Wind value of the result.
        /// </summary>
        /// <value>Wind value of the result.</value>
        [DataMember(Name="resultWind", EmitDefaultValue=false)]
        public string ResultWind { get; set; }
        /// <summary>
        /// Legal wind value of the result.
        /// </summary>
        /// <value>Legal wind value of the result.</value>
        [DataMember(Name="resultLegalWind", EmitDefaultValue=false)]
        public string ResultLegalWind { get; set; }
        /// <summary>
        /// Best round with legal wind
        /// </summary>
        /// <value>Best round with legal wind</value>
        [DataMember(Name="bestRoundLegalWind", EmitDefaultValue=false)]
        public int? BestRoundLegalWind { get; set; }
        /// <summary>
        /// Result to the unit \&quot;Feet\&quot;.
        /// </summary>
        /// <value>Result to the unit \&quot;Feet\&quot;.</value>
        [DataMember(Name="resultImperial", EmitDefaultValue=false)]
        public string ResultImperial { get; set; }
        /// <summary>
        /// List of round results for combined games
        /// </summary>
        /// <value>List of round results for combined games</value>
        [DataMember(Name="rounds", EmitDefaultValue=false)]
        public List<ThrowLongRound> Rounds { get; set; }

        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // This output is for reading and logging and has one "Name: value" line per property.
            // It cannot be parsed back; ToJson is the method that produces the exchange format.
            StringBuilder sb = new StringBuilder();
            sb.Append("class ThrowLongResult {\n");
            sb.Append("  ParticipantId: ").Append(ParticipantId).Append("\n");
            // StringBuilder.Append on an enum writes the member name, not the numeric value.
            sb.Append("  ParticipantType: ").Append(ParticipantType).Append("\n");
            sb.Append("  Bib: ").Append(Bib).Append("\n");
            sb.Append("  SportClass: ").Append(SportClass).Append("\n");
            // List<T>.ToString prints the type name, so the guide IDs themselves do not appear
            // here.
            sb.Append("  GuideParticipantIds: ").Append(GuideParticipantIds).Append("\n");
            sb.Append("  StartPosition: ").Append(StartPosition).Append("\n");
            // A null int? appends nothing, which leaves "StartOrder: " with an empty value. A
            // value of 0 prints as "0", so the two cases stay distinguishable.
            sb.Append("  StartOrder: ").Append(StartOrder).Append("\n");
            sb.Append("  StartUnit: ").Append(StartUnit).Append("\n");
            sb.Append("  PreviousCard: ").Append(PreviousCard).Append("\n");
            sb.Append("  Rank: ").Append(Rank).Append("\n");
            // A bool? prints as "True" or "False", and prints as nothing when null.
            sb.Append("  RankIsEqual: ").Append(RankIsEqual).Append("\n");
            sb.Append("  RankOrder: ").Append(RankOrder).Append("\n");
            sb.Append("  UnitRank: ").Append(UnitRank).Append("\n");
            sb.Append("  UnitRankIsEqual: ").Append(UnitRankIsEqual).Append("\n");
            // Dictionary.ToString prints the type name, not the key/value pairs.
            sb.Append("  OtherRankOrder: ").Append(OtherRankOrder).Append("\n");
            sb.Append("  Medal: ").Append(Medal).Append("\n");
            sb.Append("  Result: ").Append(Result).Append("\n");
            sb.Append("  Irm: ").Append(Irm).Append("\n");
            sb.Append("  Diff: ").Append(Diff).Append("\n");
            sb.Append("  DqRule: ").Append(DqRule).Append("\n");
            sb.Append("  DqDescription: ").Append(DqDescription).Append("\n");
            sb.Append("  Card: ").Append(Card).Append("\n");
            sb.Append("  UnderProtest: ").Append(UnderProtest).Append("\n");
            // This prints whatever ToString CombinedResultRelatedRankings provides.
            sb.Append("  RelatedRankings: ").Append(RelatedRankings).Append("\n");
            sb.Append("  QualificationMark: ").Append(QualificationMark).Append("\n");
            sb.Append("  PotentialQualificationMark: ").Append(PotentialQualificationMark).Append("\n");
            sb.Append("  QualificationPhase: ").Append(QualificationPhase).Append("\n");
            sb.Append("  RecordFlags: ").Append(RecordFlags).Append("\n");
            // Only the list's type name is printed, not the record entries.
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
            // Only the list's type name is printed, not the round entries.
            sb.Append("  Rounds: ").Append(Rounds).Append("\n");
            sb.Append("}\n");
            // Each line, including the closing brace, ends in "\n" rather than
            // Environment.NewLine.
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public virtual string ToJson()
        {
            // Json.NET honours the DataContract and DataMember attributes on this class. The JSON
            // keys are therefore the camelCase names such as "participantId". Because of
            // EmitDefaultValue=false, null members and enums left at their default value are left
            // out of the output.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="input">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object input)
        {
            // Any argument that is not a ThrowLongResult, including null, becomes null through
            // "as" and makes the typed overload return false.
            return this.Equals(input as ThrowLongResult);
        }

        /// <summary>
        /// Returns true if ThrowLongResult instances are equal
        /// </summary>
        /// <param name="input">Instance of ThrowLongResult to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ThrowLongResult input)
        {
            // A null argument is unequal. Two references to the same instance still go through the
            // full field-by-field comparison below.
            if (input == null)
                return false;

            // Fields are compared in declaration order and the && chain stops at the first
            // mismatch. Strings use ordinal, case-sensitive equality, so a StartPosition of "a"
            // never equals "A", and "Rank" values of "1" and "01" differ. Two null strings, or two
            // null nullables, count as equal; null against an empty string counts as unequal.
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
                    this.CurrentStartOrder == input.CurrentStartOrder ||
                    (this.CurrentStartOrder != null &&
                    this.CurrentStartOrder.Equals(input.CurrentStartOrder))
                ) && 
                (
                    this.BestRound == input.BestRound ||
                    (this.BestRound != null &&
                    this.BestRound.Equals(input.BestRound))
                ) && 
                (
                    this.ResultWind == input.ResultWind ||
                    (this.ResultWind != null &&
                    this.ResultWind.Equals(input.ResultWind))
                ) && 
                (
                    this.ResultLegalWind == input.ResultLegalWind ||
                    (this.ResultLegalWind != null &&
                    this.ResultLegalWind.Equals(input.ResultLegalWind))
                ) && 
                (
                    this.BestRoundLegalWind == input.BestRoundLegalWind ||
                    (this.BestRoundLegalWind != null &&
                    this.BestRoundLegalWind.Equals(input.BestRoundLegalWind))
                ) && 
                (
                    this.ResultImperial == input.ResultImperial ||
                    (this.ResultImperial != null &&
                    this.ResultImperial.Equals(input.ResultImperial))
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
            // Overflow is expected, because each step multiplies by 59 and adds a field hash. The
            // unchecked block keeps a build with checked arithmetic from throwing
            // OverflowException and lets the value wrap instead.
            unchecked // Overflow is fine, just wrap
            {
                // The seed is 41 and each included field folds in as hashCode * 59 + fieldHash.
                // For example, if only ParticipantId is set, with hash h, the running value
                // becomes 41 * 59 + h = 2419 + h, and then the enum hashes follow.
                int hashCode = 41;
                // A null reference field is skipped entirely and leaves the running value
                // unchanged. An empty string is not null, so it is folded in.
                if (this.ParticipantId != null)
                    hashCode = hashCode * 59 + this.ParticipantId.GetHashCode();
                    // This line runs on every call, not only when ParticipantId is non-null. The
                    // enum is a value type and is always folded in, including its default value.
                    hashCode = hashCode * 59 + this.ParticipantType.GetHashCode();
                if (this.Bib != null)
                    hashCode = hashCode * 59 + this.Bib.GetHashCode();
                if (this.SportClass != null)
                    hashCode = hashCode * 59 + this.SportClass.GetHashCode();
                if (this.GuideParticipantIds != null)
                    hashCode = hashCode * 59 + this.GuideParticipantIds.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                if (this.StartPosition != null)
                    hashCode = hashCode * 59 + this.StartPosition.GetHashCode();
                // For a non-null int? the hash is the int itself. A StartOrder of 3 turns a
                // running value h into h * 59 + 3.
                if (this.StartOrder != null)
                    hashCode = hashCode * 59 + this.StartOrder.GetHashCode();
                if (this.StartUnit != null)
                    hashCode = hashCode * 59 + this.StartUnit.GetHashCode();
                    // PreviousCard is an enum, so it is always folded in and has no null check.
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
                    // Medal is an enum, so it is always folded in and has no null check.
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
                    // Card is an enum, so it is always folded in and has no null check.
                    hashCode = hashCode * 59 + this.Card.GetHashCode();
                if (this.UnderProtest != null)
                    hashCode = hashCode * 59 + this.UnderProtest.GetHashCode();
                // This uses whatever GetHashCode CombinedResultRelatedRankings provides.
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
                if (this.CurrentStartOrder != null)
                    hashCode = hashCode * 59 + this.CurrentStartOrder.GetHashCode();
                if (this.BestRound != null)
                    hashCode = hashCode * 59 + this.BestRound.GetHashCode();
                if (this.ResultWind != null)
                    hashCode = hashCode * 59 + this.ResultWind.GetHashCode();
                if (this.ResultLegalWind != null)
                    hashCode = hashCode * 59 + this.ResultLegalWind.GetHashCode();
                if (this.BestRoundLegalWind != null)
                    hashCode = hashCode * 59 + this.BestRoundLegalWind.GetHashCode();
                if (this.ResultImperial != null)
                    hashCode = hashCode * 59 + this.ResultImperial.GetHashCode();
                if (this.Rounds != null)
                    hashCode = hashCode * 59 + this.Rounds.Aggregate(41, (h, e) => h * 59 + (e == null ? 0 : e.GetHashCode()));
                // If a field is added to Equals, add it here in a matching position, and add it to
                // ToString and the constructor as well.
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
            // This yields no results, so validation of an instance always passes. The lengths and
            // formats described in the property comments are not checked here.
            yield break;
        }
    }
}
