/*
 * Five timing device kinds with fixed numbers 0 to 4; None is the default.
 */
namespace norririo.resources.Enums
{
    public enum TimingDevice
    {
        None = 0,
        Photofinish = 1,
        Manual = 2,
        Videotimer = 3,
        Semiautomatic = 4
    }
}
