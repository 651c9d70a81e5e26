/*
 * Extension methods that sort DistanceGuiMode values into throw and jump groups.
 */
namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public static class DistanceGuidModeHelper
    {
        public static bool IsThrow(this DistanceGuiMode mode)
        {
            return mode == DistanceGuiMode.JT
                   || mode == DistanceGuiMode.SP
                   || mode == DistanceGuiMode.DT
                   || mode == DistanceGuiMode.HT
                   || mode == DistanceGuiMode.CT
                   || mode == DistanceGuiMode.BALL;
        }

        public static bool IsJump(this DistanceGuiMode mode)
        {
            return mode == DistanceGuiMode.LJ 
                   || mode == DistanceGuiMode.TJ;
        }

        /// <summary>
        /// BALL is the only mode for which both IsThrow and UsesTakeoffLine return true.
        /// </summary>
        public static bool UsesTakeoffLine(this DistanceGuiMode mode)
        {
            return mode.IsJump() || mode == DistanceGuiMode.BALL;
        }
    }
}
