/*
 * Parses a SpeedMeasure message into phase, bib, number, order and speed from fields 3 to 7;
 * DradeZa_Quantum uses the order to build an "S" channel name.
 */
using System;
using System.Linq;
using BRARETEC.Exceptions;

namespace Dradetra.Timing.DradeZa.Quantum.Messages
{
    public class SpeedMeasure
    {
        public const string AppID = "2";
        public const string MessageID = "15";

        public string MessageLine = "";

        public int Phase = 0;

        public int Bib = 0;

        public int Number = 0;
        
        public int Order = 0;

        public decimal Speed = 0;

        public static SpeedMeasure ParseSplittedString(string[] splittedMessage, string messageLine, object sender)
        {
            // Indices 3 to 7 are read, so eight fields are the minimum; shorter lines return null
            // without any report.
            if (splittedMessage.Count() < 8)
            {
                return null;
            }
            try
            {
                SpeedMeasure result = new SpeedMeasure(messageLine);

                result.Phase = int.Parse(splittedMessage[3].Trim());

                result.Bib = int.Parse(splittedMessage[4].Trim());

                result.Number = int.Parse(splittedMessage[5].Trim());

                // Order selects the speed channel, e.g. 4 becomes "S4", simplified 24 under the
                // default mappings.
                result.Order = int.Parse(splittedMessage[6].Trim());

                // Invariant culture makes the dot the decimal separator on every machine, e.g.
                // "87.45" parses as 87.45.
                result.Speed = decimal.Parse(splittedMessage[7].Trim(), System.Globalization.CultureInfo.InvariantCulture);

                return result;
            }
            catch (Exception e)
            {
                // Parse errors are reported with the cleaned line and null is returned, so
                // DradeZa_Quantum raises no record.
                ExceptionHandler.HandleException(e, "Parse SpeedMeasure: " + messageLine, sender);
                return null;
            }
        }

        public override string ToString()
        {
            return "AppID: 2, MessageID: 15, " +
                   "Bib: " + Bib + ", " +
                   "Number: " + Number + ", " +
                   "Order: " + Order + ", " +
                   "Speed: " + Speed + ", " +
                   "MessageLine: " + MessageLine;
        }

        public SpeedMeasure()
        {

        }

        public SpeedMeasure(string messageLine)
        {
            MessageLine = messageLine;

        }
    }
}
