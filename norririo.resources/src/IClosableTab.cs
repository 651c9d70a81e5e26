/*
 * Contract for a tab that is closed through a single Close call.
 */
namespace norririo.resources
{
    public interface IClosableTab
    {
        void Close();
    }
}
