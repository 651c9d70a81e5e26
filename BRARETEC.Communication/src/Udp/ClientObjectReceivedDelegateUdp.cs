// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Udp
{
    /// <summary>
    /// Object received over UDP together with the endpoint that sent it.
    /// </summary>
    public delegate void ClientObjectReceivedDelegateUdp(UdpClient client, object o, NetEndPoint from);
}
