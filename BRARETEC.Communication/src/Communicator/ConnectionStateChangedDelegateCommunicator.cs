// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Communicator
{
    /// <summary>
    /// Raised once per actual change of state.
    /// </summary>
    public delegate void ConnectionStateChangedDelegateCommunicator(Communicator communicator, ConnectionState state);
}
