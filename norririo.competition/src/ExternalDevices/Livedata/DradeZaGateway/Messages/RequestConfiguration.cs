using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Client request current configuration of gateway
    /// </summary>
    public class RequestConfiguration : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        /// <summary>
        /// Needs five parts. Below that, RaceId stays null.
        /// </summary>
        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Five parts cover the header plus the race id at index 4.
            if (splittedMessage.Length < 5)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(RequestConfiguration), new List<string> { RaceId });
        }
    }
}
