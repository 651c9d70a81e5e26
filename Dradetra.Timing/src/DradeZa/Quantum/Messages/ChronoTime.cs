/*
 * Parses a ChronoTime message from already split fields into phase, heat, bib, interval number,
 * time of day, net time and a new/restart flag; DradeZa_Quantum turns the result into a
 * measurement record. Values are read by fixed index starting at 3.
 */
using System;
using System.Linq;
using BRARETEC.Exceptions;
using BRARETEC.SportTime;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class ChronoTime
    {
        /// <summary>
        /// These match the family and message codes DradeZa_Quantum switches on; the parser itself
        /// does not check them.
        /// </summary>
        public const string AppID = "2";
        public const string MessageID = "12";

        public string MessageLine = "";

        public int Phase = 0;

        public int Heat = 0;

        public int Bib = 0;

        public int InterNo = 0;

        public SportTime DayTime = SportTime.Zero;

        public SportTime NetTime = SportTime.Zero;

        public bool IsNew = true;

        public static ChronoTime ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Indices 3 to 9 are read, so at least ten fields are required; a shorter line yields
            // null without any report.
            if (splittedMessage.Count() < 10)
            {
                return null;
            }
            try
            {
                ChronoTime result = new ChronoTime(messageLine);

                result.Phase = int.Parse(splittedMessage[3].Trim());

                result.Heat = int.Parse(splittedMessage[4].Trim());

                result.Bib = int.Parse(splittedMessage[5].Trim());

                result.InterNo = int.Parse(splittedMessage[6].Trim());

                result.DayTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[7]);

                result.NetTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[8]);

                // bool.Parse accepts only "true" or "false" in any letter case; anything else
                // throws, is reported through ExceptionHandler, and the whole message yields null.
                result.IsNew = bool.Parse(splittedMessage[9].Trim());

                return result;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse ChronoTime: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2, MessageID: 12, " +
                   "Heat: " + Heat + ", " +
                   "Bib: " + Bib + ", " +
                   "InterNo: " + InterNo + ", " +
                   "DayTime: " + DayTime + ", " +
                   "NetTime: " + NetTime + ", " +
                   "IsNew: " + IsNew + ", " +
                   "MessageLine: " + MessageLine;
        }

        public ChronoTime()
        {

        }

        public ChronoTime(string messageLine)
        {
            MessageLine = messageLine;

        }
    }
}
