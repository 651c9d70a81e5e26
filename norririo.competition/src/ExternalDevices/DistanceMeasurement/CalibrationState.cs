/*
 * Steps of distance calibration: two points, a test measure, then calibrated.
 */
namespace norririo.competition.ExternalDevices.DistanceMeasurement
{
    public enum CalibrationState
    {
        NotCalibrated,
        FirstPointGiven,
        SecondPointGiven,
        TestMeasureDone,
        Calibrated
    }
}
