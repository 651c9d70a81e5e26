/*
 * Reads a phase, a bib and a numeric status code from a split line, and converts the code both to
 * a display string and to an IrmType. ParseSplittedString needs six fields and reads indexes 3 to
 * 5. It returns null when the list is short or a number fails to parse, and reports only the
 * latter through ExceptionHandler. ToString shows the text and the raw code side by side.
 */
using System;
using System.Linq;

using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class IrmMessage
    {
        public const string AppID = "2";
        public const string MessageID = "23";

        public string MessageLine = "";

        public int Phase = 0;

        public int Bib = 0;

        /// <summary>
        /// IrmEnum keeps the raw code as received; ParsedIrm and IrmEnumConverted are both derived
        /// from it and are set together in the switch below.
        /// </summary>
        public int IrmEnum = 0;
        public string ParsedIrm = "";
        public IrmType IrmEnumConverted = IrmType.None;
        

        public IrmMessage()
        {
        }

        public IrmMessage(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static IrmMessage ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            if (splittedMessage.Count() < 6)
            {
                return null;
            }

            try
            {
                IrmMessage msg = new IrmMessage(messageLine);

                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>
                msg.Bib = int.Parse(splittedMessage[4].Trim()); //<Position PG= PU=> bib
                msg.IrmEnum = int.Parse(splittedMessage[5].Trim()); // 0: ignore, 1: DNS, 2: DNF, 3: DSQ, 4: DQP, 5: OK, 6: INP

                // Each known code sets text and enum in one step, so 3 gives "DSQ" and
                // IrmType.DSQ. Code 0 maps to IrmType.None with the text "Undefined", which is not
                // the same as the default case.
                switch(msg.IrmEnum)
                {
                    case 0:
                        msg.ParsedIrm = "Undefined";
                        msg.IrmEnumConverted = IrmType.None;
                        break;
                    case 1:
                        msg.ParsedIrm = "DNS";
                        msg.IrmEnumConverted = IrmType.DNS;
                        break;
                    case 2:
                        msg.ParsedIrm = "DNF";
                        msg.IrmEnumConverted = IrmType.DNF;
                        break;
                    case 3:
                        msg.ParsedIrm = "DSQ";
                        msg.IrmEnumConverted = IrmType.DSQ;
                        break;
                    case 4:
                        msg.ParsedIrm = "DQP";
                        msg.IrmEnumConverted = IrmType.DQP;
                        break;
                    case 5:
                        msg.ParsedIrm = "OK";
                        msg.IrmEnumConverted = IrmType.OK;
                        break;
                    case 6:
                        msg.ParsedIrm = "INP";
                        msg.IrmEnumConverted = IrmType.INP;
                        break;
                    // Any other code, such as 7 or -1, still returns a message rather than null,
                    // marked "Unknown" with IrmType.Unknown and with the raw number kept in
                    // IrmEnum.
                    default:
                        msg.ParsedIrm = "Unknown";
                        msg.IrmEnumConverted = IrmType.Unknown;
                        break;
                }

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse IRM: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" + 
                ", MessageID: 23" +
                ", Bib: " + Bib +
                ", IRM: " + ParsedIrm + " (" + IrmEnum + ") " +
                ", MessageLine: " + MessageLine;
        }
    }
}
