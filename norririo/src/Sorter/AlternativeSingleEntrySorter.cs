/*
 * Orders alternative-evaluation entries by one kind of rank chosen at construction. Entries with
 * the same chosen rank and State compare equal. Otherwise ranked entries come before unranked ones
 * and lower ranks come first, with State breaking ties. Compare works this out by sorting a
 * two-item list with LINQ and checking which argument lands first.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Sorter
{
    public class AlternativeSingleEntrySorter : IComparer<AlternativeEvaluationSingleEntry>
    {
        /// <summary>
        /// Fixed for the comparer's lifetime and decides which rank field Compare reads.
        /// </summary>
        private readonly RankType rankType;

        public AlternativeSingleEntrySorter(RankType rt)
        {
            this.rankType = rt;
        }

        public int Compare(AlternativeEvaluationSingleEntry e1, AlternativeEvaluationSingleEntry e2)
        {
            // Equality checks come first: for the chosen rank type, equal rank values and equal
            // State give 0. Nullable == treats two null ranks as equal, so two unranked entries
            // with the same State tie.
            if (this.rankType == RankType.GroupRank && e1.SingleEntry.GrouprankObj.RankValue == e2.SingleEntry.GrouprankObj.RankValue && e1.SingleEntry.State == e2.SingleEntry.State)
            {
                return 0;
            }
            if (this.rankType == RankType.RoundRank && e1.SingleEntry.Roundrank == e2.SingleEntry.Roundrank && e1.SingleEntry.State == e2.SingleEntry.State)
            {
                return 0;
            }
            if (this.rankType == RankType.AlternativeRank && e1.OutputRank == e2.OutputRank && e1.SingleEntry.State == e2.SingleEntry.State)
            {
                return 0;
            }
            if (this.rankType == RankType.ClassRank && e1.SingleEntry.Classrank == e2.SingleEntry.Classrank && e1.SingleEntry.State == e2.SingleEntry.State)
            {
                return 0;
            }
            // A two-element list sorted on the same keys as the equality checks; whichever
            // argument ends up first decides the sign.
            var ordered = new List<AlternativeEvaluationSingleEntry>();
            ordered.Add(e1);
            ordered.Add(e2);
            switch (this.rankType)
            {
                case RankType.GroupRank:
                    // Ordering on !HasValue puts false before true, so an entry with rank 3 sorts
                    // ahead of one without a rank.
                    ordered = ordered.OrderBy(e => !e.SingleEntry.GrouprankObj.RankValue.HasValue).ThenBy(e => e.SingleEntry.GrouprankObj.RankValue).ThenBy(e => e.SingleEntry.State).ToList(); // group rank
                    break;
                case RankType.RoundRank:
                    ordered = ordered.OrderBy(e => !e.SingleEntry.Roundrank.HasValue).ThenBy(e => e.SingleEntry.Roundrank).ThenBy(e => e.SingleEntry.State).ToList(); // Rundenrang
                    break;
                case RankType.AlternativeRank:
                    ordered = ordered.OrderBy(e => !e.OutputRank.HasValue).ThenBy(e => e.OutputRank).ThenBy(e => e.SingleEntry.State).ToList(); // Wertungsrang
                    break;
                case RankType.ClassRank:
                    ordered = ordered.OrderBy(e => !e.SingleEntry.Classrank.HasValue).ThenBy(e => e.SingleEntry.Classrank).ThenBy(e => e.SingleEntry.State).ToList(); // class rank
                    break;
            }

            // For a RankType outside the four cases the list keeps argument order, so the result
            // is -1. Worked case with GroupRank: e1 at 2 and e2 at 5 give -1, swapping them gives
            // 1.
            if (ordered[0] == e1)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
    }
}
