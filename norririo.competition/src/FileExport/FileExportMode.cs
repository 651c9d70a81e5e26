namespace norririo.competition.ImportExport
{
    /// <summary>
    /// Selects which records a file export covers: athletes, single entries, multi entries, or both
    /// kinds of entry; or the teams with their entries.
    /// </summary>
    public enum FileExportMode
    {
        Athletes,
        SingleEntries,
        MultiEntries,
        SingleAndMultiEntries,
        Teams
    }
}
