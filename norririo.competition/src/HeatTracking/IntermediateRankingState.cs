/*
 * Holds the intermediate ranking data of one single entry in a heat: competitor, highest
 * intermediate time, rank, gap, time and whether it was lapped.
 */
#nullable enable
using norririo.resources.Annotations;

namespace norririo.competition.HeatTracking
{
    public class IntermediateRankingState
    {
        public SingleEntry SingleEntry { get; set; } = null!;
        [CanBeNull] public Competitor? Competitor { get; set; }
        public IntermediateTime? HighestIntermediate { get; set; }
        public int? Rank { get; set; }
        public int? Gap { get; set; }
        public int? Time { get; set; }
        public bool Lapped { get; set; }
    }
}
