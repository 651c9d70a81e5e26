/*
 * Display output for events away from the stadium, covering day time, run time and ranking. The
 * Show methods take a forceSwitch flag, and ranking also takes a start mode. The Update methods
 * take only fresh data. CurrentContent and DisplayFunction expose what is shown and the device's
 * role.
 */
using norririo.competition.ExternalDevices.Livetime;
using norririo.competition.LiveCommunicator;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public interface INonStadiumTimingDisplayOutputDevice : IDisplayOutputDevice, IExternalHardware
    {
        void ShowDayTime();
        void ShowRunTime(LiveHeatClockState hcs, bool forceSwitch);
        void ShowRanking(LiveHeatClockState hcs, LiveTransponderHandlerIntermediateData id, bool forceSwitch,
            RankingDisplayStartMode startMode);

        void UpdateRunTime(LiveHeatClockState hcs );
        void UpdateRanking(LiveTransponderHandlerIntermediateData id, bool isTeam);
        NonStadiumTimingDisplayContent CurrentContent { get; }
        NonStadiumTimingDisplayFunction DisplayFunction { get; }
    }
}
