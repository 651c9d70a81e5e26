using System.Collections.Generic;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// The phase members that race, height and throw/long information share, so the generator fills them in one place.
    /// </summary>
    public interface BasicDradeZaInformation
    {
        TournamentNodeStatus? ScheduleStatus { get; set; }
        bool? IsFinal { get; set; }
        bool? IsPreFinal { get; set; }
        bool? IsPartOfCombinedEvent { get; set; }
        List<AdvancePhaseInformation> NextPhases { get; set; }
    }
}
