/*
 * Event types a palmares export distinguishes, and three modes for international events: nothing,
 * short or long.
 */
namespace norririo.competition.ExternalInterfaces.GARNEMEX.Palmares
{
    public enum PalmaresEventType
    {
        SwissChampionship,
        SwissChampionshipIndoor,
        RegionalChampionship,
        UbsKidsCup,
        MilleGruyere,
        VisanaSprint
    }

    /// <summary>
    /// Available modes for international events
    /// </summary>
    public enum PalmaresInternationalOption
    {
        Nothing,
        Short,
        Long
    }
}
