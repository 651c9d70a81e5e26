/*
 * Live distance device that holds a distance calculator and raises an event with distance data. It
 * also declares a delegate that turns a raw byte buffer into distance data.
 */
using norririo.competition.ExternalDevices;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.competition.ExternalDevices.DistanceMeasurement;

namespace norririo.competition.ExternalDevices.LiveDistance
{
    public delegate LivedistanceData ProtocolProcessingDelegate(byte[] dataBuffer);
    public interface ILivedistanceDevice : ILiveDevice
    {
        DistanceCalculator DistanceCalculator { get; set; }

        event LivedistanceReceived OnLivedistanceReceived;
    }
}
