/*
 * Orders multi-event entries so that a negative result puts x first: an entry in a fail state
 * loses to any other entry, then an entry of type WE loses, then the higher MultiPoints wins.
 * Every remaining case is a draw, including two fail states, two WE entries and equal points.
 */
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Comparer
{
    /// <summary>
    /// DKLV
    /// § 21 Wertungsdurchgang
    /// </summary>
    public class MultiEntryComparer : IComparer<MultiEntry>
    {
        private const int draw = 0;
        private const int xWins = -1;
        private const int yWins = 1;

        private readonly int untilOrder;

        public MultiEntryComparer(int untilOrder)
        {
            this.untilOrder = untilOrder;
        }

        public int Compare(MultiEntry x, MultiEntry y)
        {
            if (ReferenceEquals(x, y)) { return draw; }
            if (x.HasFailState() && y.HasFailState()) { return draw; }
            if (x.HasFailState()) { return yWins; }
            if (y.HasFailState()) { return xWins; }
            //Beide Athleten haben WE 
            if (x.Type == EntryType.WE && y.Type == EntryType.WE) { return draw; }
            if (x.Type == EntryType.WE) { return yWins; }
            if (y.Type == EntryType.WE) { return xWins; }

            //X hat mehr Punkte als Y
            if (x.MultiPoints > y.MultiPoints) { return xWins; }
            if (y.MultiPoints > x.MultiPoints) { return yWins; }

            return draw;
        }
    }
}
