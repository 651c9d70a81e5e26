// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Serial
{
    /// <summary>
    /// Reports a change in the serial port's connection state.
    /// </summary>
    public delegate void ConnectionStateChangedDelegateSerial(SerialPort serialPort, ConnectionState state);
}
