/*
 * Holds one team entry's ranking data: the counted and scratched entries, and the points sum, rank
 * sum, best rank and single rank sums of the counted ones. The constructor starts all lists empty,
 * not null.
 */
using System.Collections.Generic;

namespace norririo.competition.Helper
{
    public class TeamRankingItem
    {
        public MultiEntry Entry;
        public List<Entry> CountedEntries;
        public List<Entry> ScratchedEntries;
        public decimal CountedPointsSum;
        public int CountedRankSum;
        public int CountedBestRank;
        public List<int> CountedSingleRankSums;

        public TeamRankingItem(MultiEntry entry)
        {
            this.Entry = entry;
            CountedEntries = new List<Entry>();
            ScratchedEntries = new List<Entry>();
            CountedSingleRankSums = new List<int>();
        }
    }
}
