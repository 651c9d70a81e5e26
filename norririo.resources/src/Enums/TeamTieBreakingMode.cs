/*
 * Tie-breaking choices with fixed numbers; None is zero and so the default.
 */
namespace norririo.resources.Enums
{
    public enum TeamTieBreakingMode
    {
        None = 0,
        MostWins = 1
    }
}
