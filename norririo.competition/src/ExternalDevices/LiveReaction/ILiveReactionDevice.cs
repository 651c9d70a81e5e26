/*
 * Live reaction-time device holding a reaction heat result and a WPF dispatcher, and raising a
 * reaction event. Its delegate turns a byte buffer into an untyped object.
 */
using norririo.competition.ExternalDevices;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.competition.ExternalDevices.ReactionFile;
namespace norririo.competition.ExternalDevices.LiveReaction
{
    public delegate object ProtocolProcessingDelegate(byte[] dataBuffer);
    public interface ILiveReactionDevice : ILiveDevice
    {
        ReactionHeatResult HeatResult { get; set; }

        event LiveReactionReceived OnLiveReactionReceived;
        System.Windows.Threading.Dispatcher Sync { get; set; }

    }
}
