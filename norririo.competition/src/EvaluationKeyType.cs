/*
 * Enumerates attributes, such as team, nation or club, usable as evaluation keys.
 */
namespace norririo.competition
{
    public enum EvaluationKeyType
    {
        Team,
        NationOfCompetitor,
        NationOfClub,
        Region,
        District,
        Area,
        Club,
        Info1
    }

}
