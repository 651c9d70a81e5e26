using System.Collections.Generic;
using norririo.competition;
using norririo.competition.Helper;

namespace norririo.Sorter
{
    /// <summary>
    /// Orders entries by the rank chosen in the constructor: ranked entries first, lowest rank
    /// first, entries without that rank last; ties keep apart by State (as
    /// AlternativeSingleEntrySorter does for evaluation entries).
    /// </summary>
    public class EntrySorter : IComparer<SingleEntry>
    {
        private readonly RankType rankType;

        public EntrySorter(RankType rt)
        {
            this.rankType = rt;
        }

        public int Compare(SingleEntry e1, SingleEntry e2)
        {
            int? r1 = RankOfInterestHelper.GetRank(e1, this.rankType);
            int? r2 = RankOfInterestHelper.GetRank(e2, this.rankType);
            if (r1.HasValue != r2.HasValue)
            {
                return r1.HasValue ? -1 : 1;
            }
            if (r1 != r2)
            {
                return r1.Value.CompareTo(r2.Value);
            }
            return (e1?.State ?? 0).CompareTo(e2?.State ?? 0);
        }
    }
}
