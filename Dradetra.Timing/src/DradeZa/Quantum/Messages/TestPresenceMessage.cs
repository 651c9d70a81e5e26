/*
 * Reads a status code and a time of day from a split line. Five fields are needed and only indexes
 * 3 and 4 are read. A short list returns null silently. A non-numeric status, or a time the
 * converter rejects, is reported through ExceptionHandler and also gives null.
 */
using System;
using System.Linq;

using BRARETEC.SportTime;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class TestPresenceMessage
    {
        public const string AppID = "2";
        public const string MessageID = "31";

        public string MessageLine = "";

        public int SportStatus = 0;

        public SportTime DayTime = SportTime.Zero;




        public TestPresenceMessage()
        {
        }

        public TestPresenceMessage(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static TestPresenceMessage ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            if (splittedMessage.Count() < 5)
            {
                return null;
            }

            try
            {
                TestPresenceMessage msg = new TestPresenceMessage(messageLine);

                // The status is kept as a plain int and not checked, so a code outside those
                // listed, such as 3, is stored as received.
                msg.SportStatus = int.Parse(splittedMessage[3].Trim());  // SportStatus 1=Start List, 2=Practice in progress, 4=Intermediate Time, 99=Race finished 
                msg.DayTime = DradeZa_Quantum.StTimeStringToSportTime(splittedMessage[4]);

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse TestPresence: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 31" +
                ", SportStatus: " + SportStatus +
                ", DayTime: " + DayTime +
                ", MessageLine: " + MessageLine;
        }
    }
}
