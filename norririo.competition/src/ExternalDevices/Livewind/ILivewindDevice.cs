/*
 * Live wind device raising an event with wind data. Its delegate turns a raw byte buffer into wind
 * data.
 */
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.competition.ExternalDevices;

namespace norririo.competition.ExternalDevices.Livewind
{
    public delegate LivewindData ProtocolProcessingDelegate(byte[] dataBuffer);
    public interface ILivewindDevice : ILiveDevice
    {
        event LivewindReceived OnLivewindReceived;
    }
}
