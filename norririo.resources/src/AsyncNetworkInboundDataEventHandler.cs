/*
 * Generic awaitable handler whose arguments reuse NetworkRelatedChangedEventArgs carrying data of
 * type T.
 */
using System.Threading.Tasks;

namespace norririo.resources
{
    public delegate Task AsyncNetworkInboundDataEventHandler<T>(object sender, NetworkRelatedChangedEventArgs<T> e);
}
