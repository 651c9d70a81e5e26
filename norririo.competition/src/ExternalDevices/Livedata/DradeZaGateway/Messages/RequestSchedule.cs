/*
 * Carries a client's request for the schedule. Two flags say whether start lists and records
 * should be included, and on receipt both flags are passed unchanged to the connection's schedule
 * sender.
 */
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// Client request the schedule 
    /// </summary>
    public class RequestSchedule : MessageBase
    {
        /// <summary>
        /// flag to include the start list
        /// </summary>
        public bool IncludeStartLists { get; set; }

        /// <summary>
        /// flag to include the record
        /// </summary>
        public bool IncludeRecords { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // The two flags sit at content indexes 4 and 5, so six parts are needed. A shorter
            // frame leaves both flags at false.
            if (splittedMessage.Length < 6)
            {
                return;
            }

            IncludeStartLists = splittedMessage[MessageBase.ContentFieldOffset].ToBool();
            IncludeRecords = splittedMessage[5].ToBool();
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            stgld?.SendSchedule(IncludeStartLists, IncludeRecords);
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            // bool.ToString writes the flags as True or False.
            return ToMessage(typeof(RequestSchedule), new List<string> { IncludeStartLists.ToString(), IncludeRecords.ToString() });
        }
    }
}
