namespace norririo.UI
{
    /// <summary>
    /// Which value a results label prints for each participant.
    /// </summary>
    public enum EntryValueSelection
    {
        SingleEventEntryValue,
        Points
    }
}
