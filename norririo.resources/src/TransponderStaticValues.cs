namespace norririo.resources
{
  public static class TransponderStaticValues
  {
    /// <summary>
    /// All three values are milliseconds: 5000 is 5 s and 30000 is 30 s.
    /// </summary>
    public static int ARM_AFTER_START = 5000; // can't pass within 5 seconds after start time
    public static int PASSING_BLOCKTIME = 5000; // next passing for same transponder will only be recognized after 5 seconds
    public static int PASSING_BLOCKTIME_SAME_INTERMEDIATE = 30000; // next passing for same transponder and intermediate will only be recognized after 30 seconds
  }
}
