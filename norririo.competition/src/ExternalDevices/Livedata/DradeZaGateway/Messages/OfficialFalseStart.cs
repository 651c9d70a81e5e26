using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Sends the false start signal when a sprint athlete has to be swapped
    /// </summary>
    public class OfficialFalseStart : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        public int Lane { get; set; }


        /// <summary>
        /// Needs at least six parts, the race id and the lane. With fewer parts both properties
        /// keep their defaults.
        /// </summary>
        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            if (splittedMessage.Length < 6)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            // This index always holds the lane. Whether text that is not a number turns into zero
            // depends on ToIntInvariant.
            Lane = splittedMessage[5].ToIntInvariant();
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            // The field order here matches the parse indexes 4 and 5, so a message round-trips.
            return ToMessage(typeof(OfficialFalseStart), new List<string> { RaceId, Lane.ToString() });
        }
    }
}
