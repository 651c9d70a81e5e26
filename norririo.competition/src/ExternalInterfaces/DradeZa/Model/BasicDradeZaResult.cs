/*
 * Declares only get-set properties and no behavior; nullable value types such as StartOrder, Medal
 * and Card let an implementer leave them unset, while ranks, marks and the result itself are
 * strings.
 */
using System.Collections.Generic;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// The members that race, height and throw/long results share, so the generator fills them in one place.
    /// </summary>
    public interface BasicDradeZaResult
    {
        string ParticipantId { get; set; }
        ParticipantType? ParticipantType { get; set; }
        string Bib { get; set; }
        string StartPosition { get; set; }
        int? StartOrder { get; set; }
        string StartUnit { get; set; }
        CardType? PreviousCard { get; set; }
        string Rank { get; set; }
        /// <summary>
        /// An int? beside the string Rank, so an order number can be held apart from the Rank text.
        /// </summary>
        int? RankOrder { get; set; }
        string UnitRank { get; set; }
        MedalType? Medal { get; set; }
        string Result { get; set; }
        CardType? Card { get; set; }
        CombinedResultRelatedRankings RelatedRankings { get; set; }
        string QualificationMark { get; set; }
        string QualificationPhase { get; set; }
        string RecordFlags { get; set; }
        List<RecordData> RecordData { get; set; }
        string PreviousPersonalBest { get; set; }
        string PreviousSeasonBest { get; set; }
        string WorldRank { get; set; }
    }
}
