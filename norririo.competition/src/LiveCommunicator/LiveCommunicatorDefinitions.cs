/*
 * Defines the framing characters, the UDP port and the packet id strings of the text protocol that
 * LiveTimingSender writes and LiveTimingReceiver parses. A frame is PREFIX, id, HEADERSEPERATOR,
 * data and POSTFIX, and HEADERSEPERATOR and data are left out when there is no data.
 */
namespace norririo.competition.LiveCommunicator
{
    public static class LiveCommunicatorDefinitions
    {
        public static readonly char PREFIX = (char)0x01;
        public static readonly char POSTFIX = (char)0x04;
        /// <summary>
        /// Splits the two fields inside IntermediateTime and RoundKM data, and the sender strips it
        /// from intermediate names.
        /// </summary>
        public static readonly char SEPERATOR = '|';
        public static readonly char HEADERSEPERATOR = (char)0x02;


        public static readonly int PORT = 4451;
    }

    public class LiveTimePacketIDs
    {
        public const string Reset = "Reset";
        public const string RunningTime = "RunningTime";
        public const string SecondaryRunningTime = "RunningTime2";
        public const string IntermediateTime = "Intermediate";
        public const string RoundKM = "RoundKM";
        public const string FinishTime = "FinishTime";
        public const string CorrectionTime = "CorrectionTime";
        public const string HeatID = "HeatID";
        public const string LapsToGo = "LapsToGo";
    }
}
