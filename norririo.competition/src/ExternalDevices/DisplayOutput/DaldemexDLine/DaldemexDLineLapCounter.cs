/*
 * Lap-counter variant of the D-Line display, listed in the hardware manager. It keeps the base
 * defaults but communicates as a TCP server. Of the timing-display calls, only ShowLapsToGo and
 * InitLapsToGo send anything, both through SendLapsToGo. Clear, ShowFreetext and ShowMedia blank
 * the display, and the other timing methods have empty bodies.
 */
using System;
using System.Collections.Generic;

using norririo.competition.ExternalDevices.Livetime;
using norririo.resources.DeviceInterfaces;
using norririo.torrazo;

namespace norririo.competition.ExternalDevices.DisplayOutput.DaldemexDLine
{
    [Serializable, ExternalHardwareAttribute(DisplayName = "Daldemex LapCounter Display", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.Output400Device)]
    public class DaldemexDLineLapCounter : DaldemexDLine, ITimingDisplayOutputDevice
    {
        public DaldemexDLineLapCounter()
            : base()
        {
            NeededModule = NorririoModule.Output400Device;
            Name = "Daldemex LapCounter Display";
            GivenName = "LapCounter";

            // This runs after the base constructor, so it replaces the base TcpClient layer.
            CommunicatorSettings.Layer = BRARETEC.Communication.CommunicationLayer.TcpServer;
        }

        #region IDisplayOutputDevice implementation


        /// <summary>
        /// The "new" modifier hides the base method without overriding it, so calls made through an
        /// DaldemexDLine reference run the base Clear.
        /// </summary>
        public new void Clear()
        {
            SendClear();
            preview.Clear();
        }


        public new void ShowFreetext(string text)
        {
            Clear();
        }


        public new void ShowMedia(int ID)
        {
            Clear();
        }

        #endregion IDisplayOutputDevice implementation


        #region ITimingDisplayOutputDevice implementation

        public void ShowEventData(HeatGroup hg)
        {
        }

        public void ShowStartList(HeatGroup hg, List<SingleEntry> list)
        {
        }

        public void ShowResultList(HeatGroup hg, List<SingleEntry> list)
        {
        }

        public void ShowTiming(HeatGroup hg, LivetimeData time, bool forceSwitch)
        {
        }

        public void ShowSecondaryTime(HeatGroup hg, LivetimeData time)
        {
        }

        public void ShowTimingInfo(HeatGroup hg, string info)
        {
        }

        public void ShowLapsToGo(HeatGroup hg, int ltg)
        {
            SendLapsToGo(ltg);
        }

        /// <summary>
        /// Initialising and updating the count produce the same output.
        /// </summary>
        public void InitLapsToGo(HeatGroup hg, int ltg)
        {
            SendLapsToGo(ltg);
        }

        public void ClearTimingInfo(HeatGroup hg)
        {
        }

        public void ShowWind(HeatGroup hg, decimal windValue)
        {
        }

        public void ShowContinuousWind(decimal windValue)
        {
        }

        public void ResetTiming(HeatGroup hg, LivetimeData time)
        {
        }

        public void ShowSinglePresentation(SingleEntry entry)
        {
        }

        public void ShowSingleResult(SingleEntry entry)
        {
        }

        public TimingDisplayContent CurrentContent
        {
            get;
        }

        #endregion ITimingDisplayOutputDevice implementation


        /// <summary>
        /// The count is right-aligned in a 22-character line: 7 becomes 21 spaces then "7",
        /// followed by the carriage return. Zero or a negative count sends 22 spaces, the same as
        /// SendClear, and an empty preview line.
        /// </summary>
        public void SendLapsToGo(int ltg)
        {
            string lapsText = "";

            if (ltg > 0)
            {
                lapsText = ltg.ToString();
            }

            // PadLeft never truncates, but a positive int has at most 10 digits, so the line stays
            // 22 characters wide.
            string cmd = lapsText.PadLeft(22);
            SendToSCB(cmd);
            string previewText;

            if (ltg > 0)
            {
                previewText = ltg.ToString();
            }
            else
            {
                previewText = "";
            }

            // The preview shows the bare number as its single line, without the padding.
            preview.Text(new List<string> { previewText });
        }
    }
}
