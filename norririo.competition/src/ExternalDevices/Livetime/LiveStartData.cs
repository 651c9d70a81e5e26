/*
 * Holds a start time as a long tick count, raised through OnLiveStartReceived.
 */
namespace norririo.competition.ExternalDevices.Livetime;

public class LiveStartData
{
    public long TimeTicks { get; set; }
}
