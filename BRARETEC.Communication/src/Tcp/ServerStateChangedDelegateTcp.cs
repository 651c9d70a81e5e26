// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Reports whether the TCP server is running or stopped.
    /// </summary>
    public delegate void ServerStateChangedDelegateTcp(TcpServer sender, ServerState state);
}
