/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace norririo.LiveConnection
{
    public class SelleLixConnection
    {
        public SelleLixConnection()
        {
        }
    }
}
