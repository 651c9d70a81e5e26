/*
 * Topic names for client broadcast, direct-to-client, server broadcast and direct-to-master
 * routing; they are assignable statics, not constants.
 */
namespace norririo.asynccomm.BrokerModel
{
    internal static class TopicStrings
    {
        public static string BROADCAST_TO_CLIENTS = "broadcast";
        public static string DIRECT_TO_CLIENT = "client";
        public static string BROADCAST_TO_SERVER = "masterbroadcast";
        public static string DIRECT_TO_MASTER = "master";
    }
}
