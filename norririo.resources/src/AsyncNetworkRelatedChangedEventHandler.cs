/*
 * Awaitable handler with the same signature as the inbound data handler; only the delegate type
 * differs.
 */
using System.Threading.Tasks;

namespace norririo.resources
{
    public delegate Task AsyncNetworkRelatedChangedEventHandler<T>(object sender,
                                                                   NetworkRelatedChangedEventArgs<T> e);
}
