// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised with an object received by the TCP client.
    /// </summary>
    public delegate void ClientObjectReceivedDelegateTcp(TcpClient sender, object o);
}
