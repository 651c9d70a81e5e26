// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Tcp
{
    /// <summary>
    /// Raised with an object received from one server-side client.
    /// </summary>
    public delegate void ClientHandlerObjectReceivedDelegateTcp(ClientHandler sender, object o);
}
