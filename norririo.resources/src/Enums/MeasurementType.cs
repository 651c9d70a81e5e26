/*
 * Five measurement units numbered by declaration order; Hours is last, with value 4.
 */
namespace norririo.resources.Enums
{
    public enum MeasurementType
    {
        Seconds,
        Minutes,
        Distance,
        Points,
        Hours
    }
}
