/*
 * Three scopes for a broadcast: both, remote only or local only.
 */
namespace norririo.asynccomm.BrokerModel
{
    public enum BroadcastDirection
    {
        Both,
        RemoteOnly,
        LocalOnly
    }
}
