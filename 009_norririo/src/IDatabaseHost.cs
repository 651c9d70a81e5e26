using norririo.competition;

namespace norririo
{
    /// <summary>
    /// Gives access to the open database and the current competition.
    /// </summary>
    public interface IDatabaseHost
    {
        DataBase DataBase { get; set; }
        Competition CurrentCompetition { get; set; }
    }
}
