/*
 * Reads the start of up to three competitors: a phase, a heat, three bibs and a net time for each
 * bib. ParseSplittedString needs eleven fields and reads indexes 3 to 10, and the times are
 * converted by DradeZa_Quantum.StTimeStringToSportTime. A short list returns null silently; any
 * failure is reported through ExceptionHandler and also gives null. ToString prints each bib with
 * its time in brackets.
 */
using System;
using System.Linq;

using BRARETEC.SportTime;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class StartArmed
    {
        public const string AppID = "2";
        public const string MessageID = "21";

        public string MessageLine = "";

        public int Phase = 0;

        /// <summary>
        /// NetTime1 to NetTime3 pair by position with Bib1 to Bib3, so NetTime2 belongs to Bib2.
        /// </summary>
        public SportTime NetTime1 = SportTime.Zero;

        public SportTime NetTime2 = SportTime.Zero;

        public SportTime NetTime3 = SportTime.Zero;




        public int Heat = 0;
        public int Bib1 = 0;
        public int Bib2 = 0;
        public int Bib3 = 0;


        public StartArmed()
        {
        }

        public StartArmed(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static StartArmed ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Index 10, the third time, is read last, so a ten-field line returns null.
            if (splittedMessage.Count() < 11)
            {
                return null;
            }

            try
            {
                StartArmed msg = new StartArmed(messageLine);

                // Fields are parsed in order, so a bad bib in field 6 throws before any time is
                // read, and the partly filled message is discarded.
                msg.Phase = int.Parse(splittedMessage[3].Trim()); 
                msg.Heat = int.Parse(splittedMessage[4].Trim()); 
                msg.Bib1 = int.Parse(splittedMessage[5].Trim());
                msg.Bib2 = int.Parse(splittedMessage[6].Trim());
                msg.Bib3 = int.Parse(splittedMessage[7].Trim());
                msg.NetTime1 = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[8]);
                msg.NetTime2 = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[9]);
                msg.NetTime3 = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[10]);

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse StartArmed: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 21" +
                ", Heat: " + Heat +
                ", Bib1: " + Bib1 + "(" + NetTime1 + ")" +
                ", Bib2: " + Bib2 + "(" + NetTime2 + ")" +
                ", Bib3: " + Bib3 + "(" + NetTime3 + ")" +
                ", MessageLine: " + MessageLine;
        }
    }
}
