namespace norririo.resources.Enums
{
    /// <summary>
    /// Only two values, so the Syvoto Splitted state cannot be stored here.
    /// </summary>
    public enum CompetitionEnvironment
    {
        Indoor,
        Outdoor
    }
}
