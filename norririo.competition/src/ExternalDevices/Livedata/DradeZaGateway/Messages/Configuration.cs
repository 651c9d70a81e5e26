/*
 * Gateway message that describes a race's distance and its split, lap and kilometre flags, along
 * with its position in a numbered sequence. Parsing reads fields 4 to 10 and leaves every property
 * at its default when fewer than 11 fields arrive. Receiving this message does nothing, and
 * ToMessage writes the same seven values back through the base formatter.
 */
using System.Collections.Generic;
using BRARETEC;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class Configuration : MessageBase
    {
        public string RaceId { get; set; }
        public int Distance { get; set; }

        public bool IsSplit { get; set; }
        public bool IsLap { get; set; }
        public bool IsKM { get; set; }

        public int SeqId { get; set; }
        public int TotalSeqId { get; set; }

        /// <summary>
        /// True for the final message of a sequence. For example, SeqId 3 with TotalSeqId 3 is the
        /// last; 2 of 3 is not.
        /// </summary>
        public bool IsLast { get { return SeqId == TotalSeqId; } }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            if (splittedMessage.Length < 11) return;

            RaceId = splittedMessage[4];
            Distance = NumberConverter.ToIntInvariant(splittedMessage[5]);

            IsSplit = NumberConverter.ToBool(splittedMessage[6]);
            IsLap = NumberConverter.ToBool(splittedMessage[7]);
            IsKM = NumberConverter.ToBool(splittedMessage[8]);

            SeqId = NumberConverter.ToIntInvariant(splittedMessage[9]);
            TotalSeqId = NumberConverter.ToIntInvariant(splittedMessage[10]);
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {
           
        }

        public override void PrepareMessage()
        {
           
        }

        public override string ToMessage()
        {
            // The bool values are written with bool.ToString, which gives "True" or "False".
            return ToMessage(typeof(Configuration), new List<string>() { RaceId, Distance.ToString(), IsSplit.ToString(), IsLap.ToString(), IsKM.ToString(), SeqId.ToString(), TotalSeqId.ToString() });
        }
    }
}
