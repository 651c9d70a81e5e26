/*
 * Delegate that carries live start data to handlers.
 */
using norririo.competition.ExternalDevices.Livetime;
namespace norririo.competition.ExternalDevices
{
    public delegate void LiveStartReceived(LiveStartData data);
}
