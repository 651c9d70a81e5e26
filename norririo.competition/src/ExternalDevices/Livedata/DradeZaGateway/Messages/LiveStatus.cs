/*
 * Gateway message that reports the state of a race as a number mapped onto StatusEnum. The only
 * state that affects the device is AtStart, which clears all result data so the new race begins
 * with an empty cache.
 */
using System;
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class LiveStatus : MessageBase
    {
        public string RaceId { get; set; }
        public int Status { get; set; }
        public StatusEnum StatusType { get; set; }

        public enum StatusEnum
        {
            Unknown = 0,
            AtStart = 1,
            Started = 2,
            Unofficial = 3,
            Official = 4
        }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // RaceId and Status are read from fields 4 and 5; fewer than 6 fields leaves
            // StatusType at Unknown.
            if (splittedMessage.Length < 6) return;

            RaceId = splittedMessage[4];
            Status = NumberConverter.ToIntInvariant(splittedMessage[5]);

            try
            {
                StatusType = (StatusEnum)Status;
            }
            catch(Exception)
            {
                StatusType = StatusEnum.Unknown;
            }
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
            // Results are cleared only when the race is at the start; the other states are parsed
            // but ignored.
            if(StatusType == StatusEnum.AtStart)
            {
                stgld.ClearResultData();
            }
        }

        public override void PrepareMessage()
        {
           
        }

        public override string ToMessage()
        {
            return ToMessage(typeof(LiveStatus), new List<string>() { RaceId, Status.ToString() });
        }
    }
}
