using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices
{
    /// <summary>
    /// Interface for devices which want to receive live data
    /// </summary>
    public interface ILiveDevice : IExternalHardware
    {
        /// <summary>
        /// Starts the listening-Process
        /// </summary>
        bool StartListening();
        /// <summary>
        /// Stops the listening-Process
        /// </summary>
        void StopListening();
    }
}
