/*
 * Eight link states numbered 0 to 7; None is zero and so the default.
 */
namespace norririo.resources.Enums
{
    public enum LiveLinkState
    {
        None,
        Connecting,
        Connected,
        Reconnecting,
        Reconnected,
        Disconnected,
        HardResetReconnecting,
        Slow
    }
}
