// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Udp
{
    /// <summary>
    /// Carries the sender endpoint, which the communicator does not pass on.
    /// </summary>
    public delegate void ClientBytesReceivedDelegateUdp(UdpClient sender, byte[] bytes, NetEndPoint from);
}
