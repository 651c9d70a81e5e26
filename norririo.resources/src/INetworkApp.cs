/*
 * Network client contract: start towards a local IP, then send one entity or a list of entities.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace norririo.resources
{
    public interface INetworkApp
    {
        Task StartUpToLocal(string ip);
        /// <summary>
        /// When omitted, handle defaults to Instance and lapParent to null.
        /// </summary>
        Task SendDataAsync(EntityBase eb,
                           NetworkChangeHandleType handle = NetworkChangeHandleType.Instance,
                           EntityBase lapParent = null);
        Task SendDataAsync(List<EntityBase> ebc);
        int ClientShortNumber { get; set; }
    }
}
