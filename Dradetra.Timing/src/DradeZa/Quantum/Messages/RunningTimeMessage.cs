/*
 * Reads a running time for one bib, flagged either as a net time or as a difference. Its
 * identifiers, 252 and 251, differ from the other Quantum messages, which use application 2. Fewer
 * than six fields returns null; a bad bib or time is reported through ExceptionHandler and also
 * yields null.
 */
using System;
using System.Linq;

using BRARETEC.SportTime;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class RunningTimeMessage
    {
        public const string AppID = "252";
        public const string MessageID = "251";

        public string MessageLine = "";

        public int Bib = 0;

        public enum RunningType { NetTime = 0, Diff = 1 };
        public RunningType Type = RunningType.NetTime;

        public SportTime RunningTime = SportTime.Zero;




        public RunningTimeMessage()
        {
        }

        public RunningTimeMessage(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static RunningTimeMessage ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            if (splittedMessage.Count() < 6) return null;

            try
            {
                RunningTimeMessage msg = new RunningTimeMessage(messageLine);

                // Only an exact "0" after trimming selects NetTime; every other value, including
                // "2" or an empty field, becomes Diff without error.
                msg.Type = ((splittedMessage[3].Trim() == "0") ? RunningType.NetTime : RunningType.Diff); // <Type> : 0 = net time, 1 = diff time
                msg.Bib = int.Parse(splittedMessage[4].Trim()); // <Bib>
                // The same field holds either a net time or a difference, so RunningTime has to be
                // read together with Type.
                msg.RunningTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[5]); // <Runningtime/Diff>

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse RunningTime: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 252" +
                ", MessageID: 251" +
                ", Bib: " + Bib +
                ", Type: " + Type +
                ", RunningTime: " + RunningTime +
                ", MessageLine: " + MessageLine;
        }
    }
}
