namespace norririo.resources.Enums
{
    /// <summary>
    /// Local club types; the order matches the mapping in SyvotoClubTypeHelper.
    /// </summary>
    public enum ClubType
    {
        Stammverein,
        Startgemeinschaft,
        Lg,
        Ort,
        Sonstige
    }
}
