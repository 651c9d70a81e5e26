/*
 * Reads a phase, a heat, a bib and an intermediate number from a split line, the same layout as
 * RecoverMessage but under message identifier 24. A list shorter than seven fields returns null
 * without reporting. An unparsable integer is passed to ExceptionHandler with the raw line, and
 * null is returned. Fields 0 to 2 are not read here.
 */
using System;
using System.Linq;

using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class SkipMessage
    {
        public const string AppID = "2";
        public const string MessageID = "24";

        public string MessageLine = "";

        public int Bib = 0;



        public int Phase = 0;
        public int Heat = 0;
        /// <summary>
        /// These start at 0, but a message returned by ParseSplittedString has all of them parsed,
        /// since any failure gives null instead.
        /// </summary>
        public int InterNo = 0;




        public SkipMessage()
        {
        }

        public SkipMessage(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static SkipMessage ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Seven fields are needed because index 6, the intermediate number, is the last one
            // read.
            if (splittedMessage.Count() < 7)
            {
                return null;
            }

            try
            {
                SkipMessage msg = new SkipMessage(messageLine);

                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>, GD, Gates from Sept 2019
                msg.Heat = int.Parse(splittedMessage[4].Trim()); //<Position PG=1 PU=>, taken as heat
                msg.Bib = int.Parse(splittedMessage[5].Trim()); //bib
                msg.InterNo = int.Parse(splittedMessage[6].Trim()); //inter no.

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse Skip: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 24" +
                ", Heat: " + Heat +
                ", Bib: " + Bib +
                ", InterNo: " + InterNo +
                ", MessageLine: " + MessageLine;
        }
    }
}
