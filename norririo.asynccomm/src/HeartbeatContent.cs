using System;
using norririo.asynccomm.BrokerModel;
using norririo.resources;

namespace norririo.asynccomm
{

    /// <summary>
    /// Class of clients used to make heartbeat. 
    /// It contain information of the mqtt client and norririo version that it is connected to.. 
    /// </summary>
    [Serializable]
    public class HeartbeatContent
    {
        /// <summary>
        /// Time in UTC to use for all struct=8 timestamps
        /// </summary>
        public long UtcTimeMilliseconds { get; set; }

        /// <summary>
        /// Plain-text client id, carried alongside the structured Sender identity.
        /// </summary>
        public string SenderClientID { get; set; }

        public BrokerClientIdentitifier Sender { get; set; }

        /// <summary>
        /// Version of the module the sender runs, reported with each heartbeat.
        /// </summary>
        public ModuleVersion Version { get; set; }

        /// <summary>
        /// Environment the sender belongs to, passed as free text.
        /// </summary>
        public string Universe { get; set; }
    }
}
