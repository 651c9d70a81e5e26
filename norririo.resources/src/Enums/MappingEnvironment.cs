/*
 * Three environment filters numbered 0 to 2, matching the Ladv enum of the same name by order.
 */
namespace norririo.resources.Enums
{
    public enum MappingEnvironment
    {
        Indoor,
        Outdoor,
        All
    }
}
