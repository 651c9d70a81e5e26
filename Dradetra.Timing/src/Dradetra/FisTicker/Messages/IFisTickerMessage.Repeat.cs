/*
 * Contract for ticker messages, each of which reports a string ID.
 */
using System;

namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    public interface IFisTickerMessage
    {
        String GetMessageID();
    }
}
