/*
 * Delegate that carries one live time reading to handlers.
 */
using norririo.competition.ExternalDevices.Livetime;

namespace norririo.competition.ExternalDevices
{
    public delegate void LivetimeReceived(LivetimeData data);
}
