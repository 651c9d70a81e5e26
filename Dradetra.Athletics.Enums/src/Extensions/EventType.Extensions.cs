/*
 * Sorts EventType values into families (runs, technical events, team and multi events, endurance)
 * through stateless extension predicates. Each base predicate is a switch or comparison on the
 * enum. The composite checks, such as isSingleEvent, isTeamOrMultiEvent and the "without"
 * variants, are built by calling those base predicates. Capitalized methods forward to their
 * lower-case twins. The technical and endurance checks take a nullable EventType, and null matches
 * no case, so it yields false.
 */
namespace Dradetra.Athletics.Enums.Extensions
{
    /// <summary>
    /// Provide Extension for Ef-Events-type enum
    /// </summary>
    public static class DradetraEventTypeExtensions
    {
        #region IsRun
        //NonMeasured is mandatory to be a running event
        public static bool IsRun(this EventType t)
        {
            // Forwards to the lower-case isRun, so both spellings always agree.
            return isRun(t);
        }

        public static bool isRun(this EventType t)
        {
            // Eight members count as runs, including TechnicalRun and both endurance kinds; Multi,
            // the team types and Children give false.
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
                    { return true; }

                default:
                    { return false; }
            }
        }
        /// <summary>
        /// a non lane run is a run where there are no direct competitor vs competitor compariosons or no raceorders.
        /// Hence no real lanes per Se.
        /// </summary>
        public static bool isNonLaneRun(this EventType t)
        {
            // Matches a four-member subset of isRun, so every non-lane run is also a run;
            // GenericRun, SprintRun, RoundRun and HurdleRun give false.
            switch (t)
            {

                case EventType.Endurance:
                case EventType.NonMeasuredEndurance:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    { return true; }

                default:
                    { return false; }
            }
        }
        #endregion

        #region IsTechnical
        public static bool IsTechnicalEvent(this EventType t)
        {
            // The non-nullable argument converts implicitly to EventType?, so this always reaches
            // the nullable method below.
            return isTechnicalEvent(t);
        }

        public static bool isTechnicalEvent(this EventType? t)
        {
            // A null argument matches no case and returns false.
            switch (t)
            {
                case EventType.HorizontalJump:
                case EventType.VerticalJump:
                case EventType.Throw:
                    { return true; }

                default:
                    { return false; }
            }
        }
        public static bool isTechnicalEventWithoutVerticalJump(this EventType t)
        {
            // Example: Throw passes both tests and gives true; VerticalJump fails the first test
            // and gives false.
            if (!(t == EventType.VerticalJump) && isTechnicalEvent(t))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region IsEvent Types and TeamEvent
        public static bool isSingleEvent(this EventType t)
        {
            // True for every run and every jump or throw; Multi, Children and all team types give
            // false.
            if (isRun(t) || isTechnicalEvent(t))
                return true;
            return false;
        }
        public static bool isTeamEvent(this EventType t)
        {
            // Only DMM, Cup, MultiCup and KiLaTeam count; MultiTeam and EnduranceTeam give false
            // here.
            if (t == EventType.DMM || t == EventType.Cup || t == EventType.MultiCup || isKilaTeamEvent(t))
                return true;
            return false;
        }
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
        public static bool isMultiEvent(this EventType t)
        {
            if (t == EventType.Multi)
                return true;
            return false;
        }
        public static bool isTeamOrMultiEvent(this EventType t)
        {
            // Example: Multi gives true through the first test, and Cup through isTeamEvent.
            if (t == EventType.Multi || isTeamEvent(t))
                return true;
            return false;
        }
        #endregion
        public static bool isEndurance(this EventType? t)
        {
            // Null and every member other than the two endurance kinds give false, including the
            // non-lane runs PursuitRun and TechnicalRun.
            switch (t)
            {
                case EventType.Endurance:
                case EventType.NonMeasuredEndurance:
                    return true;
                default:
                    return false;
            }
        }
    }
}
