/*
 * Reads a start event: a phase, a heat, three bibs, a time of day and a flag telling whether the
 * start is new. ParseSplittedString needs ten fields and reads indexes 3 to 9. A short list
 * returns null silently, while parse errors go to ExceptionHandler and also give null.
 */
using System;
using System.Linq;

using BRARETEC.SportTime;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class StartTime
    {
        public const string AppID = "2";
        public const string MessageID = "11";

        public string MessageLine = "";

        public int Phase = 0;

        public int Heat = 0;

        public int Bib1 = 0;

        public int Bib2 = 0;

        public int Bib3 = 0;

        public SportTime DayTime = SportTime.Zero;

        /// <summary>
        /// Defaults to true, but ParseSplittedString always overwrites it from field 9.
        /// </summary>
        public bool IsNew = true;


        public StartTime()
        {
        }

        public StartTime(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static StartTime ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            if (splittedMessage.Count() < 10)
            {
                return null;
            }

            try
            {
                StartTime msg = new StartTime(messageLine);

                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>
                msg.Heat = int.Parse(splittedMessage[4].Trim()); //race id
                msg.Bib1 = int.Parse(splittedMessage[5].Trim()); //bib1
                msg.Bib2 = int.Parse(splittedMessage[6].Trim()); //bib2
                msg.Bib3 = int.Parse(splittedMessage[7].Trim()); //bib3
                // The time is converted from the untrimmed field by
                // DradeZa_Quantum.StTimeStringToSportTime and stored as a time of day, not as a
                // run time.
                msg.DayTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[8]);
                // bool.Parse accepts "true" or "false" in any letter case, so "True" works, while
                // "1" or "yes" throws and the whole message becomes null.
                msg.IsNew = bool.Parse(splittedMessage[9].Trim()); //true or false

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse StartTime: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 11" +
                ", Heat: " + Heat +
                ", Bib1: " + Bib1 +
                ", Bib2: " + Bib2 +
                ", Bib3: " + Bib3 +
                ", DayTime: " + DayTime +
                ", IsNew: " + IsNew +
                ", MessageLine: " + MessageLine;
        }
    }
}
