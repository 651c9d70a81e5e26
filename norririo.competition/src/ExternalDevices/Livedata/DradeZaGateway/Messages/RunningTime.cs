/*
 * Parses a day time or running time for a race into a sport-time value. The type field selects
 * between the two, and nothing is done on receipt.
 */
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    /// <summary>
    /// running time (or day time)
    /// </summary>
    public class RunningTime : MessageBase
    {
        /// <summary>
        /// race id in the format YYYYMMDD#HHMM#| or YYYYMMDD#RSC1##RSC3##RSC4# or YYYYMMDD#HHMM#RSC1##RSC3##RSC4#
        /// </summary>
        public string RaceId { get; set; }

        /// <summary>
        /// 0 - Day Time, 1 - Running Time
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Only Type 0 counts as day time; any other number reads as running time.
        /// </summary>
        public bool IsDayTime => Type == 0;

        public string Time { get; set; }

        public BRARETEC.SportTime.SportTime TimeValue { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // Needs race id, type and time at indexes 4 to 6, so seven parts are required. A
            // shorter frame leaves TimeValue null.
            if (splittedMessage.Length < 7)
            {
                return;
            }

            RaceId = splittedMessage[MessageBase.ContentFieldOffset];
            Type = splittedMessage[5].ToIntInvariant();
            Time = splittedMessage[6];
            // Blank time text yields a default SportTime rather than a parse attempt.
            TimeValue = string.IsNullOrWhiteSpace(Time) ? new BRARETEC.SportTime.SportTime() : BRARETEC.SportTime.SportTime.Parse(Time);
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
        }

        public override void PrepareMessage() { }

        public override string ToMessage()
        {
            return ToMessage(typeof(RunningTime), new List<string> { RaceId, Type.ToString(), Time });
        }
    }
}
