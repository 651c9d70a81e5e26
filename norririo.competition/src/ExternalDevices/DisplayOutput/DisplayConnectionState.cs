/*
 * Connection states of a display output device, plus a delegate that reports the device together
 * with its new state.
 */
namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public enum DisplayConnectionState
    {
        Connecting = 0,
        Connected = 1,
        Disconnected = 2,
        NotAvailable = 3
    }

    public delegate void DisplayConnectionStateChangedDelegate(IDisplayOutputDevice sender, DisplayConnectionState state);
}
