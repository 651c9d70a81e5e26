/*
 * Role of a non-stadium timing display: day time, run time or gantry.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public enum NonStadiumTimingDisplayFunction
    {
        DayTime = 0,
        RunTime = 1,
        Gantry = 2
    }
}
