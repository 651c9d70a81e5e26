/*
 * Exposes an ISynchronizeInvoke and a WPF Dispatcher for running work on the host thread.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace norririo.resources
{
    public interface ISyncHost
    {
        ISynchronizeInvoke SyncInvoke { get; }
        Dispatcher SyncDispatcher { get; }
    }
}
