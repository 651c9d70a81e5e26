using Newtonsoft.Json;

namespace norririo.asynccomm.BrokerModel
{
    /// <summary>
    /// Process-wide static switches, all false by default, so every feature starts enabled.
    /// </summary>
    public static class NetworkConfig
    {
        // Enable/disable data compression
        public static bool DISABLE_DATA_COMPRESSION = false;
        // Enable/disable heartbeats for CLIENTS.
        public static bool DISABLE_CLIENT_HEARTBEAT = false;
        // Enable/disable heartbeats for the SERVER
        public static bool DISABLE_SERVER_HEARTBEAT = false;
        // Disable the pings for refreshing the connection and get the ping time
        public static bool DISABLE_PING = false;
    }
}
