/*
 * Five device categories numbered 0 to 4 by declaration order.
 */
namespace norririo.resources.Enums
{
    public enum ReportHardwareDeviceType
    {
        Timing,
        Wind,
        Checking,
        Measurement,
        StartInformationSystem
    }
}
