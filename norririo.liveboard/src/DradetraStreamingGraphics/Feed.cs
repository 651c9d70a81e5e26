/*
 * Drives streaming graphics through three DisplayBoardClient connections: one preview channel and
 * two output channels, created and wired in the constructor and opened by Connect from the feed
 * settings. Each Show method builds a named DisplayBoardClientLayout or playlist that shares the
 * Previews and Outputs lists, loads it, and fills texts, properties and list data from the
 * competition objects. It then hands the result to ShowLayout or ShowPlaylist. Those record what
 * is on preview and on output, and the Update, Next and PreviewToOutput methods read that state
 * later. List layouts registered through PrepareListLayout are paged by hand rather than re-sent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Deployment.Application;
using System.Reflection;
using System.Linq;
using DisplayBoard.Client;
using DisplayBoard.Communication;
using DisplayBoard.Communication.Packets;
using MoreLinq;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard;
using norririo.liveboard.LorvelioGS2;
using norririo.liveboard.InsertData;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.PreparedInserts;
using norririo.liveboard.PreparedInserts.Inserts;
using norririo.liveboard.DradetraDisplayBoard;
using norririo.liveboard.DradetraDisplayBoard.Layouts;
using norririo.resources;
using norririo.torrazo;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Language;
using norririo.resources.Controls;
using norririo.resources.Helper;
using norririo.competition.Converter;
using norririo.competition.Helper;
using BRARETEC;
using BRARETEC.Communication.Tcp;
using ConnectionState = DisplayBoard.Client.ConnectionState;
using DisplayBoardHelper = norririo.liveboard.DradetraDisplayBoard.DisplayBoardHelper;

namespace norririo.liveboard.DradetraStreamingGraphics
{
    /// <summary>
    /// Other layout classes (HeatStartList, HeatResultList, PhotoFinishImage, TecMultiView) and
    /// StreamingTiming receive this feed instance in their constructors. Dispose only calls
    /// Disconnect on the three clients.
    /// </summary>
    public class Feed : SimpleBindableBase, IFeed, IDisposable, IDisplayBoardFeedHost
    {
        #region Properties

        /// <summary>
        /// The single preview client. Only this client's LastPaginationInfo is read for paging, and
        /// only its underlying Client has BytesReceived subscribed.
        /// </summary>
        public DisplayBoardClient Preview { get; set; }

        /// <summary>
        /// Both output clients sit in the Outputs list, so every layout or playlist sent to outputs
        /// goes to Output1 and Output2 together.
        /// </summary>
        public DisplayBoardClient Output1 { get; set; }
        public DisplayBoardClient Output2 { get; set; }

        private DisplayBoardClientLayout _previewLayout;
        /// <summary>
        /// Layout last shown on the preview client. ShowLayout, ShowPlaylist and ClearPreview keep
        /// it and PreviewPlaylist from both being set at once.
        /// </summary>
        public DisplayBoardClientLayout PreviewLayout
        {
            get { return _previewLayout; }
            set { SetProperty(ref _previewLayout, value); }
        }

        private DisplayBoardClientLayout _outputLayout;
        /// <summary>
        /// Layout last shown on the outputs. The Update and Next methods match it by type and heat
        /// group before changing it, and PreviewToOutput compares it with PreviewLayout to decide
        /// between paging and replacing.
        /// </summary>
        public DisplayBoardClientLayout OutputLayout
        {
            get { return _outputLayout; }
            set { SetProperty(ref _outputLayout, value); }
        }

        private DisplayBoardClientLayoutPlaylist _previewPlaylist;
        /// <summary>
        /// Playlist currently on preview. It is null whenever a single layout is on preview.
        /// </summary>
        public DisplayBoardClientLayoutPlaylist PreviewPlaylist
        {
            get { return _previewPlaylist; }
            set { SetProperty(ref _previewPlaylist, value); }
        }

        private DisplayBoardClientLayoutPlaylist _outputPlaylist;
        /// <summary>
        /// Playlist currently on the outputs. It is cleared whenever a single layout is sent to the
        /// outputs.
        /// </summary>
        public DisplayBoardClientLayoutPlaylist OutputPlaylist
        {
            get { return _outputPlaylist; }
            set { SetProperty(ref _outputPlaylist, value); }
        }

        private DisplayConnectionState _PreviewConnectionState;
        /// <summary>
        /// Each of the three connection states starts as Disconnected. It is then set from its own
        /// client's ConnectionStateChanged handler, or directly by Connect when a connect call
        /// returns false.
        /// </summary>
        public DisplayConnectionState PreviewConnectionState
        {
            get { return _PreviewConnectionState; }
            set { SetProperty(ref _PreviewConnectionState, value); }
        }

        private DisplayConnectionState _Output1ConnectionState;
        public DisplayConnectionState Output1ConnectionState
        {
            get { return _Output1ConnectionState; }
            set { SetProperty(ref _Output1ConnectionState, value); }
        }

        private DisplayConnectionState _Output2ConnectionState;
        public DisplayConnectionState Output2ConnectionState
        {
            get { return _Output2ConnectionState; }
            set { SetProperty(ref _Output2ConnectionState, value); }
        }

        /// <summary>
        /// The same list instance is assigned to every layout and playlist built here, so they all
        /// address the same client objects.
        /// </summary>
        public List<DisplayBoardClient> Previews;

        /// <summary>
        /// Holds Output1 and Output2 in that order. It is handed to layouts in the same way as
        /// Previews.
        /// </summary>
        public List<DisplayBoardClient> Outputs;

        public FeedSetting Settings { get; set; }

        public DisplayBehaviour Behaviour { get; protected set; }

        public TvBehaviour TvBehaviour { get; protected set; }

        public LiveBoardDtoFactory DtoFactory { get; private set; }

        /// <summary>
        /// All timing methods of this feed delegate to this object, which is built with this feed
        /// and the TV behaviour.
        /// </summary>
        private StreamingTiming Timing { get; set; }

        /// <summary>
        /// Passed to each DisplayBoardClient constructor. It is also kept on this feed.
        /// </summary>
        private ISynchronizeInvoke Sync;

        /// <summary>
        /// Names of layouts registered by PrepareListLayout, compared without regard to case. Names
        /// are only added here, never removed, so once a name is registered any later layout with
        /// that name is treated as a manually paged list by PreviewToOutput, even after Clear.
        /// </summary>
        private readonly HashSet<string> _ManualListLayoutNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Time of the last notification per "client|channel|command" key, used to send at most one
        /// notification per key in any 5 second window. There is one entry per distinct key.
        /// </summary>
        private readonly Dictionary<string, DateTime> _layoutPackageNotificationTimes = new Dictionary<string, DateTime>();

        /// <summary>
        /// Current WPF application cast to App. It is null when no application is running or when
        /// it is not an App, and CanSendLayoutCommand then allows every command.
        /// </summary>
        private App _app;

        #endregion

        /// <summary>
        /// Builds the three clients, wires their events, and sets all states to Disconnected; no
        /// connection is opened until Connect is called. Previews and Outputs are filled only after
        /// all three clients exist, and StreamingTiming is created after them and receives this
        /// feed.
        /// </summary>
        public Feed(ISynchronizeInvoke sync, FeedSetting setting, DisplayBehaviour behaviour, TvBehaviour tvBehaviour)
        {
            _app = System.Windows.Application.Current as App;
            Sync = sync;
            Settings = setting;
            Behaviour = behaviour;
            TvBehaviour = tvBehaviour;
            DtoFactory = new LiveBoardDtoFactory(tvBehaviour);

            // Both values are null when _app is null, and each client is then created with null
            // version and name.
            var productVersion = _app?.VersionString;
            var productName = _app?.ProductName;

            Preview = new DisplayBoardClient(sync) { ApllicationVersion = productVersion, ApplicationName = productName };
            Preview.Settings.Name = "Preview";
            Preview.ConnectionStateChanged += Preview_ConnectionStateChanged;
            Preview.ServerInfoReceived += ServerInfoReceived;
            // Every client asks this feed, through the same delegate, whether a layout command may
            // be sent. The delegate receives the client, so the layout-package check and
            // notification are per client and channel.
            Preview.CanSendLayoutCommand = CanSendLayoutCommand;
            PreviewConnectionState = DisplayConnectionState.Disconnected;

            Output1 = new DisplayBoardClient(sync) { ApllicationVersion = productVersion, ApplicationName = productName };
            Output1.Settings.Name = "Output1";
            Output1.ConnectionStateChanged += Output1_ConnectionStateChanged;
            Output1.ServerInfoReceived += ServerInfoReceived;
            Output1.CanSendLayoutCommand = CanSendLayoutCommand;
            Output1ConnectionState = DisplayConnectionState.Disconnected;

            Output2 = new DisplayBoardClient(sync) { ApllicationVersion = productVersion, ApplicationName = productName };
            Output2.Settings.Name = "Output2";
            Output2.ConnectionStateChanged += Output2_ConnectionStateChanged;
            Output2.ServerInfoReceived += ServerInfoReceived;
            Output2.CanSendLayoutCommand = CanSendLayoutCommand;
            Output2ConnectionState = DisplayConnectionState.Disconnected;

            // Output1 comes before Output2 here, and TransactionBegin and TransactionEnd walk the
            // lists in this order.
            Previews = new List<DisplayBoardClient> { Preview };
            Outputs = new List<DisplayBoardClient> { Output1, Output2 };

            Timing = new StreamingTiming(this, tvBehaviour);
            Preview.Client.BytesReceived += Client_BytesReceived;
        }

        /// <summary>
        /// Each client has its own handler so that every state property follows only its own
        /// connection. All three map the client state with ToDisplayConnectionState.
        /// </summary>
        private void Output2_ConnectionStateChanged(DisplayBoardClient client, ConnectionState state)
        {
            Output2ConnectionState = state.ToDisplayConnectionState();
        }

        private void Output1_ConnectionStateChanged(DisplayBoardClient client, ConnectionState state)
        {
            Output1ConnectionState = state.ToDisplayConnectionState();
        }

        private void Preview_ConnectionStateChanged(DisplayBoardClient client, ConnectionState state)
        {
            PreviewConnectionState = state.ToDisplayConnectionState();
        }

        private void ServerInfoReceived(DisplayBoardClient client, ServerInfo serverInfoPacket)
        {
            string channels = "";
            foreach (var channel in client.ServerChannels)
            {
                channels += $" | {channel.Item1}: {channel.Item2}";
            }

            if (!string.IsNullOrWhiteSpace(client.ServerVersion))
            {
                var currentVersion = System.Reflection.Assembly.GetAssembly(typeof(DisplayBoardClient)).GetName().Version;
                // Version.Parse throws when ServerVersion is not a dotted numeric version. The
                // whitespace check above only filters out empty or blank values.
                var serverVersion = Version.Parse(client.ServerVersion);
                if (currentVersion > serverVersion)
                {
                    // Older Server Version!
                }
            }
        }

        private void Client_BytesReceived(TcpClient sender, byte[] bytes)
        {
        }

        private void Client_ObjectReceived(TcpClient sender, object o)
        {
        }

        /// <summary>
        /// Decides per client and command in this order. If _app is missing or the streaming
        /// graphics module is licensed, the command is allowed. Otherwise it is allowed only when
        /// the client reports its channel as a layout package (true). If the client reports false,
        /// a throttled notice is raised and the command is refused. If the value is null, the
        /// command is refused without notice.
        /// </summary>
        private bool CanSendLayoutCommand(DisplayBoardClient client, string commandName)
        {
            if (_app == null || _app.IsModuleLicensed(NorririoModule.NorririoStreamingGraphics2023))
                return true;

            if (client.IsConnectedChannelLayoutPackage == true)
                return true;

            if (client.IsConnectedChannelLayoutPackage == false)
                NotifyLayoutPackageRequired(client, commandName);
            return false;
        }

        /// <summary>
        /// Raises an information notice at most once per 5 seconds per key. For example, client
        /// "Output1", channel 2 and command X give the key "Output1|2|X"; a repeat 3 s later
        /// returns early, while one 6 s later notifies again and resets the time. _app is used
        /// without a null check because CanSendLayoutCommand only reaches this method when _app is
        /// not null.
        /// </summary>
        private void NotifyLayoutPackageRequired(DisplayBoardClient client, string commandName)
        {
            string clientName = client?.Settings?.Name;
            string key = $"{clientName}|{client?.Settings?.ChannelID}|{commandName}";
            // DateTime.Now is local time, and the stored time is overwritten only when a notice is
            // actually sent.
            if (_layoutPackageNotificationTimes.TryGetValue(key, out DateTime lastNotification) && DateTime.Now - lastNotification < TimeSpan.FromSeconds(5))
                return;

            _layoutPackageNotificationTimes[key] = DateTime.Now;
            string message = $"Streaming GFX kann {commandName} nicht ausführen, weil {clientName} Channel {client?.Settings?.ChannelID} im DisplayBoard Server nicht auf Layout Package steht.";
            _app.Notify(NotificationLevel.Information, message);
        }

        /// <summary>
        /// Does nothing while the feed setting is inactive. Each client is tried independently, so
        /// a failure on one does not stop the others. A refused Connect sets that state to
        /// Disconnected at once, while a successful one leaves the state to the client's
        /// ConnectionStateChanged event.
        /// </summary>
        public void Connect()
        {
            if (!Settings.IsActive)
            {
                return;
            }
            if (!Preview.Connect(Settings.Preview.IP, Settings.Preview.Port, Settings.Preview.ChannelID))
            {
                PreviewConnectionState = DisplayConnectionState.Disconnected;
            }
            if (!Output1.Connect(Settings.Output1.IP, Settings.Output1.Port, Settings.Output1.ChannelID))
            {
                Output1ConnectionState = DisplayConnectionState.Disconnected;
            }
            if (!Output2.Connect(Settings.Output2.IP, Settings.Output2.Port, Settings.Output2.ChannelID))
            {
                Output2ConnectionState = DisplayConnectionState.Disconnected;
            }
        }

        /// <summary>
        /// Disconnects all three clients whether or not the setting is active.
        /// </summary>
        public void Disconnect()
        {
            Preview.Disconnect();
            Output1.Disconnect();
            Output2.Disconnect();
        }

        /// <summary>
        /// Loads and shows a layout named "Test" on all clients directly, without going through
        /// ShowLayout. PreviewLayout and OutputLayout therefore stay unchanged.
        /// </summary>
        public void test()
        {
            var layout = new DisplayBoardClientLayout("Test") { Previews = Previews, Outputs = Outputs };
            layout.LoadAll();
            layout.ShowAll(true);
        }

        /// <summary>
        /// Clears preview and both outputs and forgets every current layout and playlist. The set
        /// of manual list layout names is kept.
        /// </summary>
        public void Clear()
        {
            Preview.Clear();
            PreviewLayout = null;
            PreviewPlaylist = null;
            Output1.Clear();
            Output2.Clear();
            OutputLayout = null;
            OutputPlaylist = null;
        }

        #region Prepared Insert

        /// <summary>
        /// Prepared inserts that do not implement IDradetraDisplayBoardPreparedInsert are ignored.
        /// The calls run in this order: TransactionBegin, LoadAll, fill from the insert,
        /// ShowLayout, TransactionEnd. The layout is shown inside the transaction.
        /// </summary>
        public void ShowPreparedInsert(PreparedInsert pi)
        {
            if (!(pi is IDradetraDisplayBoardPreparedInsert preparedInsert)) return;

            var layout = new DisplayBoardClientLayout(GetPreparedInsertLayoutName(pi)) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            preparedInsert.SetProperties(layout);

            ShowLayout(layout);
            layout.TransactionEnd();
        }

        /// <summary>
        /// Each qualifying entry gets its own layout, which is loaded and filled but not shown.
        /// Only its name and duration go into the playlist, and the single playlist transaction
        /// covers building all of them.
        /// </summary>
        public void ShowPreparedInsertPlaylist(PreparedInsertPlaylist preparedPlaylist)
        {
            var playlist = new DisplayBoardClientLayoutPlaylist
            {
                Previews = Previews,
                Outputs = Outputs,
                Repeat = preparedPlaylist.Repeat
            };
            playlist.TransactionBegin();

            // Entries that are not Dradetra inserts are skipped, so the playlist can come out
            // shorter than the prepared one, or even empty.
            foreach (var playlistEntry in preparedPlaylist.GetEntriesOrdered())
            {
                if (playlistEntry.Insert is IDradetraDisplayBoardPreparedInsert preparedInsert)
                {
                    var layout = new DisplayBoardClientLayout(GetPreparedInsertLayoutName(playlistEntry.Insert)) { Previews = Previews, Outputs = Outputs };
                    layout.LoadAll();

                    preparedInsert.SetProperties(layout);
                    // Playlist entries get the insert's additional playlist properties on top of
                    // the ones a single ShowPreparedInsert sets.
                    preparedInsert.SetAdditionalPlaylistProperties(layout);

                    var layoutEntry = new LayoutPlaylistEntry
                    {
                        LayoutName = layout.Name,
                        Duration = playlistEntry.Duration
                    };
                    playlist.Entries.Add(layoutEntry);
                }


            }

            ShowPlaylist(playlist);
            playlist.TransactionEnd();
        }

        /// <summary>
        /// Title inserts always use the layout named "Title". Every other insert uses its FileName
        /// as the layout name.
        /// </summary>
        private string GetPreparedInsertLayoutName(PreparedInsert insert)
        {
            return insert is Title ? "Title" : insert.FileName;
        }

        #endregion

        #region Startlist
        /// <summary>
        /// Delegates building and showing to HeatStartList, which receives this feed. The return
        /// value is whatever that layout's Show reports.
        /// </summary>
        public bool ShowStartlist(LiveBoardListDto dto)
        {
            var layout = new HeatStartList(this) { Previews = Previews, Outputs = Outputs };

            return layout.Show(dto);
        }
        /// <summary>
        /// Updates the preview first when it shows a start list for the same heat group. If the
        /// output also matches, the output's result is returned and the preview's result is
        /// dropped. Otherwise the preview's result is returned, or false when nothing matched.
        /// Example: both match, preview returns true and output returns false, so the method
        /// returns false.
        /// </summary>
        public bool UpdateStartlist(LiveBoardListDto dto)
        {
            bool? previewDone = null;
            if (PreviewLayout is HeatStartList pl && pl.HG == dto.HeatGroup)
            {
                previewDone = pl.Update(dto);
            }

            if (OutputLayout is HeatStartList ol && ol.HG == dto.HeatGroup)
            {
                return ol.Update(dto);
            }

            return previewDone.HasValue && previewDone.Value;
        }
        /// <summary>
        /// Same matching and return rules as UpdateStartlist, but it advances the matching start
        /// lists with ShowNext for the given heat group.
        /// </summary>
        public bool ShowStartlistNext(HeatGroup hg)
        {
            bool? previewDone = null;
            if (PreviewLayout is HeatStartList pl && pl.HG == hg)
            {
                previewDone = pl.ShowNext(hg);
            }

            if (OutputLayout is HeatStartList ol && ol.HG == hg)
            {
                return ol.ShowNext(hg);
            }

            return previewDone.HasValue && previewDone.Value;
        }
        #endregion

        #region Reaction Times
        public bool ShowReactionTimes(LiveBoardListDto dto)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        public bool UpdateReactionTimes(LiveBoardListDto dto)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        public bool ShowReactionTimesNext(HeatGroup hg)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        #endregion

        #region Heat Results
        /// <summary>
        /// Delegates to HeatResultList with this feed. The result comes from that layout's Show.
        /// </summary>
        public bool ShowHeatResults(LiveBoardListDto dto)
        {
            var layout = new HeatResultList(this) { Previews = Previews, Outputs = Outputs };
            return layout.Show(dto);
        }
        /// <summary>
        /// Same preview-then-output rule as UpdateStartlist, applied to HeatResultList layouts: the
        /// output's result wins when the output matches the heat group.
        /// </summary>
        public bool UpdateHeatResults(LiveBoardListDto dto)
        {
            bool? previewDone = null;
            if (PreviewLayout is HeatResultList pl && pl.HG == dto.HeatGroup)
            {
                previewDone = pl.Update(dto);
            }

            if (OutputLayout is HeatResultList ol && ol.HG == dto.HeatGroup)
            {
                return ol.Update(dto);
            }

            return previewDone.HasValue && previewDone.Value;
        }
        /// <summary>
        /// Advances matching heat result layouts on preview and output. The return follows the same
        /// rule as UpdateHeatResults.
        /// </summary>
        public bool ShowHeatResultsNext(HeatGroup hg)
        {
            bool? previewDone = null;
            if (PreviewLayout is HeatResultList pl && pl.HG == hg)
            {
                previewDone = pl.ShowNext(hg);

            }

            if (OutputLayout is HeatResultList ol && ol.HG == hg)
            {
                return ol.ShowNext(hg);
            }

            return previewDone.HasValue && previewDone.Value;
        }
        #endregion

        #region Live Heat Results
        public bool ShowLiveHeatResults(LiveBoardListDto dto)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        public bool UpdateLiveHeatResults(LiveBoardListDto dto)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        #endregion

        #region Top Results
        public bool ShowTopResults(LiveBoardListDto dto)
        {
            // not available on StreamingGraphics (comes from liveboard.exe)
            return false;
        }
        #endregion

        #region Round Results
        /// <summary>
        /// Builds the layout named by the DTO, sets header texts, records and wind, and registers
        /// it as a manually paged list before filling the List data. The method returns false
        /// whether or not anything was shown.
        /// </summary>
        public bool ShowRoundResults(LiveBoardListDto dto)
        {
            var layout = new DisplayBoardClientLayout(dto.LayoutName) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            ApplyListDto(layout, dto);
            DisplayBoardHelper.SetRecords(layout, dto);
            SetWind(layout, dto);

            PrepareListLayout(layout);

            // Rows come from ToCompetitorListData with these columns. ShowVictory uses the same
            // column set.
            layout.SetProperty("List", "Data", DisplayBoardHelper.ToCompetitorListData(dto, "Rank", "Result", "Qualification", "IRM", "SinglePoints", "Class", "Record", "Medal"));

            ShowLayout(layout);
            layout.TransactionEnd();

            return false;
        }
        public bool ShowRoundResultsNext(Round round, Class classOnly)
        {
            return false;
        }
        #endregion

        #region Victory Results
        /// <summary>
        /// Same steps as ShowRoundResults, without records and wind. It also always returns false.
        /// </summary>
        public bool ShowVictory(LiveBoardListDto dto)
        {
            var layout = new DisplayBoardClientLayout(dto.LayoutName) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            ApplyListDto(layout, dto);

            PrepareListLayout(layout);

            layout.SetProperty("List", "Data", DisplayBoardHelper.ToCompetitorListData(dto, "Rank", "Result", "Qualification", "IRM", "SinglePoints", "Class", "Record", "Medal"));

            ShowLayout(layout);
            layout.TransactionEnd();

            return false;
        }
        public bool ShowRecordsList(HeatGroup hg, Round round)
        {
            return false;
        }

        /// <summary>
        /// Copies the listed text keys from the DTO into the layout. Round results, victory,
        /// schedule and medal standing all share this key set.
        /// </summary>
        private void ApplyListDto(DisplayBoardClientLayout layout, LiveBoardListDto dto)
        {
            DisplayBoardHelper.SetTexts(layout, dto,
                "Header1", "Header2", "ListTitle", "ListTitleWithDate", "SessionName",
                "EventNameWithClass", "EventTitle", 
                "EventDisplayName", "EventDisplayNameLong", "EventDisplayNameShort",
                "RoundDisplayName", "RoundDisplayNameLong", "RoundDisplayNameShort",
                "EventRoundDisplayName", "EventRoundDisplayNameLong", "EventRoundDisplayNameShort");
        }
        /// <summary>
        /// The HasWind flag from the DTO drives both the WindBack visibility and the HasWind value,
        /// so the two stay in step.
        /// </summary>
        private void SetWind(DisplayBoardClientLayout layout, LiveBoardListDto dto)
        {
            layout.SetText("WindLabel", dto.GetText("WindLabel"));
            layout.SetText("Wind", dto.GetText("Wind"));
            layout.SetProperty("WindBack", "Visibility", dto.GetFlag("HasWind"));
            layout.SetProperty("HasWind", "Value", dto.GetFlag("HasWind"));
        }

        #endregion

        #region Schedule
        /// <summary>
        /// Unlike the result lists, the rows come from ToListData with schedule columns. The layout
        /// is still registered for manual paging, and the method returns false.
        /// </summary>
        public bool ShowSchedule(LiveBoardListDto dto)
        {
            var layout = new DisplayBoardClientLayout(dto.LayoutName) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            ApplyListDto(layout, dto);

            PrepareListLayout(layout);

            layout.SetProperty("List", "Data", DisplayBoardHelper.ToListData(dto, "Time", "EventName", "EventNameInfo", "EventNameWithoutInfo", "EventDisplayName", "EventDisplayNameLong", "EventDisplayNameShort", "Round", "EventRound", "Classes", "ClassesShort", "CombinedName"));

            ShowLayout(layout);
            layout.TransactionEnd();

            return false;
        }
        public bool ShowScheduleNext(Competition competition, DateTime date)
        {
            return false;
        }
        public bool ShowScheduleNext(Competition competition, Session session)
        {
            return false;
        }
        #endregion

        #region Medal Standing
        /// <summary>
        /// Medal table rows use the rank, name, nation and medal count columns. The layout is paged
        /// by hand, and the method returns false.
        /// </summary>
        public bool ShowMedalStanding(LiveBoardListDto dto)
        {
            var layout = new DisplayBoardClientLayout(dto.LayoutName) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            ApplyListDto(layout, dto);

            PrepareListLayout(layout);

            layout.SetProperty("List", "Data", DisplayBoardHelper.ToListData(dto, "Rank", "Name", "Nation", "Gold", "Silver", "Bronze", "Total"));

            ShowLayout(layout);
            layout.TransactionEnd();

            return false;
        }
        public bool ShowMedalStandingNext(Competition competition)
        {
            return false;
        }
        #endregion

        #region Technical Tries
        /// <summary>
        /// After an attempt: not before-attempt, and not before-attempt-after.
        /// </summary>
        public void ShowAfterTry(AthleteTechnicalData data)
        {
            ShowFieldEventTry(data, false);
        }

        /// <summary>
        /// Before an attempt. isAfter is passed on as the before-attempt-after flag, which hides
        /// the rank and trims the last vertical jump try mark.
        /// </summary>
        public void ShowBeforeTry(AthleteTechnicalData data, bool isAfter)
        {
            ShowFieldEventTry(data, true, isAfter);
        }

        /// <summary>
        /// Returns without showing anything when data, its Result or the Result's Entry is null.
        /// The layout is chosen by event: a vertical jump uses FieldEventVerticalJump even when the
        /// event has wind, otherwise a wind event uses FieldEventHorizontalJump, and all others use
        /// FieldEvent.
        /// </summary>
        private void ShowFieldEventTry(AthleteTechnicalData data, bool isBeforeAttempt, bool isBeforeAttemptAfter = false)
        {
            if (data?.Result?.Entry == null)
                return;

            var entry = data.Result.Entry;
            var round = entry.Round;
            var isVerticalJump = round.Event.Type == EventType.VerticalJump;
            var hasWind = round.Event.Wind;

            var layout = new DisplayBoardClientLayout(isVerticalJump ? "FieldEventVerticalJump" : hasWind ? "FieldEventHorizontalJump" : "FieldEvent")
            {
                Previews = Previews,
                Outputs = Outputs
            };

            // Wind is shown only after an attempt and only when a wind text exists.
            var displayWind = !isBeforeAttempt && !string.IsNullOrWhiteSpace(data.WindText);
            // The bib is null when the competitor is missing. The blank checks further down treat
            // null and empty alike.
            var bibText = TvBehaviour.ShowTecWithBib ? entry.Competitor?.Bib : "";
            var rankText = data.Rank.HasValue ? DisplayHelper.GetRankOrNoMarkText(null, data.Rank.Value, TvBehaviour.ShowRankWithPoint) : "";
            // For events that have a parent event, the rank is cleared unless ShowTecMultiWithRank
            // is set.
            if (!TvBehaviour.ShowTecMultiWithRank && !round.Event.HasNoParent)
                rankText = "";
            if (isBeforeAttemptAfter)
                rankText = "";

            layout.TransactionBegin();
            layout.LoadAll();

            SetCompetitorName(layout, entry.Competitor);
            layout.SetText("Header", TvBehaviour.ShowTecWithHeader ? LorvelioHelper.GetNameEventSingleLine(entry, TvBehaviour) : "");
            layout.SetText("BIB", bibText);
            layout.SetText("Bib", bibText);
            layout.SetText("Rank", rankText);
            // PosRank falls back to the bib when there is no rank text. DisplayPosRank below is
            // true when either one is present.
            layout.SetText("PosRank", !string.IsNullOrWhiteSpace(rankText) ? rankText : bibText);
            layout.SetText("Result", data.ResultText);
            layout.SetText("TryInfo", data.TryInfo);
            layout.SetText("TryName", data.TryName);
            layout.SetText("Height", data.HeightText);
            layout.SetText("HighJumpTries", data.HighJumpTries);
            layout.SetText("CurrentWind", displayWind ? data.WindText : "");
            layout.SetText("Records", data.AllRecordsText);
            layout.SetText("Record", data.RecordText);

            layout.SetProperty("DisplayHeader", "Value", TvBehaviour.ShowTecWithHeader);
            layout.SetProperty("DisplayBib", "Value", !string.IsNullOrWhiteSpace(bibText));
            layout.SetProperty("DisplayRank", "Value", !string.IsNullOrWhiteSpace(rankText));
            layout.SetProperty("DisplayPosRank", "Value", !string.IsNullOrWhiteSpace(rankText) || !string.IsNullOrWhiteSpace(bibText));
            layout.SetProperty("DisplayCurrentWind", "Value", displayWind);
            layout.SetProperty("IsBeforeAttempt", "Value", isBeforeAttempt);
            layout.SetProperty("IsBeforeAttemptAfter", "Value", isBeforeAttemptAfter);
            layout.SetProperty("IsAfterAttempt", "Value", !isBeforeAttempt);
            layout.SetProperty("IsVerticalJump", "Value", isVerticalJump);
            // The same value is set under a second, lower-case key.
            layout.SetProperty("isVerticalJump", "Value", isVerticalJump);
            layout.SetProperty("HasWind", "Value", hasWind);
            // IsHorizontalJump mirrors the event's Wind flag, not the layout choice above.
            // IsOneLine is true only when the event is neither a vertical jump nor a wind event.
            layout.SetProperty("IsHorizontalJump", "Value", hasWind);
            layout.SetProperty("IsOneLine", "Value", !isVerticalJump && !hasWind);
            layout.SetProperty("AttemptsCount", "Value", GetVisibleAttemptsCount(round));
            layout.SetProperty("attempts", "Data", CreateAttemptsListData(data, isBeforeAttempt, isBeforeAttemptAfter));

            ShowLayout(layout);
            layout.TransactionEnd();
        }

        /// <summary>
        /// Limits the tries of a round to the range 1 to 6, and a null round counts as 1. Examples:
        /// 8 tries give 6, 0 give 1, 3 stay 3.
        /// </summary>
        private int GetVisibleAttemptsCount(Round round)
        {
            var tryCount = round?.Tries ?? 1;
            if (tryCount < 1)
                return 1;

            if (tryCount > 6)
                return 6;

            return tryCount;
        }

        /// <summary>
        /// Builds one row per attempt, padded with blank rows up to the visible attempt count.
        /// Example: 2 recorded attempts in a 6-try round give 6 rows, rows 3 to 6 having a null
        /// attempt. 7 recorded attempts in the same round give 7 rows, because the larger count
        /// wins.
        /// </summary>
        private ListData CreateAttemptsListData(AthleteTechnicalData data, bool isBeforeAttempt, bool isBeforeAttemptAfter)
        {
            var listData = new ListData();
            listData.Table.Columns.Add("index", typeof(int));
            listData.Table.Columns.Add("line1", typeof(string));
            listData.Table.Columns.Add("line2", typeof(string));
            listData.Table.Columns.Add("result", typeof(string));
            listData.Table.Columns.Add("wind", typeof(string));
            listData.Table.Columns.Add("height", typeof(string));
            listData.Table.Columns.Add("highJumpTries", typeof(string));
            listData.Table.Columns.Add("record", typeof(string));
            listData.Table.Columns.Add("tryName", typeof(string));
            listData.Table.Columns.Add("tryInfo", typeof(string));
            listData.Table.Columns.Add("isBeforeAttempt", typeof(bool));
            listData.Table.Columns.Add("isSubmitted", typeof(bool));
            listData.Table.Columns.Add("isBest", typeof(bool));
            listData.Table.Columns.Add("hasRecord", typeof(bool));
            listData.Table.Columns.Add("showCursor", typeof(bool));
            listData.Table.Columns.Add("showMark", typeof(bool));
            listData.Table.Columns.Add("showFinal3Mark", typeof(bool));

            // A null details list is treated as empty, so the table then holds only blank padding
            // rows.
            var attempts = data.ResultsDetails ?? new List<ResultTryData>();
            for (int i = 0; i < Math.Max(attempts.Count, GetVisibleAttemptsCount(data.Result?.Entry?.Round)); i++)
            {
                var attempt = i < attempts.Count ? attempts[i] : null;
                var row = listData.Table.NewRow();
                FillAttemptRow(row, i + 1, attempt, data, isBeforeAttempt, isBeforeAttemptAfter);
                listData.Table.Rows.Add(row);
            }

            return listData;
        }

        /// <summary>
        /// Reads data.Result.Entry.Round.Event without null checks, so it depends on
        /// ShowFieldEventTry having checked Result and Entry. nr is the 1-based row number, and
        /// attempt is null for padding rows.
        /// </summary>
        private void FillAttemptRow(DataRow row, int nr, ResultTryData attempt, AthleteTechnicalData data, bool isBeforeAttempt, bool isBeforeAttemptAfter)
        {
            var isVerticalJump = data.Result.Entry.Round.Event.Type == EventType.VerticalJump;
            var hasWind = data.Result.Entry.Round.Event.Wind;
            var line1 = "";
            var line2 = "";
            var highJumpTries = attempt?.HighJumpTries ?? "";

            // Lines are filled only for attempts that have a result. A vertical jump shows the
            // height and the try marks. Other events show the result and, for wind events, the
            // wind, but not for the attempt that is currently being prepared.
            if (attempt?.Result != null)
            {
                if (isVerticalJump)
                {
                    line1 = attempt.HeightText;
                    // In the before-attempt-after case the last try mark is removed. For example,
                    // a three-character string keeps its first two characters. The trimmed value
                    // is also stored in the highJumpTries column.
                    if (isBeforeAttemptAfter && highJumpTries.Length > 0)
                        highJumpTries = highJumpTries.Remove(highJumpTries.Length - 1);

                    line2 = highJumpTries;
                }
                else if (!attempt.IsBeforeTryCurrentResult)
                {
                    line1 = attempt.ResultText;
                    line2 = hasWind ? attempt.WindText : "";
                }
            }

            // The final-3 mark can appear only on row 6, and only when the attempt's own event has
            // DiamondFinal3Mode. The branches below can still remove it.
            var showFinal3Mark = nr == 6 && attempt?.Result?.Entry?.Round?.Event?.DiamondFinal3Mode == true;
            var showCursor = attempt?.IsBeforeTryCurrentResult ?? false;
            var isBest = false;
            // A submitted best attempt drops the final-3 mark in favour of the best mark. An
            // unsubmitted attempt keeps the final-3 mark only when it has a result and is the
            // current before-try attempt.
            if (attempt?.IsSubmitted == true)
            {
                isBest = attempt.IsBest;
                if (isBest)
                    showFinal3Mark = false;
            }
            else if (attempt?.Result == null || !attempt.IsBeforeTryCurrentResult)
            {
                showFinal3Mark = false;
            }

            row["index"] = nr;
            row["line1"] = line1;
            row["line2"] = line2;
            row["result"] = attempt?.ResultText ?? "";
            row["wind"] = attempt?.WindText ?? "";
            row["height"] = attempt?.HeightText ?? "";
            row["highJumpTries"] = highJumpTries;
            // The ?? binds before the ?:, so a missing record text becomes an empty string when
            // records are enabled.
            row["record"] = TvBehaviour.ShowRecordInTechnicalTry ? attempt?.RecordText ?? "" : "";
            // Vertical jumps with a result are named by their height. Every other row is named by
            // its number.
            row["tryName"] = attempt?.Result != null && isVerticalJump ? attempt.HeightText : nr.ToString();
            // Examples: a vertical jump row gives "height marks" trimmed, and another event's row
            // 2 gives "2: " followed by its result text. Rows without a result stay empty.
            row["tryInfo"] = attempt?.Result != null ? isVerticalJump ? $"{attempt.HeightText} {highJumpTries}".Trim() : $"{nr}: {attempt.ResultText}" : "";
            // Only the current attempt row is flagged, and only while a before-attempt graphic is
            // being built.
            row["isBeforeAttempt"] = isBeforeAttempt && (attempt?.IsBeforeTryCurrentResult ?? false);
            row["isSubmitted"] = attempt?.IsSubmitted ?? false;
            row["isBest"] = attempt?.IsBest ?? false;
            row["hasRecord"] = TvBehaviour.ShowRecordInTechnicalTry && !string.IsNullOrWhiteSpace(attempt?.RecordText);
            row["showCursor"] = showCursor;
            // showMark follows isBest as computed above, so it is true only for submitted best
            // attempts. The isBest column reads IsBest directly.
            row["showMark"] = isBest;
            row["showFinal3Mark"] = showFinal3Mark;
        }

        #endregion

        #region Name
        /// <summary>
        /// Only single entries with a competitor are shown. Any other entry type returns without
        /// sending anything.
        /// </summary>
        public void ShowName(Entry entry)
        {
            var competitor = (entry as SingleEntry)?.Competitor;
            if (competitor == null)
                return;

            var layout = new DisplayBoardClientLayout("Name") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            SetCompetitorName(layout, competitor);

            ShowLayout(layout);
            layout.TransactionEnd();
        }
        /// <summary>
        /// Works for any entry type that has a competitor. useRelay decides whether relay member
        /// names are filled.
        /// </summary>
        public void ShowNameEntry(Entry entry, bool useRelay)
        {
            if (entry?.Competitor == null)
                return;

            var layout = new DisplayBoardClientLayout("NameEntry") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            FillNameEntry(layout, entry, useRelay);

            ShowLayout(layout);
            layout.TransactionEnd();
        }
        /// <summary>
        /// Fills the result view with no round or selection helper, so the header and rank come
        /// from the entry alone.
        /// </summary>
        public void ShowResult(Entry entry)
        {
            if (entry?.Competitor == null)
                return;

            var layout = new DisplayBoardClientLayout("NameResult") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            FillNameResult(layout, entry, null, null, null, false);

            ShowLayout(layout);
            layout.TransactionEnd();
        }
        /// <summary>
        /// The entry comes from the selection helper and may be null. In that case FillNameResult
        /// uses the helper's team, or sets only header and empty fields.
        /// </summary>
        public void ShowResult(Round round, LiveEntrySelectionHelper lesh, Class classOnly, Subevent untilEvent, bool showPoints)
        {
            if (round == null || lesh == null)
                return;

            var layout = new DisplayBoardClientLayout("NameResult") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();

            FillNameResult(layout, lesh.Entry, round, lesh, classOnly, showPoints, untilEvent);

            ShowLayout(layout);
            layout.TransactionEnd();
        }

        /// <summary>
        /// A null competitor counts as not single, so the team path is taken. Single competitors
        /// get first and last names and an empty team name. Teams get only the team name. The
        /// display name goes under both Name and Text, and the nation under both Nation and NAT.
        /// </summary>
        protected void SetCompetitorName(DisplayBoardClientLayout layout, Competitor competitor)
        {
            var isSingle = competitor?.Type == CompetitorType.Single;
            var firstName = isSingle ? competitor?.Firstname ?? "" : "";
            var lastName = isSingle ? competitor?.InfixLastname ?? "" : "";
            var teamName = isSingle ? "" : DisplayHelper.GetName(competitor, TvBehaviour.ShowLastNameInUpper, TvBehaviour.ShowTeamNameInUpper);
            var displayName = isSingle ? DisplayHelper.GetName(competitor, TvBehaviour.ShowLastNameInUpper, TvBehaviour.ShowTeamNameInUpper) : teamName;
            var nation = DisplayHelper.GetNation(competitor) ?? "";
            var flag = DisplayHelper.GetFlagName(competitor) ?? "";

            layout.SetText("Firstname", firstName);
            layout.SetText("Lastname", lastName);
            layout.SetText("TeamName", teamName);
            layout.SetText("Name", displayName);
            layout.SetText("Text", displayName);
            layout.SetText("Club", DisplayHelper.GetClubName(competitor));
            layout.SetText("Nation", nation);
            layout.SetText("NAT", nation);
            layout.SetText("Flag", flag);
            layout.SetProperty("Flag", "Value", flag);
            layout.SetProperty("IsTeam", "Value", !isSingle);
            layout.SetProperty("IsSingle", "Value", isSingle);
        }

        /// <summary>
        /// Uses the same keys as SetCompetitorName but always marks the layout as a team, and the
        /// name parts stay empty.
        /// </summary>
        private void SetTeamName(DisplayBoardClientLayout layout, AeTeam team)
        {
            var displayName = DisplayHelper.GetName(team, TvBehaviour.ShowTeamNameInUpper);
            var nation = DisplayHelper.GetNation(team) ?? "";
            var flag = DisplayHelper.GetFlagName(team) ?? "";

            layout.SetText("Firstname", "");
            layout.SetText("Lastname", "");
            layout.SetText("TeamName", displayName);
            layout.SetText("Name", displayName);
            layout.SetText("Text", displayName);
            layout.SetText("Club", team?.Club?.Name);
            layout.SetText("Nation", nation);
            layout.SetText("NAT", nation);
            layout.SetText("Flag", flag);
            layout.SetProperty("Flag", "Value", flag);
            layout.SetProperty("IsTeam", "Value", true);
            layout.SetProperty("IsSingle", "Value", false);
        }
        /// <summary>
        /// Position text is set only for single entries, and only when the matching run or
        /// technical setting allows it. A bib is set only for entries that are not single entries,
        /// and only with ShowNameWithBib. PosRank prefers the position and falls back to the bib.
        /// </summary>
        private void FillNameEntry(DisplayBoardClientLayout layout, Entry entry, bool useRelay)
        {
            SetCompetitorName(layout, entry.Competitor);

            var header = LorvelioHelper.GetNameEventSingleLine(entry, TvBehaviour);
            var info = entry.Round.Event.IsRelayEvent ? DisplayHelper.GetRelayMemberInfo(entry) : "";
            var rankNr = "";
            var bib = "";
            if (entry is SingleEntry singleEntry)
            {
                if ((EventTypeHelper.isRun(singleEntry.Round.Event.Type) && TvBehaviour.ShowRunEntryWithPos)
                    || (!EventTypeHelper.isRun(singleEntry.Round.Event.Type) && TvBehaviour.ShowTecEntryWithPos))
                {
                    rankNr = singleEntry.PositionForDisplay;
                }
            }
            else if (TvBehaviour.ShowNameWithBib)
            {
                bib = entry.Competitor?.Bib;
            }

            layout.SetText("Header", header);
            // Info falls back to the header when the event is not a relay or the relay member info
            // is blank.
            layout.SetText("Info", string.IsNullOrWhiteSpace(info) ? header : info);
            layout.SetText("Position", rankNr);
            layout.SetText("Pos", rankNr);
            layout.SetText("PosRank", !string.IsNullOrWhiteSpace(rankNr) ? rankNr : bib);
            layout.SetText("Bib", bib);
            layout.SetProperty("HasPosition", "Value", !string.IsNullOrWhiteSpace(rankNr));
            layout.SetProperty("HasBib", "Value", !string.IsNullOrWhiteSpace(bib));

            // Up to four ordered relay members are written to RelayMember1 to RelayMember4. With
            // fewer members, the higher slots are not set by this method.
            if (useRelay && entry.Round.Event.IsRelayEvent)
            {
#pragma warning disable CS0618 // Klasse oder Element ist veraltet
                var relayMembers = entry.GetRelayMembersOrdered().Take(4).ToList();
#pragma warning restore CS0618 // Klasse oder Element ist veraltet
                layout.SetProperty("HasRelayMembers", "Value", relayMembers.Any());
                for (int i = 0; i < relayMembers.Count; i++)
                {
                    var name = DisplayHelper.GetName(relayMembers[i].Competitor, TvBehaviour.ShowLastNameInUpper, TvBehaviour.ShowTeamNameInUpper);
                    layout.SetText("RelayMember" + (i + 1), name);
                }
            }
            else
            {
                layout.SetProperty("HasRelayMembers", "Value", false);
            }

            FillNameEntryBestValues(layout, entry);
        }

        /// <summary>
        /// If the previous round holds a single entry for the same competitor (matched with ==), no
        /// season or personal best is shown. Instead that entry's qualification and value are used
        /// when a qualification exists. Otherwise SB and PB are converted and formatted as far as
        /// the behaviour settings allow.
        /// </summary>
        private void FillNameEntryBestValues(DisplayBoardClientLayout layout, Entry entry)
        {
            var sb = "";
            var pb = "";
            var qualification = "";
            var qualificationValue = "";
            var convertedPreviousRoundResult = entry.Round?.PreviousRound?.SingleEntries?.FirstOrDefault(s => s.Competitor == entry.Competitor);
            if (convertedPreviousRoundResult == null)
            {
                var bestsConverter = new EntryBestsValueConverter();
                if (TvBehaviour.ShowSB)
                {
                    sb = (string)bestsConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
                    sb = DisplayHelper.FormartValue(sb, true);
                }
                if (TvBehaviour.ShowPB)
                {
                    pb = (string)bestsConverter.Convert(entry.Personalbest, typeof(string), entry, null);
                    pb = DisplayHelper.FormartValue(pb, true);
                }
            }
            else if (!string.IsNullOrWhiteSpace(convertedPreviousRoundResult.Qualification))
            {
                qualification = convertedPreviousRoundResult.Qualification;
                qualificationValue = DisplayHelper.GetValue(convertedPreviousRoundResult);
            }

            // A label is set only when its value is present, so an empty value never shows a stray
            // label.
            var sbLabel = string.IsNullOrWhiteSpace(sb) ? "" : DisplayLanguage.Instance.EntrySBLabel;
            var pbLabel = string.IsNullOrWhiteSpace(pb) ? "" : DisplayLanguage.Instance.EntryPBLabel;

            layout.SetText("SBLabel", sbLabel);
            layout.SetText("SB", sb);
            layout.SetText("SBValue", sb);
            layout.SetText("PBLabel", pbLabel);
            layout.SetText("PB", pb);
            layout.SetText("PBValue", pb);
            layout.SetProperty("HasSB", "Value", !string.IsNullOrWhiteSpace(sb));
            layout.SetProperty("HasPB", "Value", !string.IsNullOrWhiteSpace(pb));

            // The first value prefers PB over SB, and the second is SB only when both exist.
            // Example: PB and SB present give value1 = PB and value2 = SB. Only SB gives value1 =
            // SB and value2 empty.
            var entryValue1Label = !string.IsNullOrWhiteSpace(pb) ? pbLabel : sbLabel;
            var entryValue1 = !string.IsNullOrWhiteSpace(pb) ? pb : sb;
            var entryValue2Label = !string.IsNullOrWhiteSpace(pb) && !string.IsNullOrWhiteSpace(sb) ? sbLabel : "";
            var entryValue2 = !string.IsNullOrWhiteSpace(pb) && !string.IsNullOrWhiteSpace(sb) ? sb : "";

            layout.SetText("EntryValue1Label", entryValue1Label);
            layout.SetText("EntryValue1", entryValue1);
            layout.SetText("EntryValue2Label", entryValue2Label);
            layout.SetText("EntryValue2", entryValue2);
            // The same four values are written again under the plural key spelling.
            layout.SetText("EntryValues1Label", entryValue1Label);
            layout.SetText("EntryValues1", entryValue1);
            layout.SetText("EntryValues2Label", entryValue2Label);
            layout.SetText("EntryValues2", entryValue2);
            layout.SetProperty("HasEntryValue1", "Value", !string.IsNullOrWhiteSpace(entryValue1));
            layout.SetProperty("HasEntryValue2", "Value", !string.IsNullOrWhiteSpace(entryValue2));
            layout.SetProperty("HasEntryValues", "Value", !string.IsNullOrWhiteSpace(entryValue1) || !string.IsNullOrWhiteSpace(entryValue2));
            layout.SetText("Qualification", qualification);
            layout.SetText("QualificationValue", qualificationValue);
            layout.SetProperty("HasQualification", "Value", !string.IsNullOrWhiteSpace(qualification));
        }

        /// <summary>
        /// Takes one of three sources: the helper's team when it has one, otherwise the entry,
        /// otherwise neither, so only the header and empty fields are written. The header comes
        /// from the round and helper when a helper is given, and from the entry otherwise.
        /// </summary>
        protected void FillNameResult(DisplayBoardClientLayout layout, Entry entry, Round round, LiveEntrySelectionHelper lesh, Class classOnly, bool showPoints, Subevent untilEvent = null)
        {
            var header = lesh != null ? LorvelioHelper.GetNameEventSingleLine(round, lesh, classOnly) : LorvelioHelper.GetNameEventSingleLine(entry, TvBehaviour);
            var value = "";
            var rank = 0;
            var rankText = "";
            var winnerText = "";
            var irm = "";
            var record = "";
            var qualification = "";
            var hasUntilEvent = false;
            // Team results use the team's rank and value, and a rank of 1 gives the mixed team
            // winner text.
            if (lesh?.AeTeam != null)
            {
                SetTeamName(layout, lesh.AeTeam);
                rank = lesh.AeTeam.Rank;
                rankText = rank > 0 ? DisplayHelper.GetRankText(null, rank, TvBehaviour.ShowRankWithPoint) : "";
                value = DisplayHelper.GetValue(lesh.AeTeam);
                winnerText = rank == 1 ? DisplayLanguage.Instance.WinnerTeamMixed : "";
            }
            else if (entry != null)
            {
                SetCompetitorName(layout, entry.Competitor);

                // With a helper, the selected rank is used. A rank of 0 still gets rank text when
                // the entry type is WE.
                if (lesh != null)
                {
                    rank = lesh.SelectedRank;
                    rankText = rank > 0 || entry.Type == EntryType.WE
                        ? DisplayHelper.GetRankText(entry, rank, TvBehaviour.ShowRankWithPoint)
                        : "";
                }
                else if (entry is SingleEntry singleEntry)
                {
                    // For single entries the rank text is chosen in this order: photofinish
                    // judgement text, then the group rank, then the WE text when the entry has no
                    // fail state, and otherwise nothing.
                    rank = singleEntry.Grouprank ?? 0;
                    rankText = singleEntry.PhotofinishJudgement
                        ? DisplayLanguage.Instance.PhotofinishJudgement
                        : rank > 0 ? DisplayHelper.GetRankText(entry, rank, TvBehaviour.ShowRankWithPoint)
                        : entry.Type == EntryType.WE && !entry.HasFailState() ? DisplayLanguage.Instance.EntryTypeWE
                        : "";

                    // In a run heat with no own value, no rank and no fail state, a positive
                    // unofficial winner time makes this entry the winner. The rank becomes 1,
                    // which triggers the winner text, and the value is set to that time while the
                    // rank text keeps the value computed above.
                    if (rank == 0 && singleEntry.HeatGroup.Round.Event.Type.isRun() && string.IsNullOrWhiteSpace(DisplayHelper.GetValue(entry)) && !entry.HasFailState() && singleEntry.HeatGroup.UnofficialWinnerTime > 0)
                    {
                        rank = 1;
                        value = DisplayHelper.FormartValue(singleEntry.HeatGroup.UnofficialWinnerTime.GetTimeNormalString(), false);
                    }
                }
                else if (entry is MultiEntry multiEntry)
                {
                    rank = multiEntry.Roundrank ?? 0;
                    rankText = rank > 0 ? DisplayHelper.GetRankText(entry, rank, TvBehaviour.ShowRankWithPoint) : "";
                }

                // The entry's own value is used only if the unofficial winner case did not already
                // fill it.
                if (string.IsNullOrWhiteSpace(value))
                {
                    value = DisplayHelper.GetValue(entry);
                }
                // With a helper, showPoints and a single event that has a parent, the value is
                // replaced by the first parent points, or left blank when those are 0.
                if (lesh != null && EventTypeHelper.isSingleEvent(entry.Round.Event.Type) && !entry.Round.Event.HasNoParent && showPoints)
                {
                    if (entry is SingleEntry se)
                    {
                        value = se.FirstParentPoints > 0 ? se.FirstParentPoints.ToString() : "";
                    }
                }
                // A failed entry shows its own fail state. Multi event entries otherwise use their
                // state up to the untilEvent order, or up to 100 when no untilEvent is given.
                if (entry.HasFailState())
                {
                    irm = DisplayLanguage.Instance.GetFailState(entry.State);
                }
                else if (entry.Round.Event.Type == EventType.Multi && entry is MultiEntry me)
                {
                    var entryState = untilEvent == null ? me.GetDynamicState(100) : me.GetDynamicState(untilEvent.Order);
                    if (entryState.IsFailState())
                    {
                        irm = DisplayLanguage.Instance.GetFailState(entryState);
                    }
                }
                // Only the first record string is shown, and it is shown only when records are
                // enabled for athlete results.
                if (TvBehaviour.ShowRecordInAthleteResult)
                {
                    record = entry.GetRecordStringList(true).FirstOrDefault()?.Item1 ?? "";
                }
                // Qualification is shown only for single entries outside the event's last round.
                // Without a helper, heat qualification is used under ShowQualificationInHeats;
                // with a helper, round qualification is used under ShowQualificationInRound.
                if (entry is SingleEntry singleEntryForQualification && singleEntryForQualification.Round.Event.LastRound != singleEntryForQualification.Round)
                {
                    qualification = lesh == null
                        ? (TvBehaviour.ShowQualificationInHeats ? singleEntryForQualification.DirectQualification : "")
                        : (TvBehaviour.ShowQualificationInRound ? lesh.Qualification : "");
                }
                winnerText = rank == 1 ? GetWinnerText(entry) : "";

                // For events that are not single events, a partial standing is detected when
                // untilEvent is not the last child by Order. Example: children ordered 1 to 10 and
                // untilEvent at order 7 give hasUntilEvent true, which hides the winner text.
                if ((round ?? entry.Round)?.Event is Event multiparentEvent && !EventTypeHelper.isSingleEvent(multiparentEvent.Type) && untilEvent != null)
                {
                    var events = multiparentEvent.Children.OrderBy(sub => sub.Order).ToList();
                    hasUntilEvent = !ReferenceEquals(untilEvent, events.LastOrDefault());
                }
            }

            layout.SetText("Header", header);
            layout.SetText("Rank", rankText);
            layout.SetText("Result", value);
            layout.SetText("Value", value);
            layout.SetText("Winner", hasUntilEvent ? "" : winnerText);
            layout.SetText("IRM", irm);
            layout.SetText("Record", record);
            layout.SetText("Qualification", qualification);
            layout.SetProperty("HasQualification", "Value", !string.IsNullOrWhiteSpace(qualification));
            layout.SetProperty("HasWinner", "Value", !hasUntilEvent && !string.IsNullOrWhiteSpace(winnerText));
            layout.SetProperty("HasIRM", "Value", !string.IsNullOrWhiteSpace(irm));
            layout.SetProperty("HasRecord", "Value", !string.IsNullOrWhiteSpace(record));
        }

        /// <summary>
        /// Picks the winner text by gender. Male and female use the single texts unless the event
        /// is a relay or team event. Mixed always uses the mixed team text, and any other gender
        /// falls back to the male text.
        /// </summary>
        private string GetWinnerText(Entry entry)
        {
            if (entry?.Competitor == null)
                return "";

            if (entry.Competitor.Gender == Gender.Male)
            {
                return (!entry.Round.Event.IsRelayEvent && !entry.Round.Event.IsTeamEvent) ? DisplayLanguage.Instance.WinnerMale : DisplayLanguage.Instance.WinnerTeamMale;
            }
            else if (entry.Competitor.Gender == Gender.Female)
            {
                return (!entry.Round.Event.IsRelayEvent && !entry.Round.Event.IsTeamEvent) ? DisplayLanguage.Instance.WinnerFemale : DisplayLanguage.Instance.WinnerTeamFemale;
            }
            else if (entry.Competitor.Gender == Gender.Mixed)
            {
                return DisplayLanguage.Instance.WinnerTeamMixed;
            }
            else
            {
                return DisplayLanguage.Instance.WinnerMale;
            }
        }

        public void ShowNameVictory(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
        }
        public void ShowVictoryTitle(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
        }
        #endregion

        #region Title
        public void ShowEventTitle(Round round)
        {
        }
        public void ShowEventTitle(HeatGroup hg)
        {
        }
        #endregion

        #region Card
        public void ShowCard(Entry entry, CardType card)
        {
        }
        #endregion

        #region Timing
        /// <summary>
        /// Each timing method passes its arguments to StreamingTiming and returns its result
        /// unchanged.
        /// </summary>
        public TimingOptions ShowTiming(TimingValues values, TimingOptions options)
        {
            return Timing.Show(values, options);
        }
        public void SetTiming(TimingValues values)
        {
            Timing.Set(values);
        }
        public bool ShowTimingSponsor(bool show)
        {
            return Timing.ShowSponsor(show);
        }
        public bool ToggleTimingSponsor()
        {
            return Timing.ToggleSponsor();
        }
        public TimingOptions SetTimingOptions(TimingOptions options)
        {
            return Timing.SetOptions(options);
        }

        #endregion

        #region Photo Finish
        /// <summary>
        /// Delegates to PhotoFinishImage, which receives this feed.
        /// </summary>
        public void ShowPhotoFinishImage(HeatGroup hg, string imagePath)
        {
            var layout = new PhotoFinishImage(this) { Previews = Previews, Outputs = Outputs };

            layout.Show(hg, imagePath);
        }
        #endregion

        #region TEC MultiView

        /// <summary>
        /// Delegates to TecMultiView, which receives this feed.
        /// </summary>
        public void ShowTecMultiView(List<TecMultiViewItem> items)
        {
            var layout = new TecMultiView(this) { Previews = Previews, Outputs = Outputs };

            layout.Show(items);
        }

        /// <summary>
        /// Unlike the start list updates, this method updates both preview and output whenever each
        /// shows a TecMultiView, with no further matching and no result.
        /// </summary>
        public void UpdateTecMultiView(TecMultiViewItem item)
        {
            if (PreviewLayout is TecMultiView pl)
            {
                pl.Update(item);
            }
            if (OutputLayout is TecMultiView ol)
            {
                ol.Update(item);
            }
        }
        #endregion

        /// <summary>
        /// Registers the layout name for manual paging and sets the List's ChangeInterval to zero.
        /// A null layout is ignored.
        /// </summary>
        public void PrepareListLayout(DisplayBoardClientLayout layout)
        {
            if (layout == null)
                return;

            _ManualListLayoutNames.Add(layout.Name);
            layout.SetProperty("List", "ChangeInterval", TimeSpan.Zero);
        }

        private bool IsManualListLayout(DisplayBoardClientLayout layout)
        {
            return layout != null && _ManualListLayoutNames.Contains(layout.Name);
        }

        /// <summary>
        /// Is true only while the preview reports more than one page and is not on the last one.
        /// Examples: page 2 of 3 gives true, page 3 of 3 gives false, and a single page gives
        /// false.
        /// </summary>
        private bool PreviewHasNextPage()
        {
            var paginationInfo = Preview?.LastPaginationInfo;
            return paginationInfo != null && paginationInfo.TotalPages > 1 && paginationInfo.CurrentPage < paginationInfo.TotalPages;
        }

        /// <summary>
        /// With showDirectly set, the layout goes only to the outputs and the preview is left
        /// untouched. Otherwise it goes to the preview, and also to the outputs when
        /// Settings.ShowDirectly is set. Each side that receives the layout drops its playlist
        /// reference.
        /// </summary>
        public void ShowLayout(DisplayBoardClientLayout layout, bool showDirectly = false)
        {
            if (!showDirectly)
            {
                layout.ShowPreview(true);
                PreviewLayout = layout;
                PreviewPlaylist = null;
            }
            if (showDirectly || Settings.ShowDirectly)
            {
                layout.ShowOutputs(true);
                OutputLayout = layout;
                OutputPlaylist = null;
            }
        }
        /// <summary>
        /// A playlist always goes to the preview. It also goes to the outputs only under
        /// Settings.ShowDirectly, and each side that receives it drops its single layout reference.
        /// </summary>
        public void ShowPlaylist(DisplayBoardClientLayoutPlaylist playlist)
        {
            playlist.ShowPreview(true);
            PreviewLayout = null;
            PreviewPlaylist = playlist;
            if (Settings.ShowDirectly)
            {
                playlist.ShowOutputs(true);
                OutputLayout = null;
                OutputPlaylist = playlist;
            }
        }
        public void Show()
        {
            PreviewToOutput();
        }
        /// <summary>
        /// Moves the preview to the outputs. A manually paged list already on output, as the same
        /// layout object, is paged forward instead of being re-sent. hasNextPage is read before the
        /// output changes. If the preview has more pages, the preview pages forward and stays;
        /// otherwise it is cleared. Example with three pages: each call pages the output forward,
        /// and the preview is cleared once it reports page 3 of 3.
        /// </summary>
        public void PreviewToOutput()
        {
            if (PreviewLayout != null)
            {
                var manualListLayout = IsManualListLayout(PreviewLayout);
                var hasNextPage = manualListLayout && PreviewHasNextPage();
                if (manualListLayout && OutputLayout == PreviewLayout)
                {
                    OutputLayout.CallMethodOutput("List", "NextPage");
                }
                else
                {
                    OutputLayout = PreviewLayout;
                    OutputPlaylist = null;
                    OutputLayout.ShowOutputs(true);
                }
                if (hasNextPage)
                {
                    PreviewLayout.CallMethodPreview("List", "NextPage");
                    PreviewPlaylist = null;
                }
                else
                {
                    ClearPreview();
                }
            }
            else if (PreviewPlaylist != null)
            {
                OutputLayout = null;
                OutputPlaylist = PreviewPlaylist;
                OutputPlaylist.ShowOutputs(true);

                ClearPreview();
            }
        }
        /// <summary>
        /// Clears only the preview client and the preview references. The outputs keep showing
        /// their content.
        /// </summary>
        public void ClearPreview()
        {
            Preview.Clear();
            PreviewLayout = null;
            PreviewPlaylist = null;
        }

        /// <summary>
        /// Opens a transaction on every preview and output client, previews first. Each call should
        /// be paired with TransactionEnd, which closes the clients in the same order.
        /// </summary>
        public void TransactionBegin()
        {
            foreach (var c in Previews)
            {
                c.TransactionBegin();
            }
            foreach (var c in Outputs)
            {
                c.TransactionBegin();
            }
        }
        public void TransactionEnd()
        {
            foreach (var c in Previews)
            {
                c.TransactionEnd();
            }
            foreach (var c in Outputs)
            {
                c.TransactionEnd();
            }
        }

        public bool OnAir { get; }
        public bool Previewed { get; }
        public bool OnAirOrPreviewed { get; }
        public event Action OnAirOrPreviewedChanged;

        #region IDisposable Support
        /// <summary>
        /// Disposing only disconnects the three clients.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
        }
        #endregion
    }
}
