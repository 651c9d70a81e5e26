/*
 * Carries the pin and its new state to handlers of a serial pin change event.
 */
using System;

namespace BRARETEC.Communication.Serial
{
    public class SerialPinChangedEventArgs : EventArgs
    {
        public SerialPins Pin { get; set; }

        public bool IsSet { get; set; }

        public SerialPinChangedEventArgs(SerialPins pin, bool isSet)
        {
            Pin = pin;
            IsSet = isSet;
        }
    }
}
