/*
 * Club suffix kind; None is value 0 and therefore the default.
 */
namespace norririo.resources.Enums
{
    public enum ClubSuffix
    {
        None,
        Region,
        District,
        Area
    }
}
