// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Serial
{
    /// <summary>
    /// Raised with an object read from the serial port.
    /// </summary>
    public delegate void ObjectReceivedDelegateSerial(SerialPort sender, object o);
}
