/*
 * Delegate that carries one wind reading to handlers.
 */
namespace norririo.competition.ExternalDevices.Livewind
{
    public delegate void LivewindReceived(LivewindData data);
}
