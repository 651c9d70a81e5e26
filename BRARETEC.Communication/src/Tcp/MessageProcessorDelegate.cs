// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised by a TCP client with the bytes it received.
    /// </summary>
    public delegate void ClientBytesReceivedDelegateTcp(TcpClient sender, byte[] bytes);
}
