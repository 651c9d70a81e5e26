// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised with bytes received from one server-side client connection.
    /// </summary>
    public delegate void ClientHandlerBytesReceivedDelegateTcp(ClientHandler sender, byte[] bytes);
}
