/*
 * Holds the live board's persisted settings and raises PropertyChanged so that bound views update.
 * Defaults are assigned twice: once in the constructor and again in Init. Init also resets the
 * window size and state, the Avalon flag and the client name. Setting Mode recomputes four mode
 * flags that are excluded from XML serialization, so they always follow the last Mode assigned,
 * whether it came from a default, a user or loading. ShouldGatherTecLogData combines a stored flag
 * with one of those mode flags, and TecReplayLog reads it before adding technical log entries.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using BRARETEC.WelleNo;
using norririo.asynccomm.Annotations;
using norririo.competition;
using norririo.torrazo;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.liveboard
{
    public class LiveBoardSettings : XmlSettings, INotifyPropertyChanged
    {
        /// <summary>
        /// Resets every default, including the ones the constructor leaves alone: a 1024 by 768
        /// window in normal state, Avalon off and an empty client name. Assigning Mode here also
        /// refreshes the four mode flags through its setter.
        /// </summary>
        public override void Init()
        {
            LastDatabases = new ObservableList<string>();
            // UI language and definition federation both come from the current thread's UI
            // culture, so these defaults depend on the thread that creates or initializes the
            // settings.
            UiLanguage = LanguageHelper.ToUiLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            DefinitionFederation = LanguageHelper.ToDefinitionFederation(System.Threading.Thread.CurrentThread.CurrentUICulture);
            DisplayLanguage = "de";
            WindowHeight = 768;
            WindowWidth = 1024;
            WindowState = WindowState.Normal;
            Mode = LiveBoardMode.DradetraDisplayBoard;
            EnableAvalon = false;
            Clientname = "";	
            // Each feed gets its own new settings object, so the two display board feeds never
            // share one instance.
            Feed1 = new DradetraDisplayBoard.FeedSetting();
            Feed2 = new DradetraDisplayBoard.FeedSetting();
            
            FeedStreamingGraphics = new DradetraStreamingGraphics.FeedSetting();
            FeedTV1 = new LorvelioGS2.LorvelioFeedSetting();

            TvBehaviour = new TvBehaviour();
	        DisplayBehaviour = new DisplayBehaviour();

	        VictoryMaxRank = 3;
	        
	        AllowLiveListUpdates = true;
	        BrokerServer = "broker1.liveresults.example";

            DisableScreenshot = false;
            
        }

        /// <summary>
        /// Sets the same defaults as Init except window size and state, the Avalon flag and the
        /// client name. Those keep their type defaults here until Init runs or values are assigned.
        /// </summary>
        public LiveBoardSettings()
        {
            UiLanguage = LanguageHelper.ToUiLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            DefinitionFederation = LanguageHelper.ToDefinitionFederation(System.Threading.Thread.CurrentThread.CurrentUICulture);
            DisplayLanguage = "de";
            LastDatabases = new ObservableList<string>();
            Feed1 = new DradetraDisplayBoard.FeedSetting();
            Feed2 = new DradetraDisplayBoard.FeedSetting();
            FeedStreamingGraphics = new DradetraStreamingGraphics.FeedSetting();
            FeedTV1 = new norririo.liveboard.LorvelioGS2.LorvelioFeedSetting();
            // Assigning the Mode property rather than its field is what makes the mode flags valid
            // right after construction.
            Mode = LiveBoardMode.DradetraDisplayBoard;

	        TvBehaviour = new TvBehaviour();
	        DisplayBehaviour = new DisplayBehaviour();

	        VictoryMaxRank = 3;

	        AllowLiveListUpdates = true;
	        BrokerServer = "broker1.liveresults.example";

            DisableScreenshot = false;
        }
        private bool _disableScreenshot;

        /// <summary>
        /// This and the other backed properties raise PropertyChanged on every set, even with an
        /// unchanged value; only BrokerServer skips equal values, and the plain auto-properties
        /// raise nothing.
        /// </summary>
        public bool DisableScreenshot
        {
	        get { return _disableScreenshot; }
	        set
	        {
		        _disableScreenshot = value;
		        OnPropertyChanged(nameof(DisableScreenshot));
		    }
        }

        public DradetraDisplayBoard.FeedSetting Feed1 { get; set; }
        public DradetraDisplayBoard.FeedSetting Feed2 { get; set; }

        public DradetraStreamingGraphics.FeedSetting FeedStreamingGraphics { get; set; }
        public norririo.liveboard.LorvelioGS2.LorvelioFeedSetting FeedTV1 { get; set; }

        public TvBehaviour TvBehaviour { get; set; }
        public DisplayBehaviour DisplayBehaviour { get; set; }

        /// <summary>
        /// The field initializer, the constructor and Init all start this at 3.
        /// </summary>
        private int _VictoryMaxRank = 3;
        public int VictoryMaxRank
        {
            get { return _VictoryMaxRank; }
            set
            {
                _VictoryMaxRank = value;
                OnPropertyChanged(nameof(VictoryMaxRank));
            }
        }

        private bool _AllowLiveListUpdates = true;
        public bool AllowLiveListUpdates
        {
            get { return _AllowLiveListUpdates; }
            set
            {
                _AllowLiveListUpdates = value;
                OnPropertyChanged(nameof(AllowLiveListUpdates));
            }
        }

        private bool _GatherTecLogData;
        public bool GatherTecLogData
        {
            get { return _GatherTecLogData; }
            set
            {
                _GatherTecLogData = value;
                OnPropertyChanged(nameof(GatherTecLogData));
            }
        }

        /// <summary>
        /// Derived and never stored. For example, GatherTecLogData true with Mode LorvelioGS2 gives
        /// true, but with Mode DradetraDisplayBoard it gives false.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ShouldGatherTecLogData
        {
            // No PropertyChanged is raised for this value; readers such as TecReplayLog evaluate
            // it each time they need it.
            get { return GatherTecLogData && !IsDisplayBoardMode; }
        }

        private bool _AutoFollowTimingHeat;
        public bool AutoFollowTimingHeat
        {
            get { return _AutoFollowTimingHeat; }
            set
            {
                _AutoFollowTimingHeat = value;
                OnPropertyChanged(nameof(AutoFollowTimingHeat));
            }
        }

        private LiveBoardMode _Mode;
        public LiveBoardMode Mode
        {
            get { return _Mode; }
            set
            {
                _Mode = value;
                OnPropertyChanged(nameof(Mode));
                // Runs after the Mode notification, so a handler of that event still sees the
                // flags of the previous mode.
                SetIsDisplayBoardMode();
            }
        }

        /// <summary>
        /// Not written to the XML settings; their values come from SetIsDisplayBoardMode whenever
        /// Mode is assigned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool IsDisplayBoardMode { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool IsLorvelioMode { get; set; }

        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool IsDradetraStreamingGraphicsMode { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute]
        public bool IsDisplayBoardConnectionMode { get; set; }
        /// <summary>
        /// At most one of the first three flags is true, and any other mode leaves all four false.
        /// For example, DradetraStreamingGraphics sets IsDradetraStreamingGraphicsMode and
        /// IsDisplayBoardConnectionMode.
        /// </summary>
        private void SetIsDisplayBoardMode()
        {
            IsDisplayBoardMode = Mode == LiveBoardMode.DradetraDisplayBoard;
            IsLorvelioMode = Mode == LiveBoardMode.LorvelioGS2;
            IsDradetraStreamingGraphicsMode = Mode == LiveBoardMode.DradetraStreamingGraphics;

            // Unlike the three flags above, this one is true for two modes.
            IsDisplayBoardConnectionMode = (Mode == LiveBoardMode.DradetraDisplayBoard || Mode == LiveBoardMode.DradetraStreamingGraphics);

            // All four notifications follow all four assignments, so a handler for any one flag
            // can already read the others in their new state.
            OnPropertyChanged(nameof(IsDisplayBoardMode));
            OnPropertyChanged(nameof(IsLorvelioMode));
            OnPropertyChanged(nameof(IsDradetraStreamingGraphicsMode));
            OnPropertyChanged(nameof(IsDisplayBoardConnectionMode));
        }

        /// <summary>
        /// Hidden from property grids by Browsable(false); Init replaces the list with a new one
        /// instead of clearing it.
        /// </summary>
        [Browsable(false)]
        public ObservableList<string> LastDatabases { get; set; }

        public string PhotoFinishImagesDestinationFolderPath
        {
            get { return _PhotoFinishImagesDestinationFolderPath; }
            set
            {
                _PhotoFinishImagesDestinationFolderPath = value;
                OnPropertyChanged(nameof(PhotoFinishImagesDestinationFolderPath));
            }
        }
        private string _PhotoFinishImagesDestinationFolderPath;


        #region BindableProperties

        public string Clientname
        {
            get { return _clientname; }
            set
            {
                _clientname = value;
                OnPropertyChanged(nameof(Clientname));
            }
        }
        private string _clientname;

        public string BrokerServer
        {
            get { return _brokerServer; }

            set
            {
                // Assigning the current value returns without notifying. The comparison is ordinal
                // string equality, so a change in letter case still counts as a change.
                if (value == _brokerServer)
                {
                    return;
                }
                
                _brokerServer = value;
                OnPropertyChanged(nameof(BrokerServer));
            }
        }

        private string _brokerServer;

        public Guid ClientGuid
        {
            get { return _clientGuid; }
            set
            {
                _clientGuid = value;
                OnPropertyChanged(nameof(ClientGuid));
            }
        }
        private Guid _clientGuid;

        /// <summary>
        /// Defaults to "de" regardless of the UI culture used for UiLanguage.
        /// </summary>
        public string DisplayLanguage
        {
            get { return _DisplayLanguage; }
            set
            {
                _DisplayLanguage = value;
                OnPropertyChanged(nameof(DisplayLanguage));
            }
        }
        private string _DisplayLanguage;

        public UiLanguage UiLanguage
        {
            get { return _UiLanguage; }
            set
            {
                _UiLanguage = value;
                OnPropertyChanged(nameof(UiLanguage));
            }
        }
        private UiLanguage _UiLanguage;


        public DefinitionFederation DefinitionFederation
        {
            get { return _DefinitionFederation; }
            set
            {
                _DefinitionFederation = value;
                OnPropertyChanged(nameof(DefinitionFederation));
            }
        }
        private DefinitionFederation _DefinitionFederation;

        
        public bool EnableAvalon
        {
            get { return enableAvalon; }
            set
            {
                enableAvalon = value;
                OnPropertyChanged(nameof(EnableAvalon));
            }
        }
        
        /// <summary>
        /// Plain auto-properties: assigning them raises no PropertyChanged, and they are hidden
        /// from property grids.
        /// </summary>
        [Browsable(false)]
        public double WindowHeight { get; set; }

        [Browsable(false)]
        public double WindowWidth { get; set; }

        [Browsable(false)]
        public WindowState WindowState { get; set; }
        bool enableAvalon;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
