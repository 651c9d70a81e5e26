using System;

namespace norririo.competition.ExternalDevices.Livetime
{
    /// <summary>
    /// Source of live timing events (LiveCommunicator.LiveTimingReceiver, or the sender's local
    /// mirror); LiveTimingHandler connects to it.
    /// </summary>
    public interface ILiveTimeReceiver
    {
        event Action<LivetimeData> Reset;
        event Action<LivetimeData> RunningTime;
        event Action<LivetimeData> SecondaryRunningTime;
        event Action<LivetimeData, string> IntermediateTime;
        event Action<LivetimeData, LivetimeData> RoundKM;
        event Action<LivetimeData> FinishTime;
        event Action<LivetimeData> CorrectionTime;
        event Action<Guid?> HeatID;
        event Action<int> LapsToGo;
    }
}
