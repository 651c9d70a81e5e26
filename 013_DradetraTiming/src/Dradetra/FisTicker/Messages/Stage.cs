using System;

using YG.Serialization;
using YG.Core;

namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    /// <summary>
    /// Stage start naming a single bib as text.
    /// </summary>
    [Serializable]
    public class Stage : YG.SimpleBindableBase, IFisTickerMessage
    {
        public const string MessageID = "Stage";

        public string Bib { get; set; }

        public string GetMessageID() { return MessageID; }
    }
}
