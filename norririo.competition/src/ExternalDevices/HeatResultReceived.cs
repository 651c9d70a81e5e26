/*
 * Delegate for a photo-finish heat result, passed with its timing device.
 */
using norririo.competition.ExternalDevices.Fotofinish;
namespace norririo.competition.ExternalDevices
{
    public delegate void HeatResultReceived(FotofinishHeatResult heatResult, ITimingDevice timingDevice);
}
