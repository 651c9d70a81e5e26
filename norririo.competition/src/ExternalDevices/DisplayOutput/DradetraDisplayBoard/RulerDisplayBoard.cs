/*
 * Drives a ruler-style display board for technical events. It shows event data, lists, try details
 * and single entries through separate layout objects. Each Show method builds a new layout bound
 * to this board and loads it with the given data, while UpdateTryValidity forwards only to a
 * current TecDiBoLayout. The board also keeps offsets to the board, one default and three for
 * triple jump, and GetOffsetToBoard picks among them using a result's event and board distance.
 */
using System;
using System.Collections.Generic;
using norririo.resources.DeviceInterfaces;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    [Serializable]
    [ExternalHardware(DisplayName = "Dradetra RulerBoard", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.TecExtension)]
    public class RulerDisplayBoard : DisplayBoardBase, ITecDisplayOutputDevice
    {
        #region internal data
        /// <summary>
        /// Only stored and exposed through JumpRightToLeft; nothing in this class reads it.
        /// </summary>
        private bool _jumpRightToLeft = false;
        private double _offsetToBoardDefault;
        private double _offsetToBoardTripleJump9;
        private double _offsetToBoardTripleJump11;
        private double _offsetToBoardTripleJump13;
        #endregion

        #region ctor & public properties
        public RulerDisplayBoard() : base()
        {
            this.DiBoClient.Settings.Name = "NORRIRIO TeC";
            this.NeededModule = NorririoModule.TecExtension;
            this.Name = "Dradetra RulerBoard";
            this.GivenName = "RulerBoard";

            // The settings control is built with a reference to this board.
            this.SettingsControl = new ucRulerDisplayBoardSetting(this);

            // Default offsets are 5 for every other case and 9, 11 and 13 for the matching triple
            // jump board distances. The setters accept any value without checks.
            this.OffsetToBoardDefault = 5;
            this.OffsetToBoardTripleJump9 = 9;
            this.OffsetToBoardTripleJump11 = 11;
            this.OffsetToBoardTripleJump13 = 13;
        }

        public bool JumpRightToLeft
        {
            get { return _jumpRightToLeft; }
            set { _jumpRightToLeft = value; }
        }

        public double OffsetToBoardDefault
        {
            get { return _offsetToBoardDefault; }
            set { _offsetToBoardDefault = value; }
        }

        public double OffsetToBoardTripleJump9
        {
            get { return _offsetToBoardTripleJump9; }
            set { _offsetToBoardTripleJump9 = value; }
        }

        public double OffsetToBoardTripleJump11
        {
            get { return _offsetToBoardTripleJump11; }
            set { _offsetToBoardTripleJump11 = value; }
        }

        public double OffsetToBoardTripleJump13
        {
            get { return _offsetToBoardTripleJump13; }
            set { _offsetToBoardTripleJump13 = value; }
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

        /// <summary>
        /// Only a current TecDiBoLayout receives the validity; with any other layout, or none, the
        /// call does nothing.
        /// </summary>
        public void UpdateTryValidity(norririo.competition.Result result)
        {
            (this.CurrentLayout as TecDiBoLayout)?.UpdateTryValidity(result);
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

        public void UpdateConcentrationTime(TimeSpan? ts)
        {
            // RulerBoard has no concentration clock
        }

        /// <summary>
        /// Uses the triple jump offsets only when result.Entry.Round.Event is fully present and its
        /// InternationalShort is "TJ"; in that case the entry's TripleJumpBoardDistance picks the
        /// offset. With the constructor values, a TJ entry at Meter11 gives 11, a TJ entry with
        /// another distance gives 5, and a null result also gives 5.
        /// </summary>
        public double GetOffsetToBoard(norririo.competition.Result result)
        {
            if (result?.Entry?.Round?.Event != null && result.Entry.Round.Event.InternationalShort == "TJ")
            {
                switch (result.Entry.TripleJumpBoardDistance)
                {
                    case resources.Enums.TripleJumpBoardDistance.Meter9:
                        return OffsetToBoardTripleJump9;
                    case resources.Enums.TripleJumpBoardDistance.Meter11:
                        return OffsetToBoardTripleJump11;
                    case resources.Enums.TripleJumpBoardDistance.Meter13:
                        return OffsetToBoardTripleJump13;
                    default:
                        return OffsetToBoardDefault;
                }
            }
            else
                return OffsetToBoardDefault;
        }
        #endregion
    }
}
