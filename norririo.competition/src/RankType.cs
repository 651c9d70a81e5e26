using norririo.resources;

namespace norririo.competition
{
    /// <summary>
    /// Defines a RankType of a Competitor within Round or Heatgroup
    /// </summary>
    public enum RankType
    {
        /// <summary>
        /// Ranking, when all Competitors of Class (General, Woman, Men or youngsters) are taken
        /// </summary>
        ClassRank,
        /// <summary>
        /// Ranking, when only Competitors of one Heat or all Heats of the same Heatgroup are taken
        /// </summary>
        GroupRank,
        /// <summary>
        /// Like GroupRank, but without gender
        /// </summary>
        AlternativeRank,
        /// <summary>
        /// Ranking, when all Competitors of a Round are taken
        /// </summary>
        RoundRank,
        /// <summary>
        /// Ranking, when all Competitors of a squad
        /// </summary>
        SquadRank,
    }
}
