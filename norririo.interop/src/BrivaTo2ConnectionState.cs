/*
 * States reported by the communicator, whose own mapping never yields None.
 */
namespace norririo.interop
{
    public enum BrivaTo2ConnectionState
    {
        Disconnected,
        Connected,
        Connecting,
        Reconnecting,
        None,
    }
}
