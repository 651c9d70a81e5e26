/*
 * Three connection states of a broker client: not connected, connected, or waiting for a partner.
 */
using System.Runtime.CompilerServices;
using norririo.asynccomm.Annotations;

namespace norririo.asynccomm.BrokerModel
{
    public enum BrokerClientState
    {
        NotConnected,
        Connected,
        WaitingForPartner
    }
}
