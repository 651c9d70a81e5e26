/*
 * Reads a phase, a heat, a bib and an intermediate number from a split line. ParseSplittedString
 * needs seven fields and reads indexes 3 to 6. A short list returns null silently, while a field
 * that int.Parse rejects is reported through ExceptionHandler and also gives null. The field order
 * matches SkipMessage; only the message identifier differs.
 */
using System;
using System.Linq;

using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class RecoverMessage
    {
        public const string AppID = "2";
        public const string MessageID = "22";

        public string MessageLine = "";

        public int Bib = 0;


        public int Phase = 0;
        public int Heat = 0;
        public int InterNo = 0;
        


        public RecoverMessage()
        {
        }

        public RecoverMessage(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static RecoverMessage ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Index 6 is read last, so seven fields are the minimum; a line that ends after the
            // bib returns null.
            if (splittedMessage.Count() < 7)
            {
                return null;
            }

            try
            {
                RecoverMessage msg = new RecoverMessage(messageLine);

                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>, GD, Gates from Sept 2019
                msg.Heat = int.Parse(splittedMessage[4].Trim()); //<Position PG=1 PU=>, taken as heat
                msg.Bib = int.Parse(splittedMessage[5].Trim()); //bib
                msg.InterNo = int.Parse(splittedMessage[6].Trim()); //inter no.

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse Recover: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 22" +
                ", Heat: " + Heat +
                ", Bib: " + Bib +
                ", InterNo: " + InterNo +
                ", MessageLine: " + MessageLine;
        }
    }
}
