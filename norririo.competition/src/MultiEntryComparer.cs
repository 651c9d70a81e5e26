/*
 * Orders multi-entries for ranking: a negative result puts x ahead and a positive one puts y
 * ahead. Entries in a fail state sort after all others, then WE entries sort after the remaining
 * ones, and otherwise the higher total MultiPoints ranks first. Ties fall back to counting
 * round-by-round wins, and then to comparing each entry's children position by position after
 * sorting them by ascending points.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;
using System.Linq;

namespace norririo.competition
{
    public class MultiEntryComparer : IComparer<MultiEntry>
    {
        private readonly int draw = 0;
        private int untilOrder = 0;
        private readonly int xWins = -1;
        private readonly int yWins = 1;
        public MultiEntryComparer(int untilOrder)
        {
            this.untilOrder = untilOrder;
        }
        public int Compare(MultiEntry? x, MultiEntry? y)
        {
            if (x == y)
            {
                return draw;
            }
            if (x.HasFailState()&&y.HasFailState())
            {
                return draw;
            }
            if (x.HasFailState())
            {
                return yWins;
            }
            if (y.HasFailState())
            {
                return xWins;
            }

            if (x.Type == EntryType.WE && y.Type == EntryType.WE)
            {
                return draw;
            }
            if (x.Type == EntryType.WE)
            {
                return yWins;
            }
            if (y.Type == EntryType.WE)
            {
                return xWins;
            }


            if (x.MultiPoints > y.MultiPoints)
            {
                return xWins;
            }
            if (y.MultiPoints > x.MultiPoints)
            {
                return yWins;
            }
            // Sorting ascending means the position loop at the end compares the weakest results
            // first.
            List<SingleEntry> xChildren = x.Children.Select(c => c.SingleEntry).OrderBy(c => c.MultiPoints(x)).ToList();
            List<SingleEntry> yChildren = y.Children.Select(c => c.SingleEntry).OrderBy(c => c.MultiPoints(y)).ToList();
            int ywins = 0;
            int xwins = 0;
            foreach (SingleEntry xChild in xChildren)
            {
                // A round that the other entry lacks counts for neither side.
                SingleEntry? yChild = yChildren.FirstOrDefault(e => e.Round == xChild.Round);
                if (yChild != null)
                {
                    if (xChild.MultiPoints(x) > yChild.MultiPoints(y))
                    {
                        xwins++;
                    }
                    if (xChild.MultiPoints(x) < yChild.MultiPoints(y))
                    {
                        ywins++;
                    }
                }
            }
            if (xwins > ywins)
            {
                return xWins;
            }
            if (ywins > xwins)
            {
                return yWins;
            }
            // The loop walks only as far as the shorter child list so the indexes stay in range.
            // Example: x has points 3 and 7 and y has 5 and 5, so the totals are equal and each
            // wins one round; after sorting, y's 5 beats x's 3 at position 0, so y wins.
            int sum = xChildren.Count;
            if (y.Children.Count < sum)
            {
                sum = yChildren.Count;
            }
            for (int i = 0; i < sum; i++)
            {
                if (xChildren[i].MultiPoints(x) > yChildren[i].MultiPoints(y))
                {
                    return xWins;
                }
                if (yChildren[i].MultiPoints(y) > xChildren[i].MultiPoints(x))
                {
                    return yWins;
                }
            }
            // The entries are equal when every compared position ties, even if one entry has extra
            // children.
            return draw;
        }
    }
}
