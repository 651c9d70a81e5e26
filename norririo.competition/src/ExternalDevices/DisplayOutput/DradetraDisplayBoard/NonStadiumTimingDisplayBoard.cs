/*
 * Drives a display board for timing outside a stadium: it keeps line counts, hold times and buffer
 * flags as settings, and shows day time, run time or a ranking layout when asked. Ranking data
 * goes through PrepareRanking into the shared DisplayWindow buffer. The buffer's single and team
 * windows raise WindowChanged, which makes RenderRanking redraw the Ranking layout from the stored
 * data. Buffering only works when UseDisplayBuffer is set and the function is Gantry, and the
 * windows run only while a Ranking layout is shown on a connected board. Each settings change
 * reconfigures the buffer and re-renders both lists, and TickDisplayBuffer advances the windows.
 */
using norririo.competition.LiveCommunicator;
using norririo.torrazo;
using norririo.resources.DeviceInterfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Xml.Serialization;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts;
using Ranking = norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.NonStadiumTimingLayouts.Ranking;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard
{
    [Serializable]
    [ExternalHardware(DisplayName = "Dradetra DisplayBoard", Version = "1.0", ShowInManager = true, NeededModule = NorririoModule.DisplayBoard_NonStadiumControl)]
    public class NonStadiumTimingDisplayBoard : DisplayBoardBase, INonStadiumTimingDisplayOutputDevice, INotifyPropertyChanged
    {
        private NonStadiumTimingDisplayFunction displayFunction;
        private double singleHoldTime = 5d;
        private double teamHoldTime = 5d;
        private int singleLines = 3;
        private int teamLines = 3;
        private bool useDisplayBuffer;
        /// <summary>
        /// Holds the last ranking data handed in, which may be null. SettingsChanged replays it
        /// into the buffer after each change, and RenderRanking always draws from it.
        /// </summary>
        private LiveTransponderHandlerIntermediateData rankingData;
        /// <summary>
        /// Set while PrepareRanking or ShowRanking drive the windows, so the WindowChanged events
        /// they raise do not redraw halfway through. It is cleared in finally blocks, so an
        /// exception cannot leave rendering blocked.
        /// </summary>
        private bool preparingRanking;

        [NotMapped]
        [JsonIgnore]
        [XmlIgnore]
        public NonStadiumRankingDisplayBuffer DisplayWindow { get; } = new NonStadiumRankingDisplayBuffer();

        public NonStadiumTimingDisplayBoard()
        {
            DiBoClient.Settings.Name = "NORRIRIO NonStadiumControl";
            NeededModule = NorririoModule.DisplayBoard_NonStadiumControl;
            // Each window redraws only its own list: a change in the single window renders the
            // single list, and a change in the team window renders the team list.
            DisplayWindow.Single.WindowChanged += () => RenderRanking(false);
            DisplayWindow.Team.WindowChanged += () => RenderRanking(true);
            // Pushes the field defaults (3 lines and a hold of 5 for each list) into the buffer
            // before any setter runs. The third argument is false here and in SettingsChanged.
            DisplayWindow.Configure(singleLines, teamLines, false, singleHoldTime, teamHoldTime, NonStadiumDisplayBufferHoldOnPhotofinish);
        }

        public NonStadiumTimingDisplayFunction DisplayFunction
        {
            get { return displayFunction; }
            set { displayFunction = value; SettingsChanged(); }
        }

        public double NonStadiumDisplaySingleHoldTime
        {
            get { return singleHoldTime; }
            // NaN or infinite input falls back to 5, and negative input is clamped to 0. For
            // example, -2 becomes 0 and 7.5 stays 7.5.
            set { singleHoldTime = double.IsNaN(value) || double.IsInfinity(value) ? 5d : Math.Max(0, value); SettingsChanged(); }
        }

        public double NonStadiumDisplayTeamHoldTime
        {
            get { return teamHoldTime; }
            set { teamHoldTime = double.IsNaN(value) || double.IsInfinity(value) ? 5d : Math.Max(0, value); SettingsChanged(); }
        }

        public int NonStadiumDisplaySingleLines
        {
            get { return singleLines; }
            // Keeps at least one line, so 0 or -4 becomes 1.
            set { singleLines = Math.Max(1, value); SettingsChanged(); }
        }

        public int NonStadiumDisplayTeamLines
        {
            get { return teamLines; }
            set { teamLines = Math.Max(1, value); SettingsChanged(); }
        }

        public bool UseDisplayBuffer
        {
            get { return useDisplayBuffer; }
            set
            {
                // Returning on an unchanged value skips resetting both windows and the full
                // reconfigure and re-render in SettingsChanged.
                if (useDisplayBuffer == value)
                    return;

                useDisplayBuffer = value;
                DisplayWindow.Single.Reset();
                DisplayWindow.Team.Reset();
                SettingsChanged();
            }
        }

        private bool nonStadiumDisplayBufferHoldOnPhotofinish = true;

        public bool NonStadiumDisplayBufferHoldOnPhotofinish
        {
            get { return nonStadiumDisplayBufferHoldOnPhotofinish; }
            set
            {
                if (nonStadiumDisplayBufferHoldOnPhotofinish == value)
                    return;

                nonStadiumDisplayBufferHoldOnPhotofinish = value;
                SettingsChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the name of the calling setter, for example
        /// "NonStadiumDisplayTeamLines", so listeners learn which setting changed.
        /// </summary>
        private void SettingsChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            if (DisplayWindow == null)
                return;

            // The buffer is reconfigured first, so the re-prepare below uses the new line counts
            // and hold times. Both lists are then rendered explicitly, because PrepareRanking
            // suppresses rendering while it runs.
            DisplayWindow.Configure(singleLines, teamLines, false, singleHoldTime, teamHoldTime, NonStadiumDisplayBufferHoldOnPhotofinish);
            PrepareRanking(rankingData, false);
            PrepareRanking(rankingData, true);
            RenderRanking(false);
            RenderRanking(true);
        }

        /// <summary>
        /// Buffering applies only in Gantry mode. With any other function the windows stay paused,
        /// and GetRankingMaxCount returns counts unchanged.
        /// </summary>
        private bool BufferEnabled => UseDisplayBuffer && DisplayFunction == NonStadiumTimingDisplayFunction.Gantry;
        /// <summary>
        /// A ranking counts as visible only when the Ranking layout is current and the board is
        /// connected.
        /// </summary>
        private bool RankingVisible => CurrentLayout is Ranking && ConnectionState == DisplayConnectionState.Connected;

        /// <summary>
        /// Stores the data and passes it to the buffer before checking BufferEnabled. This keeps
        /// rankingData current for RenderRanking and SettingsChanged even while buffering is off.
        /// </summary>
        private void PrepareRanking(LiveTransponderHandlerIntermediateData data, bool isTeam)
        {
            rankingData = data;
            DisplayWindow.SetIntermediate(data);
            if (!BufferEnabled)
            {
                DisplayWindow.Pause();
                return;
            }

            preparingRanking = true;
            try
            {
                DisplayWindow.UpdateRanking(data, isTeam);
                var window = DisplayWindow.For(isTeam);
                // A window is started only from NotStarted, and only when there is data and a
                // Ranking layout; the team window also needs CanBufferTeam. It starts with the
                // mode last given to ShowRanking.
                if (data != null && (!isTeam || DisplayWindow.CanBufferTeam) && CurrentLayout is Ranking && window.Status == RankingDisplayStatus.NotStarted)
                    window.Start(rankingStartMode, false);
                // Resume or pause follows current visibility, so a prepared window does not
                // advance while another layout is shown or the board is disconnected.
                if (RankingVisible)
                    window.Resume();
                else
                    window.Pause();
            }
            finally
            {
                preparingRanking = false;
            }
        }

        /// <summary>
        /// Caps the count to the window's MaxEntry when buffering covers that list. With MaxEntry 8
        /// and count 20 the result is 8. For the team list without CanBufferTeam, or with buffering
        /// off, 20 comes back unchanged.
        /// </summary>
        public int GetRankingMaxCount(bool isTeam, int count)
        {
            return BufferEnabled && (!isTeam || DisplayWindow.CanBufferTeam) ? Math.Min(count, DisplayWindow.For(isTeam).MaxEntry) : count;
        }

        /// <summary>
        /// Redraws one list from rankingData using that list's line count. It does nothing when no
        /// Ranking layout is current or while preparation is running.
        /// </summary>
        private void RenderRanking(bool isTeam)
        {
            if (preparingRanking)
                return;

            if (CurrentLayout is Ranking layout)
                layout.UpdateList(rankingData, isTeam, isTeam ? teamLines : singleLines);
        }

        /// <summary>
        /// Keeps the windows' running state in line with BufferEnabled and RankingVisible whenever
        /// the output state changes. When both hold, both windows are resumed; otherwise
        /// DisplayWindow.Pause is called.
        /// </summary>
        protected override void OnOutputStateChanged()
        {
            if (DisplayWindow == null)
                return;
            if (BufferEnabled && RankingVisible)
            {
                DisplayWindow.Single.Resume();
                DisplayWindow.Team.Resume();
            }
            else
            {
                DisplayWindow.Pause();
            }
        }

        /// <summary>
        /// Re-evaluates pause or resume first, so a layout switch or disconnect since the last tick
        /// takes effect. It then advances both windows only when buffering is on and the ranking is
        /// visible.
        /// </summary>
        public void TickDisplayBuffer()
        {
            OnOutputStateChanged();
            if (!BufferEnabled || !RankingVisible)
                return;
            DisplayWindow.Single.Tick();
            DisplayWindow.Team.Tick();
        }

        [NotMapped]
        [JsonIgnore]
        [XmlIgnore]
        public NonStadiumTimingDisplayContent CurrentContent => GetCurrentContent();

        /// <summary>
        /// Maps the current layout's type to a content kind. A null or unrecognised layout reports
        /// Clear, and a NonStadiumTimingDiBoLayout reports its own ContentType.
        /// </summary>
        public NonStadiumTimingDisplayContent GetCurrentContent()
        {
            switch (CurrentLayout)
            {
                case null:
                    return NonStadiumTimingDisplayContent.Clear;
                case Freetext _:
                    return NonStadiumTimingDisplayContent.Freetext;
                case Media _:
                    return NonStadiumTimingDisplayContent.Advertising;
                case NonStadiumTimingDiBoLayout layout1:
                    return layout1.ContentType;
            }
            return NonStadiumTimingDisplayContent.Clear;
        }

        public void ShowDayTime()
        {
            var showDayTime = new DayTime(this);
            showDayTime.LoadAndShow();
        }

        /// <summary>
        /// An existing RunTime layout is only updated, unless forceSwitch is set; otherwise a new
        /// RunTime layout is loaded.
        /// </summary>
        public void ShowRunTime(LiveHeatClockState hcs, bool forceSwitch)
        {
            if (CurrentLayout is RunTime layout1 && !forceSwitch)
            {
                layout1.Update(hcs);
                return;
            }
            var showRunTime = new RunTime(this);
            showRunTime.LoadAndShow(hcs);
        }

        /// <summary>
        /// Remembers the start mode from the last ShowRanking call, so that PrepareRanking starts
        /// windows with that mode.
        /// </summary>
        private RankingDisplayStartMode rankingStartMode = RankingDisplayStartMode.Resume;

        public void ShowRanking(LiveHeatClockState hcs, LiveTransponderHandlerIntermediateData id, bool forceSwitch, RankingDisplayStartMode startMode)
        {
            // The mode is stored before the PrepareRanking calls, because they may start windows
            // with it.
            rankingStartMode = startMode;
            PrepareRanking(id, false);
            PrepareRanking(id, true);
            // With data and buffering on, both windows (the team window only if CanBufferTeam) are
            // started afresh with the given mode and paused at once. The flag stops their
            // WindowChanged events from redrawing the old layout. OnOutputStateChanged at the end
            // resumes them if the Ranking layout ends up visible.
            if (BufferEnabled && id != null)
            {
                preparingRanking = true;
                try
                {
                    foreach (var window in new[] { DisplayWindow.Single, DisplayWindow.Team })
                        if (window != DisplayWindow.Team || DisplayWindow.CanBufferTeam)
                        {
                            window.Start(startMode, false);
                            window.Pause();
                        }
                }
                finally
                {
                    preparingRanking = false;
                }
            }
            // A current Ranking layout is refreshed in place unless forceSwitch is set; otherwise
            // a new Ranking layout is loaded with both line counts.
            if (CurrentLayout is Ranking layout && !forceSwitch)
            {
                layout.UpdateRunTime(hcs);
                layout.UpdateList(id, false, singleLines);
                layout.UpdateList(id, true, teamLines);
            }
            else
            {
                var showRanking = new Ranking(this);
                showRanking.LoadAndShow(hcs, id, singleLines, teamLines);
            }
            OnOutputStateChanged();
        }

        /// <summary>
        /// Preparation runs with rendering suppressed, so the RenderRanking call afterwards draws
        /// the result once.
        /// </summary>
        public void UpdateRanking(LiveTransponderHandlerIntermediateData id, bool isTeam)
        {
            PrepareRanking(id, isTeam);
            RenderRanking(isTeam);
        }

        /// <summary>
        /// Updates the displayed time on the RunTime view along RankingView.
        /// </summary>
        public void UpdateRunTime(LiveHeatClockState hcs)
        {
            // Layouts other than RunTime and Ranking ignore the update.
            if (CurrentLayout is RunTime layout1)
            {
                layout1.Update(hcs);
                return;
            }
            if (CurrentLayout is Ranking layout2)
            {
                layout2.UpdateRunTime(hcs);
            }
        }
    }
}
