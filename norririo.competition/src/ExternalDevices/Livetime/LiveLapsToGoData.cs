/*
 * Carries a laps-to-go count that SerialLivetimeDevice raises through OnLiveLapsToGoReceived.
 */
namespace norririo.competition.ExternalDevices.Livetime;

public class LiveLapsToGoData
{
    public int LapsToGo { get; set; }
}
