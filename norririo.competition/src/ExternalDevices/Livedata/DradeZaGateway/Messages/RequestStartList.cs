/*
 * Parses a client's request for the start list of one race. On receipt, it asks the livedata
 * connection to send that start list for the given race id.
 */
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Client request startlist from gateway
    /// </summary>
    public class RequestStartList : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Four header fields plus the race id make five parts. Anything shorter returns early
            // and leaves RaceId null.
            if (splittedMessage.Length < 5)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // When no connection is given, the call is skipped rather than throwing.
            stgld?.SendStartList(RaceId);
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(RequestStartList), new List<string> { RaceId });
        }
    }
}
