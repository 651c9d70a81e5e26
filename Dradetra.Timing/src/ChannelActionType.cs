namespace Dradetra.Timing
{
    /// <summary>
    /// Order matters: Unkown is the default value 0, so an unset action reads as unknown.
    /// </summary>
    public enum ChannelActionType
    {
        Unkown,
        Regular,
        QuickOrRadio,
        Duplicated,
        Deleted,
        Manually,
        Memory,
        Blocked,
        Flanke,
        // Quantum: a start or chrono time sent again (IsNew false)
        Restart
    }
}
