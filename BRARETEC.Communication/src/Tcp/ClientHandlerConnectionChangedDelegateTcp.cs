// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Reports a connection state change of one server-side client.
    /// </summary>
    public delegate void ClientHandlerConnectionChangedDelegateTcp(ClientHandler sender, ConnectionState state);
}
