/*
 * Enumerates five fee kinds numbered implicitly from zero, starting with Normal.
 */
namespace Dradetra.Athletics.Enums
{
   
    public enum FeeType
    {
        Normal,
        Increased,
        Onlinediscount,
        Compunction,
        Free
    }
}
