/*
 * An intermediate or finish result for one bib; Time holds either a time or IRM text, and Order
 * picks the intermediate channel when isFinish is false.
 */
using System;


namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    [Serializable]
    public class Timing : BRARETEC.SimpleBindableBase, IFisTickerMessage
    {
        public const string MessageID = "Timing";

        public Boolean isFinish { get; set; } // true if finish times, false for intermediate
        public int Order { get; set; } //intermediate number
        public string Bib { get; set; }
        public string Time { get; set; }

        public string GetMessageID() { return MessageID; }
    }
}
