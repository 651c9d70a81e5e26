using System;
using norririo.competition;
using norririo.competition.Helper;

namespace norririo
{
    /// <summary>
    /// Gives the schedule screens the shared schedule, the day shown and the current competition.
    /// </summary>
    public interface IScheduleProviderHost
    {
        ScheduleProvider ScheduleProvider { get; }
        DateTime CurrentDay { get; }
        Competition CurrentCompetition { get; set; }
    }
}
