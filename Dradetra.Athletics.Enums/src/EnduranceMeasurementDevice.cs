namespace Dradetra.Athletics.Enums
{
  /// <summary>
  /// not in use anymore.
  /// Use EvaluationDetail.timing/Measurementdevice.
  /// </summary>
  public enum EnduranceMeasurementDevice
    {
      /// <summary>
      /// Unknown is zero, the default for an unset value.
      /// </summary>
      Unknown = 0,
      Other = 1,
      Handtime =2,
      Photocell =3,
      Transponder =4,
      Photofinish =5
    }
}
