/*
 * Lets each ticker message supply the name that prefixes its JSON body.
 */
namespace Dradetra.Timing.Dradetra.FisTicker.Messages
{
    public interface IFisTickerMessage
    {
        string GetMessageID();
    }
}
