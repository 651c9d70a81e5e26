/*
 * Timing device for endurance events; Unknown is value 0, the default.
 */
namespace norririo.resources.Enums
{
    public enum EnduranceMeasurementDevice
    {
        Unknown,
        Other,
        Handtime,
        Photocell,
        Transponder,
        Photofinish
    }
}
