/*
 * Drives a display board for technical events through the same layout set as the ruler board, but
 * without offsets to the board. Each Show method builds a new layout bound to this board and loads
 * it with the data. Concentration-time and try-validity updates reach only a current
 * TecDiBoLayout.
 */
using System;
using System.Collections.Generic;
using norririo.resources.DeviceInterfaces;
using System.Windows.Controls;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    [Serializable]
    [ExternalHardware(DisplayName = "Dradetra DisplayBoard", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.DisplayBoard_TECControl)]
    public class TecDisplayBoard : DisplayBoardBase, ITecDisplayOutputDevice
    {
        #region ctor & public properties
        /// <summary>
        /// Unlike the ruler board, this constructor sets no name, settings control or offsets.
        /// </summary>
        public TecDisplayBoard() : base()
        {
            this.DiBoClient.Settings.Name = "NORRIRIO TeC";
            this.NeededModule = NorririoModule.DisplayBoard_TECControl;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Maps the current layout's type to a content kind. A null or unrecognised layout reports
        /// Clear, and a TecDiBoLayout reports its own ContentType.
        /// </summary>
        public TecDisplayContent GetCurrentContent()
        {
            if (this.CurrentLayout == null)
                return TecDisplayContent.Clear;
            else if (this.CurrentLayout is Freetext)
                return TecDisplayContent.Freetext;
            else if (this.CurrentLayout is Media)
                return TecDisplayContent.Advertising;
            else if (this.CurrentLayout is TecDiBoLayout)
                return (this.CurrentLayout as TecDiBoLayout).ContentType;
            else
                return TecDisplayContent.Clear;
        }

        /// <summary>
        /// Each Show method creates a fresh layout bound to this board and loads it with the data;
        /// no layout instance is reused.
        /// </summary>
        public void ShowEventData(HeatGroup hg)
        {
            var showEventData = new EventData(this);
            showEventData.LoadAndShow(hg);
        }

        public void ShowWarmUpCountdown(HeatGroup hg)
        {
            var showWarmupCountdown = new WarmUpCountdown(this);
            showWarmupCountdown.LoadAndShow(hg);
        }

        public void ShowStartList(HeatGroup hg, List<norririo.competition.SingleEntry> list)
        {
            var showStartList = new StartList(this);
            showStartList.LoadAndShow(hg, list);
        }

        public void ShowResultList(HeatGroup hg, List<norririo.competition.SingleEntry> list)
        {
            var showResultList = new ResultList(this);
            showResultList.LoadAndShow(hg, list);
        }

        public void ShowWinners(HeatGroup hg, List<norririo.competition.SingleEntry> list)
        {
            var showWinners = new Winners(this);
            showWinners.LoadAndShow(hg, list);
        }

        public void ShowBeforeTry(norririo.competition.Result result, TimeSpan? ts)
        {
            var showBeforeTry = new BeforeTry(this);
            showBeforeTry.LoadAndShow(result, ts);
        }

        public void ShowAfterTry(norririo.competition.Result result)
        {
            var showAfterTry = new AfterTry(this);
            showAfterTry.LoadAndShow(result);
        }

        public void ShowSinglePresentation(norririo.competition.SingleEntry entry)
        {
            var showSinglePresentation = new SinglePresentation(this);
            showSinglePresentation.LoadAndShow(entry);
        }

        public void ShowSingleResult(norririo.competition.SingleEntry entry)
        {
            var showSingleResult = new SingleResult(this);
            showSingleResult.LoadAndShow(entry);
        }

        /// <summary>
        /// The clock time goes only to a current TecDiBoLayout; with any other layout, or none, the
        /// update is dropped.
        /// </summary>
        public void UpdateConcentrationTime(TimeSpan? ts)
        {
            (this.CurrentLayout as TecDiBoLayout)?.UpdateConcentrationClock(ts);
        }

        /// <summary>
        /// Validity is forwarded the same way and is likewise dropped when the current layout is
        /// not a TecDiBoLayout.
        /// </summary>
        public void UpdateTryValidity(norririo.competition.Result result)
        {
            (this.CurrentLayout as TecDiBoLayout)?.UpdateTryValidity(result);
        }
        #endregion
    }
}
