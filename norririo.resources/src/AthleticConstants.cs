/*
 * Shared limits: the maximum allowed wind as a decimal, and maximum straight lengths for indoor
 * and outdoor use.
 */
namespace norririo.resources
{
    public static class AthleticConstants
    {
        public static decimal MAX_WIND = 2.0M;
        public static double IndoorMaxStraightLength = 60.0;
        public static double OutdoorMaxStraightLength = 110;
    }
}
