/*
 * Holds competition result and marking codes as static strings, each prefixed with "feature:"
 * except NotMarked.
 */
namespace norririo.competition.OpenTrack.Enums
{
    public class CompetitionFeatureTypes
    {
        public static string DidNotStart = "feature:DNS";
        public static string DitNotFinish = "feature:DNF";
        public static string Disqualified = "feature:DQ";
        public static string Retired = "feature:R";
        /// <summary>
        /// Q and q differ only in letter case, so comparisons against these codes must stay
        /// case-sensitive.
        /// </summary>
        public static string QualifiedByPlace = "feature:Q";
        public static string QualifiedByPerformance = "feature:q";
        public static string QualifiedByReferee = "feature:qR";
        public static string QualifiedByJury = "feature:qJ";
        public static string YellowCard = "feature:yC";
        public static string YellowRedCard = "feature:yRC";
        public static string RedCard = "feature:RC";
        public static string FalseStart = "feature:Fn";
        public static string Clearance = "feature:o";
        public static string Pass = "feature:-";
        public static string Failure = "feature:x";
        /// <summary>
        /// This code has no "feature:" prefix, so a test on that prefix would not match it.
        /// </summary>
        public static string NotMarked = "NM";
        public CompetitionFeatureTypes()
        {
        }
    }
}
