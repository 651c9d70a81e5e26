/*
 * Interprets the integer point-table type stored on a Pointtable and derives two sort rules from
 * it. One rule is whether a table is performance-oriented, meaning Addition, ReversedAddition or
 * Average. The other is whether results must be ordered ascending, which holds for RankingPoints
 * tables of any event and for performance-oriented tables on run events.
 */
using PointtableType = Dradetra.Athletics.Enums.PointTableType;
using norririo.jsondata;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    public static class PointTableHelper
    {
        public static PointtableType GetPointTableType(int intType)
        {
            // Integers not defined in the enum map to None instead of being cast through. None is
            // neither performance-oriented nor ascending.
            if (typeof(PointtableType).IsEnumDefined(intType))
            {
                return (PointtableType)intType;
            }
            else
            {
                return PointtableType.None;
            }
        }

        public static bool IsPerformanceOriented(PointtableType type)
        {
            switch (type)
            {
                case PointtableType.Addition:
                case PointtableType.ReversedAddition:
                case PointtableType.Average:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsPerformanceOriented(int intType)
        {
            return IsPerformanceOriented(GetPointTableType(intType));
        }

        public static bool IsPerformanceOriented(this Pointtable pointTable)
        {
            // A missing table counts as not performance-oriented.
            if (pointTable == null) return false;
            return IsPerformanceOriented(pointTable.intType);
        }

        /// <summary>
        /// RankingPoints alone is enough, even with a null event. Otherwise ascending order needs a
        /// run event together with a performance-oriented table; a null table gives false.
        /// </summary>
        public static bool NeedsAscendingOrder(Event singleEvent, Pointtable pointtable)
        {
            if (pointtable == null) return false;

            PointtableType pointTableType = GetPointTableType(pointtable.intType);

            if (NeedsAscendingOrder(pointTableType))
                return true;

            if (singleEvent == null) return false;

            if (EventTypeHelper.isRun(singleEvent.Type))
            {
                if (IsPerformanceOriented(pointTableType))
                {
                    return true;
                }
            }

            return false;
        }

        public static bool NeedsAscendingOrder(Pointtable pointtable)
        {
            if (pointtable == null) return false;

            PointtableType pointTableType = GetPointTableType(pointtable.intType);

            return NeedsAscendingOrder(pointTableType);
        }

        public static bool NeedsAscendingOrder(PointtableType type)
        {
            switch (type)
            {
                case PointtableType.RankingPoints:
                    return true;
                default:
                    return false;
            }
        }
    }
}
