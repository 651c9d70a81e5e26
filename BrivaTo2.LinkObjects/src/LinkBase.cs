/*
 * Empty class with only a parameterless constructor and no state.
 */
namespace BrivaTo2.LinkObjects
{
    public class LinkBase
    {
        public LinkBase()
        {
        }
    }
}
