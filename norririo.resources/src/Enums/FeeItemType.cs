/*
 * Three fee item scopes whose numbers follow declaration order, starting from zero.
 */
namespace norririo.resources.Enums
{
    public enum FeeItemType
    {
        PerAthlete,
        PerEntry,
        PerEvaluation
    }
}
