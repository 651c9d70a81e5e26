/*
 * Extension predicates that sort EventType values into groups: runs, runs outside lanes, technical
 * events, team events and endurance events. Most groups are fixed lists of members. The wider
 * groups are built from the narrower ones: isSingleEvent joins runs and technical events, and
 * isTeamOrMultiEvent joins Multi with the team events. The capitalized names forward to the
 * lower-case ones, and the nullable overloads give false for null.
 */
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.resources.Helper
{
    public static class EventTypeHelper
    {
        public static bool IsRun(this EventType t)
        {
            return isRun(t);
        }

        public static bool isRun(this EventType t)
        {
            switch (t)
            {
                case EventType.GenericRun:
                case EventType.SprintRun:
                case EventType.RoundRun:
                case EventType.HurdleRun:
                case EventType.Endurance:
                case EventType.NonMeasuredEndurance:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// All four members here are also in isRun, so every non-lane run is also a run.
        /// </summary>
        public static bool isNonLaneRun(this EventType t)
        {
            switch (t)
            {
                case EventType.Endurance:
                case EventType.NonMeasuredEndurance:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    return true;
            }
            return false;
        }

        public static bool IsTechnicalEvent(this EventType t)
        {
            return isTechnicalEvent(t);
        }

        /// <summary>
        /// Lifted == comparisons are false for null, so a null event type is not technical.
        /// </summary>
        public static bool isTechnicalEvent(this EventType? t)
        {
            if (
                t == EventType.HorizontalJump ||
                t == EventType.VerticalJump ||
                t == EventType.Throw)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Casts to the nullable overload, so both overloads share one member list.
        /// </summary>
        public static bool isTechnicalEvent(this EventType t)
        {
            return isTechnicalEvent((EventType?)t);
        }

        /// <summary>
        /// True only for HorizontalJump and Throw.
        /// </summary>
        public static bool isTechnicalEventWithoutVerticalJump(this EventType t)
        {
            if (t != EventType.VerticalJump && isTechnicalEvent(t))
            {
                return true;
            }

            return false;
        }

        public static bool isSingleEvent(this EventType t)
        {
            if (isRun(t) || isTechnicalEvent(t))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// KiLaTeam counts as a team event through isKilaTeamEvent. MultiCup counts here but not in
        /// isMultiEvent.
        /// </summary>
        public static bool isTeamEvent(this EventType t)
        {
            if (
                t == EventType.DMM ||
                t == EventType.Cup ||
                t == EventType.MultiCup ||
                isKilaTeamEvent(t)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This leaves only DMM, Cup and MultiCup.
        /// </summary>
        public static bool isTeamEventWithoutKiLa(this EventType t)
        {
            if (!isKilaTeamEvent(t) && isTeamEvent(t))
            {
                return true;
            }

            return false;
        }

        public static bool isKilaTeamEvent(this EventType t)
        {
            return t == EventType.KiLaTeam;
        }

        /// <summary>
        /// Only Multi; MultiCup is treated as a team event instead.
        /// </summary>
        public static bool isMultiEvent(this EventType t)
        {
            if (t == EventType.Multi)
            {
                return true;
            }

            return false;
        }

        public static bool isTeamOrMultiEvent(this EventType t)
        {
            if (t == EventType.Multi || isTeamEvent(t))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A subset of both isRun and isNonLaneRun; null gives false.
        /// </summary>
        public static bool isEndurance(this EventType? t)
        {
            if (t == EventType.Endurance || t == EventType.NonMeasuredEndurance)
            {
                return true;
            }

            return false;
        }

        public static bool isEndurance(this EventType t)
        {
            return isEndurance((EventType?)t);
        }
    }
}
