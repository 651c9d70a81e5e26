// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Serial
{
    /// <summary>
    /// Raised by the serial port with the bytes it received.
    /// </summary>
    public delegate void BytesReceivedDelegateSerial(SerialPort sender, byte[] bytes);
}
