namespace norririo.competition.FileExport
{
    /// <summary>
    /// Selects which records a file export covers: athletes, single entries, multi entries, or both
    /// kinds of entry.
    /// </summary>
    public enum FileExportMode
    {
        Athletes,
        SingleEntries,
        MultiEntries,
        SingleAndMultiEntries
    }
}
