/*
 * Search timing mode; Instant is value 0 and therefore the default.
 */
namespace norririo.resources.Controls
{
    public enum SearchMode
    {
        Instant,
        Delayed
    }
}
