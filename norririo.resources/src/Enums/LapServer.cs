/*
 * Five server targets numbered 0 to 4; LapLive is zero and the default.
 */
namespace norririo.resources.Enums
{
    public enum LapServer
    {
        LapLive,
        LapDemo,
        Internal,
        Localhost,
        CisCon
    }
}
