/*
 * Seven performance kinds numbered 0 to 6 by declaration order, SingleRun first.
 */
namespace norririo.resources.Enums
{
    public enum PerformanceType
    {
        SingleRun,
        VerticalJump,
        HorizontalJump,
        Throw,
        RelayRun,
        Multi,
        MultiTeam
    }
}
