/*
 * Live data device with events for time, wind, generic data, on-track heat and start. It holds a
 * photo-finish heat result and a WPF dispatcher. SendDataUpdate takes a heat group, the
 * competition and a flag for automatic triggering. Its delegate turns a raw byte buffer into an
 * untyped object.
 */
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DistanceMeasurement;
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.ExternalDevices.Livewind;
namespace norririo.competition.ExternalDevices.Livedata
{
    public delegate object ProtocolProcessingDelegate(byte[] dataBuffer);
    public interface ILivedataDevice : ILiveDevice
    {
        FotofinishHeatResult HeatResult { get; set; }

        event LivetimeReceived OnLivetimeReceived;
        event LivewindReceived OnLivewindReceived;
        event LivedataReceived OnLivedataReceived;
        event OnTrackHeatReceived OnTrackHeatReceived;
        event LiveStartReceived OnLiveStartReceived;
        void SendDataUpdate(HeatGroup hg, Competition competition, bool isAutomatic);
        System.Windows.Threading.Dispatcher Sync { get; set; }
    }
}
