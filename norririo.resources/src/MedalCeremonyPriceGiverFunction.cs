/*
 * Function of a PriceGiver at a medal ceremony; Medal is value 0 and the default.
 */
namespace norririo.resources
{
    public enum MedalCeremonyPriceGiverFunction
    {
        Medal,
        Flower,
        Other
    }
}
