// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Reports a change in the TCP client's connection state.
    /// </summary>
    public delegate void ClientConnectionChangedDelegateTcp(TcpClient sender, ConnectionState state);
}
