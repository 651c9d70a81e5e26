/*
 * Shows the pre-event data for a heat group: title, date, start time, an entry count with a
 * gendered caption and a start countdown. After these shared fields, SetAdditional runs inside the
 * still open transaction and before ShowAsCurrent, so a subclass such as WarmUpCountdown can add
 * its own elements.
 */
using System.Linq;
using norririo.competition.Converter;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Language;
using Language = norririo.resources.Language;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
    public class EventData : TecDiBoLayout
    {
        // ----- Confstructors -----
        public EventData(DisplayBoardBase board)
            : base(board, "EventData")
        {
            ContentType = TecDisplayContent.EventData;
        }

        // ----- Methods -----
        public void LoadAndShow(HeatGroup hg)
        {
            if (hg == null)
            {
                ClearCurrent();
                return;
            }

            TransactionBegin();
            LoadAll();

            SetEventTitle(hg, "", "");
            // Without a round the date is empty. The format is day.month.year.
            string dateText = hg.Round?.Date.ToString("dd.MM.yyyy") ?? "";
            SetText("Date", dateText);
            string timeText = hg.Time.ToString("hh\\:mm");
            SetText("Time", timeText);
            if (hg.Round != null)
            {
                // The female caption is used only when every class of the event is female. Any
                // mix, and a missing round, fall back to the male caption. An event with no
                // classes counts as female, since All returns true on an empty sequence.
                if (hg.Round.Event.Classes.All(c => c.Gender == Gender.Female))
                {
                    SetText("NumEntriesCaption", Language.DisplayLanguage.Instance.NumEntriesLabelFemale);
                }
                else
                {
                    SetText("NumEntriesCaption", Language.DisplayLanguage.Instance.NumEntriesLabelMale);
                }
            }
            else
            {
                SetText("NumEntriesCaption", Language.DisplayLanguage.Instance.NumEntriesLabelMale);
            }
            // The count comes from RealCompetingSingleEntries.
            SetText("NumEntries", hg.RealCompetingSingleEntries.Count.ToString());

            SetProperty("EventStartCountdown", "Time", hg.Time.ToString("hh\\:mm\\:ss"));

            SetAdditional(hg);

            ShowAsCurrent();

            TransactionEnd();
        }

        /// <summary>
        /// Empty hook in this class that subclasses can override.
        /// </summary>
        protected virtual void SetAdditional(HeatGroup hg)
        {
        }
    }
}
