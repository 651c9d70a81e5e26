/*
 * Shows the running clock for one heat group, along with the extras that appear while it runs: a
 * second time, an info text, laps to go and wind. LoadAndShow loads the layout, records Heat and
 * resets every extra through Reset. The board then calls Update on each tick, and calls the
 * Show/Hide methods only while this layout is current for the same heat. Update clears IsPreStart,
 * so the pre-start state lasts from Reset until the first tick.
 */
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.Livetime;
using norririo.resources.Language;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TimingLayouts
{
    public class Timing : TimingDiBoLayout
    {
        /// <summary>
        /// The board reads this field to route live calls. Only LoadAndShow sets it.
        /// </summary>
        public HeatGroup Heat;

        public Timing(TimingDisplayBoard board)
            : base(board, "Timing")
        {
            ContentType = TimingDisplayContent.Timing;
        }

        public void LoadAndShow(HeatGroup hg, LivetimeData ltd)
        {
            // ltd is dereferenced without a null check here and in Reset, so a time value is
            // needed to show the layout.
            Heat = hg;

            TransactionBegin();
            LoadAll();

            SetEventTitle(hg, "", "");
            SetHeatGroupHeader(hg);
            SetText("Time", ltd.ToString());
            Reset(hg, ltd);
            ShowAsCurrent();
            TransactionEnd();
        }

        public void Update(HeatGroup hg, LivetimeData ltd)
        {
            TransactionBegin();
            SetText("Time", ltd.ToString());
            SetProperty("IsPreStart", "Value", false);
            TransactionEnd();
        }

        public void ShowSecondaryTime(HeatGroup hg, LivetimeData ltd)
        {
            // A null or blank time hides the second time and empties its text.
            string time = ltd?.ToString();
            if (!string.IsNullOrWhiteSpace(time))
            {
                SetText("Time2", time);
                SetProperty("HasTime2", "Value", true);
            }
            else
            {
                SetProperty("HasTime2", "Value", false);
                SetText("Time2", "");
            }
        }

        public void ShowInfo(HeatGroup hg, string info)
        {
            SetText("Info", info);
            SetProperty("HasInfo", "Value", true);
        }
        /// <summary>
        /// Clears the laps-to-go fields as well as the info text.
        /// </summary>
        public void HideInfo(HeatGroup hg)
        {
            SetProperty("HasInfo", "Value", false);
            SetText("Info", "");
            SetProperty("HasLapsToGo", "Value", false);
            SetText("LapsToGoNumber", "");
            SetText("LapsToGoInfo", "");
        }

        public void ShowLapsToGo(HeatGroup hg, int ltg)
        {
            // For example, ltg 3 sets the number to 3, the LapsToGoInfo text formatted with 3, and
            // IsLastLap false. ltg 1 uses the last-lap text with IsLastLap true. A count of 0 or
            // below hides the laps area.
            if(ltg > 0)
            {
                bool isLastLap = true;
                var info = DisplayLanguage.Instance.LapsToGoLastLapInfo;
                if(ltg != 1)
                {
                    isLastLap = false;
                    info = string.Format(DisplayLanguage.Instance.LapsToGoInfo, ltg);
                }
                SetText("LapsToGoNumber", ltg.ToString());
                SetText("LapsToGoInfo", info);

                SetProperty("IsLastLap", "Value", isLastLap);
                SetProperty("HasLapsToGo", "Value", true);
            }
            else
            {
                SetProperty("HasLapsToGo", "Value", false);
                SetText("LapsToGoNumber", "");
                SetText("LapsToGoInfo", "");
            }
        }

        public void ShowWind(HeatGroup hg, decimal windVal)
        {
            var wind = DisplayHelper.GetWindFormatted(windVal);
            if (!string.IsNullOrWhiteSpace(wind))
            {
                SetText("WindLabel", DisplayLanguage.Instance.TicWindLabel);
                SetText("Wind", wind);
                SetProperty("HasWind", "Value", true);
            }
            else
            {
                SetProperty("HasWind", "Value", false);
                SetText("WindLabel", "");
                SetText("Wind", "");
            }
        }

        /// <summary>
        /// Sets Time from ltd and returns every extra to its hidden, empty state. It also turns on
        /// IsPreStart and switches off continuous wind.
        /// </summary>
        public void Reset(HeatGroup hg, LivetimeData ltd)
        {
            SetText("Time", ltd.ToString());
            SetProperty("HasTime2", "Value", false);
            SetText("Time2", "");
            SetProperty("HasInfo", "Value", false);
            SetText("Info", "");
            SetProperty("HasWind", "Value", false);
            SetText("WindLabel", "");
            SetText("Wind", "");
            SetProperty("HasLapsToGo", "Value", false);
            SetText("LapsToGoNumber", "");
            SetText("LapsToGoInfo", "");

            SetProperty("IsPreStart", "Value", true);

            SetProperty("HasContinuousWind", "Value", false);
        }
    }
}
