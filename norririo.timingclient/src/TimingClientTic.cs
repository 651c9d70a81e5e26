/*
 * Holds the instance state shared by the timing client window's handlers: the live timing helpers,
 * the devices started by the Initialize methods, the display output list, and the automatic export
 * flag and countdown.
 */
using System.Collections.Generic;
using System.Windows;
using MoreLinq;
using norririo.competition;
using norririo.competition.ExternalDevices;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.LiveReaction;
using norririo.competition.LiveCommunicator;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Controls;
using norririo.resources.DeviceInterfaces;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI.Helper.NorririoTab;
using WPFLocalizeExtension.Extensions;

namespace norririo.timingclient
{
    public partial class TimingClient
    {
        private Round _selectedRound;

        private int killcount;

        private resources.wdSplash loadingScreen;
        #region Livetime-Stuff

        /// <summary>
        /// Live state that the time, wind and laps handlers read and change.
        /// </summary>
        public LiveValuesAggregator LiveValues { get; set; }

        public LiveTimingSender LiveSender { get; set; }

        public LiveTimingHandler LiveHandler { get; set; }

        #endregion

        private competition.ExternalDevices.Livedata.ILivedataDevice livedataDevice;
        private List<ILiveReactionDevice> startedLiveReactionDevices;

        private competition.ExternalDevices.Livetime.ILivetimeDevice livetimeDevice;
        private List<competition.ExternalDevices.Livewind.ILivewindDevice> startedLiveWindDevices;
        private List<competition.ExternalDevices.Fotofinish.ITimingDevice> startedTimingDevices;

        private ObservableList<ITimingDisplayOutputDevice> _DisplayOutputDevices;

        private RunningTimeGenerator FakeTimer;

        public RunningTimeGenerator SecondaryRunningTimeGenerator { get; set; }

        /// <summary>
        /// Set by CheckAutomaticExport or a database load, and cleared by ResetAutomaticExport.
        /// </summary>
        public bool AutomaticExportNeeded { get; set; }

        /// <summary>
        /// Ticks left before AppTimer_Elapsed exports. It stays 0 until ResetAutomaticExport first
        /// runs.
        /// </summary>
        protected int AutomaticExportCountdown { get; set; }
    }
}
