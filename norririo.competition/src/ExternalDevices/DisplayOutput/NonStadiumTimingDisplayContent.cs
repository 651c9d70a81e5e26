/*
 * Kinds of content a non-stadium timing display can currently show.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public enum NonStadiumTimingDisplayContent
    {
        Clear,
        DayTime,
        RunTime,
        Ranking,
        Advertising,
        Freetext,
    }
}
