/*
 * Hardware interface flagging whether the device sends its own height.
 */
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.LiveDistance
{
    public interface ICalcdistanceDevice : IExternalHardware
    {
        bool SendsDeviceHeight { get; set; }
    }
}
