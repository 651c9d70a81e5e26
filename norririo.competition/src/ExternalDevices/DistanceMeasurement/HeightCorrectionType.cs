/*
 * Height correction for distance measurement: none, device height or vertical angle.
 */
namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public enum HeightCorrectionType
    {
        None,
        DeviceHeight,
        VerticalAngle
    }
}
