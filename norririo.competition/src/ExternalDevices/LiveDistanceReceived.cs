/*
 * Delegate that carries live laps-to-go data to handlers.
 */
using norririo.competition.ExternalDevices.Livetime;
namespace norririo.competition.ExternalDevices
{
    public delegate void LiveLapsToGoReceived(LiveLapsToGoData data);
}
