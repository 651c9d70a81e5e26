/*
 * Enumerates four record sub-kinds; Record is the default, zero-valued member.
 */
namespace Dradetra.Athletics.Enums
{
  public enum RecordSubType
    { 
      Record,
      YearBest,
      Limit,
      Other
    }
}
