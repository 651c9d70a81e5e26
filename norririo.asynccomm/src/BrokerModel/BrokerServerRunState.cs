/*
 * Four run states of the broker server: not running, local only, remote only, or both.
 */
using System.Runtime.CompilerServices;
using norririo.asynccomm.Annotations;

namespace norririo.asynccomm.BrokerModel
{
    public enum BrokerServerRunState
    {
        NotRunning,
        LocalOnly,
        RemoteOnly,
        LocalAndRemote
    }
}
