/*
 * A competitor on course, identified by bib text, with optional IRM text that turns it into an IRM
 * event instead of a measurement.
 */
using System;


namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    [Serializable]
    public class OnTrack : BRARETEC.SimpleBindableBase, IFisTickerMessage
    {
        public const string MessageID = "OnTrack";

        public string Bib { get; set; }
        public string IRM { get; set; }

        public string GetMessageID() { return MessageID; }
    }
}
