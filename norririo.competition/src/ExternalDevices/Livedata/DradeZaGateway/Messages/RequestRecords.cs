/*
 * Parses a client's request for the records of one race. On receipt, it asks the livedata
 * connection to send those records for the given race id.
 */
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Client request the record
    /// </summary>
    public class RequestRecords : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Needs the four header fields plus the race at content index 4. A shorter frame
            // returns early and leaves RaceId null.
            if (splittedMessage.Length < 5)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // The null-conditional call turns handling without a connection into a no-op instead
            // of throwing.
            stgld?.SendRecords(RaceId);
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(RequestRecords), new List<string> { RaceId });
        }
    }
}
