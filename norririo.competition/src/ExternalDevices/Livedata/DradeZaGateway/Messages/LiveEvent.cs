/*
 * Gateway message for a timing point in a race, carrying the split id, distance, laps to go, four
 * time strings and a bib. Parsing keeps the raw strings and also converts each time to
 * milliseconds. Receiving this message changes nothing on the device, and ToMessage sends back the
 * raw strings rather than the converted values.
 */
using System.Collections.Generic;
using BRARETEC;
using norririo.resources;

namespace norririo.competition.ExternalDevices.Livedata.DradeZaGateway.Messages
{
    public class LiveEvent : MessageBase
    {
        public string RaceId { get; set; }
        public int SplitId { get; set; }
        public int Distance { get; set; }   
        public int LapsToGo { get; set; }

        public string Inter { get; set; }
        /// <summary>
        /// SplitId 0 counts as the start and 9999 as the finish; any other value is treated as
        /// intermediate.
        /// </summary>
        public bool IsStart { get { return SplitId == 0; } }
        public bool IsFinish { get { return SplitId == 9999; } }

        public bool IsIntermediate { get { return !IsStart && !IsFinish; } }

        public string Lap { get; set; }
        public string KM { get; set; }
        public string TimeAtDistance { get; set; }

        public string Bib { get; set; }

        public double? InterValue { get; set; }
        public double? LapValue { get; set; }
        public double? KMValue { get; set; }
        public double? TimeAtDistanceValue { get; set; }

        public override void ParseSplittedMessage(string[] splittedMessage, string fullMessage)
        {
            // At least 13 fields are required; otherwise nothing is parsed and every property
            // keeps its default.
            if (splittedMessage.Length < 13) return;

            RaceId = splittedMessage[4];
            SplitId = NumberConverter.ToIntInvariant(splittedMessage[5]);
            Distance = NumberConverter.ToIntInvariant(splittedMessage[6]);
            LapsToGo = NumberConverter.ToIntInvariant(splittedMessage[7]);

            Inter = splittedMessage[8];
            Lap = splittedMessage[9];
            KM = splittedMessage[10];
            TimeAtDistance = splittedMessage[11];
            Bib = splittedMessage[12];

            // ff is passed by ref, so it is set back to 2 before each conversion in case the
            // previous call changed it.
            int ff = 2;
            int i = TextHelper.TimestringToMillisecondsInt(Inter, ref ff);
            // A converted value of zero or below is stored as null rather than as a time.
            InterValue = (i > 0 ? (double?)i : null);

            ff = 2;
            int l = TextHelper.TimestringToMillisecondsInt(Lap, ref ff);
            LapValue = (l > 0 ? (double?)l : null);

            ff = 2;
            int k = TextHelper.TimestringToMillisecondsInt(KM, ref ff);
            KMValue = (k > 0 ? (double?)k : null);

            ff = 2;
            int t = TextHelper.TimestringToMillisecondsInt(TimeAtDistance, ref ff);
            TimeAtDistanceValue = (t > 0 ? (double?)t : null);
        }

        public override void HandleAfterReceive(DradeZaGatewayLivedata stgld)
        {

        }

        public override void PrepareMessage()
        {
           
        }

        public override string ToMessage()
        {
            return ToMessage(typeof(LiveEvent), new List<string>()
            {
                RaceId, SplitId.ToString(), Distance.ToString(), LapsToGo.ToString(), Inter, Lap, KM, TimeAtDistance, Bib
            });
        }
    }
}
