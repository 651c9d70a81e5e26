/*
 * Delegate that passes a block of received serial bytes to handlers.
 */
namespace norririo.competition.ExternalDevices.SerialAdapter
{
    public delegate void SerialDataReceived(byte[] data);
}
