/*
 * Reports a competitor, given by bib text, for a start-stage event on the Start channel.
 */
using System;


namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    [Serializable]
    public class Stage : BRARETEC.SimpleBindableBase, IFisTickerMessage
    {
        public const string MessageID = "Stage";

        public string Bib { get; set; }

        public string GetMessageID() { return MessageID; }
    }
}
