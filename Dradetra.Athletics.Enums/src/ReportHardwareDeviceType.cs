namespace Dradetra.Athletics.Enums
{
	/// <summary>
    /// Types are used to indicate Equipment.
    /// </summary>
    public enum ReportHardwareDeviceType { Timing, Wind, Checking, Measurement, StartInformationSystem }
}
