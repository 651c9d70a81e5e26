using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
#pragma warning disable CA1716 // Identifiers should not match keywords
namespace norririo.competition.ExternalDevices.Livetime
{
    /// <summary>
    /// Same name as in other namespaces; this one is resolved by namespace.
    /// </summary>
    public delegate object ProtocolProcessingDelegate(byte[] dataBuffer);
    /// <summary>
    /// Live timing device that has no result or heat feed.
    /// </summary>
    public interface ILivetimeDevice : ILiveDevice
    {
        event LivetimeReceived OnLivetimeReceived;
        event LivewindReceived OnLivewindReceived;
        event LiveLapsToGoReceived OnLiveLapsToGoReceived;
        event LiveStartReceived OnLiveStartReceived;
    }
}
#pragma warning restore CA1716 // Identifiers should not match keywords
