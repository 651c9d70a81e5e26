/*
 * Callback signature a TCP server uses to report an unauthorized client endpoint.
 */
namespace BRARETEC.Communication.Tcp
{
    public delegate void ServerUnauthorizedConnectTcp(TcpServer sender, NetEndPoint client);

}
