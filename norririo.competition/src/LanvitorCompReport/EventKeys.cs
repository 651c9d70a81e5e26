/*
 * Enums classifying events by venue, by kind of non-stadium competition, and by whether a
 * non-stadium course is measured, not measured or mixed.
 */
namespace norririo.competition.LanvitorCompReport
{
    public enum StadiaEventTypes
    {
        Indoor,
        OutdoorStadium,
        OutdoorNonStadium,
    }
    public enum NonStadiaCompetition
    {
        Street, Hiking, Mountain, Walking, NordicWalking, Adventure, Trail, StreetWalking, Cross, Virtual
    }
    public enum NonStadiaEventType
    {
        Measured, NonMeasured, MixedMeasured
    }
}
