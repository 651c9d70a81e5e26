/*
 * Connection phases that transports and the communicator report through their state-change events.
 */
namespace BRARETEC.Communication
{
    public enum ConnectionState
    {
        Connecting ,
        Connected ,
        Disconnected
    }
}
