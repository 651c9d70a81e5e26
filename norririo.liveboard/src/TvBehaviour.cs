/*
 * On/off switches for TV graphics output, marked Serializable; LiveBoardSettings holds one
 * instance of this type. Defaults come only from the constructor.
 */
using System;
using norririo.competition;

namespace norririo.liveboard
{
	[Serializable]
    public class TvBehaviour
    {
        public bool ShowTecWithHeader { get; set; }

        public bool ShowNameWithHeader { get; set; }

        public bool ShowNameWithBib { get; set; }

        public bool ShowTecWithBib { get; set; }

        public bool ShowPB { get; set; }

        public bool ShowSB { get; set; }

        public bool ShowQualificationInHeats { get; set; }

        public bool ShowQualificationInRound { get; set; }

		public bool ShowTecEntryWithPos { get; set; }

		public bool ShowRunEntryWithPos { get; set; }

		public bool ShowTecMultiWithRank { get; set; }

        public bool ShowRecordInAthleteResult { get; set; }
        
        public bool ShowRecordInTechnicalTry { get; set; }

        public bool ShowRecordInResultListLines { get; set; }

        public bool ShowRecordsInStartListHeader { get; set; }

		public bool ShowRecordsInResultListHeader { get; set; }

        public bool ShowListHeatNameWithCount { get; set; }

        public bool ShowLastNameInUpper { get; set; }
        public bool ShowTeamNameInUpper { get; set; }

        public bool ShowRankWithPoint { get; set; }

        public bool UseStateForResultListTitle { get; set; }

        public bool SecondaryRunningTimeEnabled { get; set; }

        public bool AutomaticTimingSponsorEndabled { get; set; }

        public bool RemoteTimingSponsorEndabled { get; set; }

        public bool AutomaticTimingRecordsEndabled { get; set; }

        public bool RemoteTimingRecordsEndabled { get; set; }

        public bool LapsToGoEndabled { get; set; }

        /// <summary>
        /// Not assigned in the constructor, so it starts false.
        /// </summary>
        public bool DirectlyPreviewNextListPage { get; set; }


        /// <summary>
        /// Most switches start on. Those that start off are bib display with name and with
        /// technical output, position for technical entries, rank with point, and records in the
        /// result-list header; records in the start-list header start on.
        /// </summary>
        public TvBehaviour()
        {
            this.ShowTecWithHeader = true;
            this.ShowNameWithHeader = true;
            this.ShowNameWithBib = false;
            this.ShowTecWithBib = false;

            this.ShowPB = true;
            this.ShowSB = true;
            this.ShowQualificationInHeats = true;
            this.ShowQualificationInRound = true;

            // Technical entries start without a position while running entries start with one.
            this.ShowTecEntryWithPos = false;
            this.ShowTecMultiWithRank = true;
            this.ShowRunEntryWithPos = true;
            this.ShowRecordInAthleteResult = true;
            this.ShowRecordInTechnicalTry = true;

            this.ShowRecordInResultListLines = true;
            this.ShowRecordsInStartListHeader = true;
            this.ShowRecordsInResultListHeader = false;
            this.ShowListHeatNameWithCount = true;

            this.ShowLastNameInUpper = true;
            this.ShowTeamNameInUpper = true;
            // This switch is separate from TimingOptions.SecondaryTimeEnabled; neither class reads
            // the other.
            this.SecondaryRunningTimeEnabled = true;
            this.UseStateForResultListTitle = true;

            this.ShowRankWithPoint = false;
            this.AutomaticTimingSponsorEndabled = true;
            this.RemoteTimingSponsorEndabled = true;
            this.AutomaticTimingRecordsEndabled = true;
            this.RemoteTimingRecordsEndabled = true;
            this.LapsToGoEndabled = true;
        }
    }
}
