/*
 * Two server choices; Live is zero and so the default value.
 */
namespace norririo.resources.ExternalInterfaces.GARNEMEX
{
    public enum AlabusServer
    {
        Live,
        Test
    }
}
