using System;
using norririo.competition.ExternalDevices.Livetime;

namespace norririo.competition.LiveCommunicator
{
    /// <summary>
    /// Sends the live timing of the current heat (see LiveTimingSender).
    /// </summary>
    public interface ILiveTimeSender
    {
        void RunningTime(LivetimeData data);
        void SecondaryRunningTime(LivetimeData data);
        void FinishTime(LivetimeData data);
        void CorrectionTime(LivetimeData data);
        void Reset(LivetimeData data);
        void IntermediateTime(LivetimeData data, string name);
        void RoundKM(LivetimeData dataRound, LivetimeData dataKM);
        void HeatID(Guid? heatGuid);
        void LapsToGo(int lapsToGo);
    }

    /// <summary>
    /// Sends the wind reading of the current heat.
    /// </summary>
    public interface ILiveWindSender
    {
        void WindResult(decimal value);
        void ResetWind();
    }

    /// <summary>
    /// Raises the live timing that a sender sent (see LiveTimingReceiver, LiveTimingHandler).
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

    /// <summary>
    /// Raises the wind readings that a sender sent.
    /// </summary>
    public interface ILiveWindReceiver
    {
        event Action<decimal> Wind;
    }
}
