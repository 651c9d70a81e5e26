/*
 * Declares one settable integer property, ClientShortNumber, for implementers.
 */
using System.Net.Http;

namespace norririo.resources
{
    public interface INetworkApplication
    {
        int ClientShortNumber { get; set; }
    }

    
}
