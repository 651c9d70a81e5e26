/*
 * Fee categories, with Normal fixed at 0 and the rest following.
 */
namespace norririo.competition
{
    public enum FeeType
    {
        Normal=0,
        Increased,
        Onlinediscount,
        Compunction,
        Free
    }
}
