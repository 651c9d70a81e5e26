/*
 * Distance-measurement GUI modes with fixed numbers 0 to 8, ending with Distance.
 */
namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public enum DistanceGuiMode
    {
        JT=0,
        SP=1,
        DT=2,
        HT=3,
        LJ=4,
        TJ=5,
        CT=6,
        BALL=7,
        Distance=8
    }
}
