/*
 * Delegate that carries one set of live distance data to handlers.
 */
namespace norririo.competition.ExternalDevices.LiveDistance
{
    public delegate void LivedistanceReceived(LivedistanceData data);
}
