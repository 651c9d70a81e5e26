/*
 * Whether a TCP server is running; the communicator maps Running to Connected.
 */
namespace BRARETEC.Communication
{
    public enum ServerState
    {
        Running,
        Stopped
    }
}
