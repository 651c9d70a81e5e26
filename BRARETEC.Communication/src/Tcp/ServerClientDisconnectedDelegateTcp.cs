// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised when one of the server's clients disconnects.
    /// </summary>
    public delegate void ServerClientDisconnectedDelegateTcp(TcpServer sender, ClientHandler handler);
}
