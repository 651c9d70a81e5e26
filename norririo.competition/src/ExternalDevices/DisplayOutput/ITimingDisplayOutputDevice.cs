using System.Collections.Generic;
using System.Linq;
using norririo.competition.ExternalDevices.Livetime;
using norririo.resources;
using norririo.resources.DeviceInterfaces;

namespace norririo.competition.ExternalDevices.DisplayOutput
{
    public interface ITimingDisplayOutputDevice : IDisplayOutputDevice, IExternalHardware
    {
        /// <summary>
        /// Shows the event data (e.g. race tag) of the specified <see cref="HeatGroup"/> on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> to display.</param>
        void ShowEventData(HeatGroup hg);
        /// <summary>
        /// Shows the startlist of the specified <see cref="HeatGroup"/> on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> to display. List contains startlist.</param>
        /// <param name="list">The list to display</param>
        void ShowStartList(HeatGroup hg, List<SingleEntry> list);
        /// <summary>
        /// Shows the resultlist of the specified <see cref="HeatGroup"/> on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> to display. List contains resultlist.</param>
        /// <param name="list">The list to display</param>
        void ShowResultList(HeatGroup hg, List<SingleEntry> list);
        /// <summary>
        /// Shows the specified <see cref="LivetimeData"/> on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> to display.</param>
        /// <param name="forceSwitch">if set to <c>true</c> device switches to timing display instead of using a string.</param>
        void ShowTiming(HeatGroup hg, LivetimeData time, bool forceSwitch);
        /// <summary>
        /// Shows the secondary time on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/>.</param>
        /// <param name="time">The <see cref="LivetimeData"/> to display.</param>
        void ShowSecondaryTime(HeatGroup hg, LivetimeData time);
        /// <summary>
        /// Shows the specified informations on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> to display.</param>
        /// <param name="info">The informations to display.</param>
        void ShowTimingInfo(HeatGroup hg, string info);
        /// <summary>
        /// Shows the laps to go on the <see cref="ITimingDisplayOutputDevice"/> overwriting given data in <see cref="ITimingDisplayOutputDevice.InitLapsToGo"/>.
        /// </summary>
        /// <param name="hg"></param>
        /// <param name="ltg">The ltg.</param>
        void ShowLapsToGo(HeatGroup hg, int ltg);
        /// <summary>
        /// Initializes the laps to go (not truly needed for Omega).
        /// </summary>
        /// <param name="hg"></param>
        /// <param name="ltg">The ltg.</param>
        void InitLapsToGo(HeatGroup hg, int ltg);
        /// <summary>
        /// Deletes the timing infos on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/>.</param>
        void ClearTimingInfo(HeatGroup hg);
        /// <summary>
        /// Shows the wind values currently gathered from the selected <see cref="ILivewindDevice"/>
        /// for the specified <see cref="HeatGroup"/> on the <see cref="ITimingDisplayOutputDevice"/>.
        /// </summary>
        /// <param name="hg">The <see cref="HeatGroup"/> the wind is currently measured for.</param>
        void ShowWind(HeatGroup hg, decimal windValue);
        /// <summary>
        /// Shows wind without tying it to a heat group.
        /// </summary>
        void ShowContinuousWind(decimal windValue);
        /// <summary>
        /// Resets the timing shown for the heat group to the given time.
        /// </summary>
        void ResetTiming(HeatGroup hg, LivetimeData time);
        void ShowSinglePresentation(SingleEntry entry);
        void ShowSingleResult(SingleEntry entry);
        /// <summary>
        /// What the display is showing at the moment.
        /// </summary>
        TimingDisplayContent CurrentContent { get; }
    }
}
