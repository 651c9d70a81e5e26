// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Communicator
{
    /// <summary>
    /// Sender is the communicator; from is the transport or client handler that received the data.
    /// </summary>
    public delegate void BytesReceivedDelegateCommunicator(object sender, object from, byte[] bytes);
}
