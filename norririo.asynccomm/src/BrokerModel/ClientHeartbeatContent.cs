/*
 * Heartbeat payload extending the owner identity with a server time; FromBrokerOwner copies type,
 * id and name, leaving ServerTimeMilliseconds at zero.
 */
using System;

namespace norririo.asynccomm.BrokerModel
{
    [Serializable]
    public class ClientHeartbeatContent : BrokerOwnerIdentitifier
    {
        public long ServerTimeMilliseconds { get; set; }
        public static ClientHeartbeatContent FromBrokerOwner(BrokerOwnerIdentitifier owner)
        {
            return new ClientHeartbeatContent
            {
                ClientType = owner.ClientType,
                ClientId = owner.ClientId,
                ClientName = owner.ClientName
            };
        }
    }
}
