/*
 * Eight regulation sets numbered by declaration order; International is zero and the default.
 */
namespace norririo.resources.Enums
{
    public enum Regulations
    {
        International,
        Lanvitor,
        Oelv,
        LuxFLA, 
        Garnemex,
        Knau,
        Spv,
        Lbfa
    }
}
