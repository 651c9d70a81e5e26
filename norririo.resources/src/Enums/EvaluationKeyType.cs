/*
 * Eight grouping keys numbered 0 to 7 by declaration order, with Team first.
 */
namespace norririo.resources.Enums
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
        FreeEval
    }
}
