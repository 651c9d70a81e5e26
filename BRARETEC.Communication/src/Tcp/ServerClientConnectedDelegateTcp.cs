// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised when the server accepts a client and has a handler for it.
    /// </summary>
    public delegate void ServerClientConnectedDelegateTcp(TcpServer sender, ClientHandler handler);
}
