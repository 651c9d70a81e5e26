// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Udp
{
    /// <summary>
    /// Reports a change in the UDP client's connection state.
    /// </summary>
    public delegate void ConnectionStateChangedDelegateUdp(UdpClient client, ConnectionState state);
}
