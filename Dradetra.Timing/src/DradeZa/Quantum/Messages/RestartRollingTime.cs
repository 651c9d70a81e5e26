/*
 * Parses a RestartRollingTime message into phase and bib from fields 3 and 4 of the split line,
 * returning null when a field is missing or not an integer.
 */
using System;
using System.Linq;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class RestartRollingTime
    {
        /// <summary>
        /// These match the family "2" and message "29" codes dispatched by DradeZa_Quantum.
        /// </summary>
        public const string AppID = "2";
        public const string MessageID = "29";

        public string MessageLine = "";

        public int Phase = 0;
        
        public int Bib = 0;

        public static RestartRollingTime ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Five fields cover indices 0 to 4; a shorter line returns null without any report.
            if (splittedMessage.Count() < 5)
            {
                return null;
            }
            try
            {
                RestartRollingTime result = new RestartRollingTime(messageLine);
                
                result.Phase = int.Parse(splittedMessage[3].Trim());
                
                result.Bib = int.Parse(splittedMessage[4].Trim());
                
                return result;
            }
            catch (Exception e)
            {
                // Any int.Parse failure lands here; it is reported with the cleaned line and the
                // caller gets null.
                ExceptionHandler.HandleException(e, "Parse RestartRollingTime: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2, MessageID: 29, " +
                   "Bib: " + Bib + ", " +
                   "MessageLine: " + MessageLine;
        }

        public RestartRollingTime()
        {

        }

        public RestartRollingTime(string messageLine)
        {
            MessageLine = messageLine;
        }
    }
}
