/*
 * Turns one already-split field list into a record holding a phase, a heat and three bib numbers,
 * and keeps the raw line for logging. ParseSplittedString reads fields 3 to 7 only, so fields 0 to
 * 2 are left to whoever split and routed the line. A short list or any parse failure yields null,
 * the latter after reporting through ExceptionHandler, so every caller must test for null.
 */
using System;
using System.Linq;

using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class CompetitorOnTv
    {
        public const string AppID = "2";
        public const string MessageID = "28";

        public string MessageLine = "";


        public int Phase = 0;

        public int Heat = 0;

        public int Bib1 = 0;
        public int Bib2 = 0;
        public int Bib3 = 0;



        public CompetitorOnTv()
        {
        }

        public CompetitorOnTv(string messageLine)
        {
            MessageLine = messageLine;
        }

        public static CompetitorOnTv ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Index 7 is the last one read, so at least eight fields are needed; a seven-field
            // line returns null silently, without reaching the handler.
            if (splittedMessage.Count() < 8)
            {
                return null;
            }

            try
            {
                CompetitorOnTv msg = new CompetitorOnTv(messageLine);

                // Each field is trimmed first, so " 12 " parses as 12, while an empty or
                // non-numeric field throws into the catch below.
                msg.Phase = int.Parse(splittedMessage[3].Trim()); //<Phase>, GD, Gates from Sept 2019
                msg.Heat = int.Parse(splittedMessage[4].Trim()); //<Position PG=1 PU=1/2/3> heat
                msg.Bib1 = int.Parse(splittedMessage[5].Trim()); //bib1, md = -1
                msg.Bib2 = int.Parse(splittedMessage[6].Trim()); //bib2
                msg.Bib3 = int.Parse(splittedMessage[7].Trim()); //bib3

                return msg;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e, "Parse CompetitorOnTv: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2" +
                ", MessageID: 28" +
                ", Heat: " + Heat +
                ", Bib1: " + Bib1 +
                ", Bib2: " + Bib2 +
                ", Bib3: " + Bib3 +                
                ", MessageLine: " + MessageLine;
        }
    }
}
