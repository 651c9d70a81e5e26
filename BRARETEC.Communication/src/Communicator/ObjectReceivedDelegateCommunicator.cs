// ReSharper disable once CheckNamespace
namespace BRARETEC.Communication.Communicator
{
    /// <summary>
    /// Sender is the communicator; from is the receiving transport or handler.
    /// </summary>
    public delegate void ObjectReceivedDelegateCommunicator(object sender, object from, object o);
}
