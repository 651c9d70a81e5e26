using norririo.competition.Events;
namespace norririo.competition
{
    /// <summary>
    /// Interface für den DB-Host (teccontrol, SyvotoTool, RFIDController etc.)
    /// </summary>
    public interface IDatabaseHost
    {

        /// <summary>
        /// Gets or sets the data base.
        /// This is a singleton instance which is the same for all entities.
        /// </summary>
        /// <value>
        /// The data base.
        /// </value>
        DataBase DataBase { get; set; }

        /// <summary>
        /// Der aktuelle WK
        /// </summary>
        Competition CurrentCompetition { get; set; }
        /// <summary>
        /// Raised when CurrentCompetition changes; the args carry the details of the change.
        /// </summary>
        event CurrentCompetitionChangedEventHandler CurrentCompetitionChanged;
    }
}
