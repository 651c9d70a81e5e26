/*
 * Names the two bases, Time or Rank, for an evaluation calculation.
 */
namespace norririo.competition
{
    public enum EvaluationCalculation
    {
        Time,
        Rank
    }

}
