/*
 * Reads a phase, a bib and a total time from a split line; the time text is converted by
 * DradeZa_Quantum.StTimeStringToSportTime. Fewer than six fields returns null silently, and any
 * exception during parsing or conversion is reported through ExceptionHandler before null is
 * returned.
 */
using System;
using System.Linq;

using BRARETEC.SportTime;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class Neutralize
    {
        public const string AppID = "2";
        public const string MessageID = "25";

        public string MessageLine = "";


        public int Phase = 0;

        public int Bib = 0;

        /// <summary>
        /// Stays SportTime.Zero unless parsing reaches the time field.
        /// </summary>
        public SportTime TotalTime = SportTime.Zero;




        public Neutralize()
        {
        }

        public Neutralize(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static Neutralize ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            if (splittedMessage.Count() < 6)
            {
                return null;
            }

            try
            {
                Neutralize msg = new Neutralize(messageLine);

                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>
                msg.Bib = int.Parse(splittedMessage[4].Trim()); //bib
                // The time field is passed untrimmed, unlike the integer fields, so any whitespace
                // handling is up to the converter.
                msg.TotalTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[5]); // <Time>

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse Neutralize: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 25" +
                ", Bib: " + Bib +
                ", TotalTime: " + TotalTime +
                ", MessageLine: " + MessageLine;
        }
    }
}
