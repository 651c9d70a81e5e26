/*
 * Compares two result lists by their best values and returns 1 when x ranks higher. Both lists are
 * sorted by SortValue descending and compared position by position, counting a result with a
 * negative Value as 0; if all shared positions tie, the longer list wins, so x {5, 3} against y
 * {5, 3, 1} gives -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition.Comparer;

public class ResultListComparer : IComparer<IList<Result>>
{
    public int Compare(IList<Result>? x, IList<Result>? y)
    {
        var dicX = x.OrderByDescending(r => r.SortValue).ToList();
        var dicY = y.OrderByDescending(r => r.SortValue).ToList();

        var minCount = Math.Min(dicX.Count, dicY.Count);

        for (var i = 0; i < minCount; i++)
        {
            var x1 = dicX[i].Value < 0 ? 0 : dicX[i].SortValue;
            var y1 = dicY[i].Value < 0 ? 0 : dicY[i].SortValue;

            if (x1 > y1) { return 1; }
            if (x1 < y1) { return -1; }
        }

        if (dicX.Count < dicY.Count) { return -1; }
        if (dicX.Count > dicY.Count) { return 1; }

        return 0; 
    }
}
