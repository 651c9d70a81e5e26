using System;

namespace norririo.competition.ExternalDevices.Livetime
{
    /// <summary>
    /// Source of wind results; LiveTimingHandler connects to it.
    /// </summary>
    public interface ILiveWindReceiver
    {
        event Action<decimal> Wind;
    }
}
