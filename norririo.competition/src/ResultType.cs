/*
 * Units a result is expressed in: time, meters or points.
 */
namespace norririo.competition
{
    public enum ResultType
    {
        Time,
        Meters,
        Points,
        
    }
}
