/*
 * Keep-alive exchange: when a keep-alive arrives, the device immediately answers with its own
 * keep-alive carrying the application name and version.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class KeepAlive : MessageBase
    {
        public string Name { get; set; }
        public string Version { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Name and Version are read from fields 4 and 5; fewer than 6 fields leaves both
            // unset.
            if (splittedMessage.Length < 6) return;

            Name = splittedMessage[4];
            Version = splittedMessage[5];
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // Every received keep-alive triggers exactly one reply; a null device makes this do
            // nothing.
            stgld?.SendKeepAlive();
        }

        public override void PrepareMessage()
        {
           
        }

        public override string ToMessage()
        {
            return ToMessage(typeof(KeepAlive), new List<string>() { Name, Version });
        }
    }
}
