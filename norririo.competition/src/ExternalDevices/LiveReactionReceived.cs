/*
 * Delegate for reaction data, passing a single result alongside a heat result.
 */
using norririo.competition.ExternalDevices.Fotofinish;
using norririo.resources;
using norririo.resources.DeviceInterfaces;
using norririo.competition.ExternalDevices.ReactionFile;
namespace norririo.competition.ExternalDevices
{
    public delegate void LiveReactionReceived(ReactionSingleResult singleResult, ReactionHeatResult heatResult);
}
