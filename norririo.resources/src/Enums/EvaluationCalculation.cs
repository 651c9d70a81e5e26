/*
 * Two calculation choices, Time and Rank, numbered 0 and 1 by declaration order.
 */
namespace norririo.resources.Enums
{
    public enum EvaluationCalculation
    {
        Time,
        Rank
    }
}
