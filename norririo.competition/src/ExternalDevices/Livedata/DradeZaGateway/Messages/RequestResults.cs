using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Client request the results form gateway
    /// </summary>
    public class RequestResults : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        /// <summary>
        /// Needs five parts. The request is only parsed here, and no reply is triggered on receive.
        /// </summary>
        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            if (splittedMessage.Length < 5)
            {
                return;
            }

            // The race id is the only content field.
            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(RequestResults), new List<string> { RaceId });
        }
    }
}
