// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Udp
{
    /// <summary>
    /// Object received over UDP, without the sender endpoint.
    /// </summary>
    public delegate void ObjectReceivedDelegateUdp(UdpClient client, object o);
}
