/*
 * Filter choice for controls; Everything is the only member, value 0, and therefore the default.
 */
namespace norririo.resources.Controls
{
    public enum Filter
    {
        Everything
    }
}
