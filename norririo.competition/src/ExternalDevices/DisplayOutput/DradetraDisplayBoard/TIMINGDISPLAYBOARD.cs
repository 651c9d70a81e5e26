/*
 * Serves as the track timing display board. Each ITimingDisplayOutputDevice call either builds a
 * new layout object from TimingLayouts and calls its LoadAndShow, or forwards to the layout
 * already held in CurrentLayout. Event data, start lists, single presentations and single results
 * are rebuilt on every call. ResultList and Timing are updated in place when the current layout
 * already shows the same HeatGroup. The live calls for secondary time, info, laps to go, clearing
 * info, wind and reset do nothing unless a Timing layout for that heat is current. A Timing layout
 * for the heat therefore has to be shown first, for example through ShowTiming with forceSwitch
 * set.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TimingLayouts;
using norririo.competition.ExternalDevices.Livetime;
using norririo.torrazo;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Language;
using DisplayBoard.Communication;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    [Serializable]
    [ExternalHardware(DisplayName = "Dradetra DisplayBoard", Version = "1.0",
        ShowInManager = true, NeededModule = NorririoModule.Track)]
    public class TimingDisplayBoard : DisplayBoardBase, ITimingDisplayOutputDevice
    {
        #region Constructor

        /// <summary>
        /// Names the client connection and marks the Track module as required, matching the
        /// ExternalHardware attribute.
        /// </summary>
        public TimingDisplayBoard()
        {
            DiBoClient.Settings.Name = "NORRIRIO TiC";
            NeededModule = NorririoModule.Track;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value is derived from CurrentLayout on every read, so it is kept out of XML, Entity
        /// Framework and JSON serialization.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [Newtonsoft.Json.JsonIgnore]
        public TimingDisplayContent CurrentContent => GetCurrentContent();

        /// <summary>
        /// Freetext and Media are tested before TimingDiBoLayout. A null layout or any other layout
        /// type reports Clear.
        /// </summary>
        public TimingDisplayContent GetCurrentContent()
        {
            if (CurrentLayout != null)
            {
                if (CurrentLayout is Freetext)
                    return TimingDisplayContent.Freetext;
                if (CurrentLayout is Media)
                    return TimingDisplayContent.Advertising;
                if (CurrentLayout is TimingDiBoLayout)
                    return ((TimingDiBoLayout)CurrentLayout).ContentType;
            }
            return TimingDisplayContent.Clear;
        }

        #endregion Properties

        #region ITimingDisplayOutputDevice

        public void ShowEventData(HeatGroup hg)
        {
            EventData ed = new EventData(this);
            ed.LoadAndShow(hg);
        }
        public void ShowStartList(HeatGroup hg, List<SingleEntry> list)
        {
            StartList sl = new StartList(this);
            sl.LoadAndShow(hg, list);
        }
        public void ShowResultList(HeatGroup hg, List<SingleEntry> list)
        {
            // If a ResultList already shows this heat, UpdateList refreshes only its list and
            // wind. A different heat or any other layout gets a new ResultList loaded from
            // scratch.
            ResultList resultList = CurrentLayout as ResultList;
            if (resultList != null && resultList.Heat == hg)
                resultList.UpdateList(hg, list);
            else
            {
                ResultList rl = new ResultList(this);
                rl.LoadAndShow(hg, list);
            }
        }
        public void ShowTiming(HeatGroup hg, LivetimeData ltd, bool forceSwitch)
        {
            // Without forceSwitch, ticks for a heat that is not on the board are dropped instead
            // of replacing what is shown.
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
            {
                timing.Update(hg, ltd);
            }
            else if (forceSwitch)
            {
                TimingLayouts.Timing t = new TimingLayouts.Timing(this);
                t.LoadAndShow(hg, ltd);
            }
        }
        public void ShowSecondaryTime(HeatGroup hg, LivetimeData time)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.ShowSecondaryTime(hg, time);
        }
        public void ShowTimingInfo(HeatGroup hg, string info)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.ShowInfo(hg, info);
        }
        public void ShowLapsToGo(HeatGroup hg, int ltg)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.ShowLapsToGo(hg, ltg);
        }
        public void InitLapsToGo(HeatGroup hg, int ltg) { }
        public void ClearTimingInfo(HeatGroup hg)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.HideInfo(hg);
        }
        public void ShowWind(HeatGroup hg, decimal windValue)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.ShowWind(hg, windValue);
        }
        public void ShowContinuousWind(decimal windValue)
        {
            // GetCurrentContent reports Advertising only for a Media layout, so in that case
            // continuous wind goes to the static overload together with that layout. A Freetext
            // layout or a cleared board ignores the value.
            if (CurrentLayout is TimingLayouts.TimingDiBoLayout tl)
                tl.ShowContinuousWind(windValue);
            else if (CurrentContent == TimingDisplayContent.Advertising && CurrentLayout != null)
                TimingDiBoLayout.ShowContinuousWind(CurrentLayout, windValue);
        }
        public void ResetTiming(HeatGroup hg, LivetimeData time)
        {
            if (CurrentLayout is TimingLayouts.Timing timing && timing.Heat == hg)
                timing.Reset(hg, time);
        }

        public void ShowSinglePresentation(SingleEntry entry)
        {
            SinglePresentation ed = new SinglePresentation(this);
            ed.LoadAndShow(entry);
        }

        public void ShowSingleResult(SingleEntry entry)
        {
            SingleResult ed = new SingleResult(this);
            ed.LoadAndShow(entry);
        }

        #endregion
    }
}
