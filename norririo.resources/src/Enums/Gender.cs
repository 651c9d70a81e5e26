/*
 * Three gender values; Male is zero, so a default instance reads as Male.
 */
namespace norririo.resources.Enums
{
    public enum Gender
    {
        Male,
        Female,
        Mixed
    }
}
