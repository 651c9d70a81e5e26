/*
 * Compares rounds by state for sorting, given either two RoundState values or two RoundItem
 * objects whose State is compared. The order is inverted, so ascending puts higher states first
 * and descending gives low to high.
 */
using System.Collections;
using System.ComponentModel;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Helper
{
    public class RoundStateComparer : IComparer
    {
        private ListSortDirection direction;

        public RoundStateComparer(ListSortDirection direction)
        {
            this.direction = direction;
        }

        public int Compare(object x, object y)
        {
            // Stays 0 when the arguments are not both RoundState or both RoundItem, so mixed or
            // null pairs count as equal.
            int toReturn = 0;

            if (x is RoundState xState)
            {
                if (y is RoundState yState)
                {
                    // Inverted result: for states 1 and 3, Compare returns 1, so 3 sorts before 1
                    // in ascending order.
                    if (xState < yState)
                    {
                        toReturn = 1;
                    }
                    else if (xState > yState)
                    {
                        toReturn = -1;
                    }
                }
            }
            else if (x is RoundItem xItem)
            {
                if (y is RoundItem yItem)
                {
                    if (xItem.State < yItem.State)
                    {
                        toReturn = 1;
                    }
                    else if (xItem.State > yItem.State)
                    {
                        toReturn = -1;
                    }
                }
            }

            // Descending flips the sign, giving plain low-to-high order.
            if (direction == ListSortDirection.Descending)
            {
                if (toReturn == 1)
                {
                    toReturn = -1;
                }
                else if (toReturn == -1)
                {
                    toReturn = 1;
                }
            }

            return toReturn;
        }
    }
}
