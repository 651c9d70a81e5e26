/*
 * Delegate that hands a heat group reported as on track to handlers.
 */
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices
{
    public delegate void OnTrackHeatReceived(HeatGroup hg);
}
