namespace norririo.resources.Enums
{
    /// <summary>
    /// Local competitor kinds, mapped one to one by SyvotoCompetitorTypeHelper.
    /// </summary>
    public enum CompetitorType
    {
        Single,
        Relay,
        Team
    }
}
