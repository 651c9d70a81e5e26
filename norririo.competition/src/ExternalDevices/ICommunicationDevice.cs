using System.IO.Ports;

namespace norririo.competition.ExternalDevices
{
    /// <summary>
    /// Interface for devices which need to connect via LAN or RS232 on the physical layer
    /// </summary>
    public interface ICommunicationDevice : SerialAdapter.ISerialDevice
    {
        /// <summary>
        /// True, if something is connected
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// Contains connection information
        /// </summary>
        string ConnectionInfo { get; }
    }
}
