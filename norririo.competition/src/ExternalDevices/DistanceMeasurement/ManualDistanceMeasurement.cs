/*
 * Delegate that hands the data of one distance measurement to a handler.
 */
using norririo.competition.ExternalDevices.LiveDistance;
namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public delegate void ManualDistanceMeasurement(LivedistanceData data);
}
