using norririo.asynccomm.NetworkNodes;

namespace norririo.resources
{
    /// <summary>
    /// Exposes the NorririoClient used by the application.
    /// </summary>
    public interface INorririoClientApp
    {
        NorririoClient NorririoClient { get; set; }
    }
}
