using System.IO.Ports;
namespace norririo.competition.ExternalDevices.SerialAdapter
{
    /// <summary>
    /// Serial line settings for RS232.
    /// </summary>
    public interface ISerialDevice
    {
        /// <summary>
        /// Port to use
        /// </summary>
        string PortName { get; set; }
        /// <summary>
        /// BaudRate
        /// </summary>
        int Baud { get; set; }
        /// <summary>
        /// Parity used by RS232
        /// </summary>
        Parity Parity { get; set; }
        /// <summary>
        /// DataBits used by RS232
        /// </summary>
        int Databits { get; set; }
        /// <summary>
        /// StopBits used by RS232
        /// </summary>
        StopBits StopBits { get; set; }
        /// <summary>
        /// Handshake used by RS232
        /// </summary>
        System.IO.Ports.Handshake Handshake { get; set; }
    }
}
