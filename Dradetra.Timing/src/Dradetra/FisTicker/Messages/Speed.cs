/*
 * A speed reading for one bib; Order selects the speed channel "S" plus Order, and Value is passed
 * on unchanged.
 */
using System;


namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    [Serializable]
    public class Speed : BRARETEC.SimpleBindableBase, IFisTickerMessage
    {
        public const string MessageID = "Speed";

        public int Order { get; set; }

        public string Bib { get; set; }

        public decimal Value { get; set; }

        public string GetMessageID() { return MessageID; }
    }
}
