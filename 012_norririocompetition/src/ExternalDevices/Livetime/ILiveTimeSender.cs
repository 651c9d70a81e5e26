using System;

namespace norririo.competition.ExternalDevices.Livetime
{
    /// <summary>
    /// Hands live timing on to other stations (LiveCommunicator.LiveTimingSender).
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
}
