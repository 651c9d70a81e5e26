/*
 * Categories and kinds of performance lists, as two plain enumerations.
 */
namespace Statistica.Datamodel
{
    public enum PerformancelistCategory { Open, Upcoming, Active, Masters }
    public enum PerformancelistType { Performance, Endless, Records }
}
