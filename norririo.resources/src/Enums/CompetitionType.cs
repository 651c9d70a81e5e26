/*
 * Competition kinds; Stadium_Competition is value 0 and the default.
 */
namespace norririo.resources.Enums
{
    public enum CompetitionType
    {
        Stadium_Competition,
        Multievent_Competition,
        Team_Competition,
        Kids_Athletic_Competition,
        Endurance_Competition
    }
}
