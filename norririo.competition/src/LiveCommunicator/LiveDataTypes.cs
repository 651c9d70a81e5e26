/*
 * Turns framed UDP text packets into typed live-timing objects and pages live rankings for
 * non-stadium displays. LiveTransponderReceiver cuts each incoming string to one message between
 * the prefix and postfix, splits it into packet id and JSON body at the header separator,
 * deserializes the body with Newtonsoft.Json and raises the event for that id. The bindable
 * classes and plain row classes are the shapes those bodies deserialize into.
 * NonStadiumRankingDisplayBuffer keeps a single-athlete window and a team window and resets both
 * when the heat or intermediate changes. Each NonStadiumRankingDisplayWindow counts how long every
 * shown entry has been on screen, and Tick moves the page forward once the top entry has been held
 * long enough.
 */
using System;
using PM = Dradetra.Athletics.Enums;
using Newtonsoft.Json;
using BRARETEC;
using BRARETEC.Communication;
using BRARETEC.Communication.Udp;
using BRARETEC.Serialization;
using BRARETEC.SportTime;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using norririo.resources;
using System.Collections;
using MoreLinq.Extensions;
using norririo.torrazo;
using System.ComponentModel;

namespace norririo.competition.LiveCommunicator
{
    #region LiveTimingReceiver Receiver

    /// <summary>
    /// Property-only row. Time, Gap and Rank are nullable, so a JSON body that leaves them out or
    /// sets them to null gives null rather than zero.
    /// </summary>
    public class LiveHeatTrackingStateItem
    {
        public Int32? Time { get; set; }
        public string FormattedTime { get; set; }
        public Guid Entry { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string DisplayName { get; set; }
        public string GfxName { get; set; }
        public string GfxNameShort { get; set; }
        public string Bib { get; set; }
        public int Distance { get; set; }
        public Int32? Gap { get; set; }
        public String FormattedGap { get; set; }
        public Int32? Rank { get; set; }
        public string Nation { get; set; }
        public bool Photo { get; set; }
    }

    /// <summary>
    /// Property-only team row. Points and Rank are nullable, while CurrentRank and ClubOrder fall
    /// back to 0 when the JSON leaves them out.
    /// </summary>
    public class LiveTeamHeatTrackingStateItem
    {
        public Double? Points { get; set; }
        public Int32? Rank { get; set; }
        public int CurrentRank { get; set; }
        public Guid ClubId { get; set; }
        public int ClubOrder { get; set; }
        public string Name { get; set; }
        public string Nation { get; set; }
    }

    /// <summary>
    /// Clock snapshot sent as the body of the "HeatClockState" packet. Every time value is held as
    /// a raw string plus a display-formatted string.
    /// </summary>
    public class LiveHeatClockState : SimpleBindableBase
    {
        private Guid? _heatId;
        public Guid? HeatID
        {
            get { return _heatId; }
            set { SetProperty(ref _heatId, value, nameof(HeatID)); }
        }

        private string _runtime;
        public string Runtime
        {
            get { return _runtime; }
            set { SetProperty(ref _runtime, value, nameof(Runtime)); }
        }

        private string _runtimeFormatted;
        public string RuntimeFormatted
        {
            get { return _runtimeFormatted; }
            set { SetProperty(ref _runtimeFormatted, value, nameof(RuntimeFormatted)); }
        }

        private string _continuousTime;
        public string ContinuousTime
        {
            get { return _continuousTime; }
            set { SetProperty(ref _continuousTime, value, nameof(ContinuousTime)); }
        }

        private string _continuousTimeFormatted;
        public string ContinuousTimeFormatted
        {
            get { return _continuousTimeFormatted; }
            set { SetProperty(ref _continuousTimeFormatted, value, nameof(ContinuousTimeFormatted)); }
        }

        private string _gap;
        public string Gap
        {
            get { return _gap; }
            set { SetProperty(ref _gap, value, nameof(Gap)); }
        }

        private string _gapFormatted;
        public string GapFormatted
        {
            get { return _gapFormatted; }
            set { SetProperty(ref _gapFormatted, value, nameof(GapFormatted)); }
        }

        public LiveHeatClockState()
            : base()
        {
            // Newtonsoft builds this object with this constructor and then sets only the
            // properties present in the JSON. Fields the packet leaves out therefore keep these
            // defaults: a zero runtime at precision m0s0mss0, "0:00" for display, and null raw
            // values with empty formatted strings for the continuous time and the gap.
            Runtime = (SportTime.Zero).ToFullString(Precision.m0s0mss0);
            RuntimeFormatted = "0:00";
            ContinuousTime = null;
            ContinuousTimeFormatted = "";
            Gap = null;
            GapFormatted = "";
        }
    }

    /// <summary>
    /// Bindable heat id plus a raw and a formatted day time. No packet handled by ProcessPacket
    /// deserializes into this type.
    /// </summary>
    public class LiveCurrentHeartBeat : SimpleBindableBase
    {
        private Guid? _heatId;
        public Guid? HeatID
        {
            get { return _heatId; }
            set { SetProperty(ref _heatId, value, nameof(HeatID)); }
        }

        private string _DayTime;
        public string DayTime
        {
            get { return _DayTime; }
            set { SetProperty(ref _DayTime, value, nameof(DayTime)); }
        }

        private string _DayTimeFormatted;
        public string DayTimeFormatted
        {
            get { return _DayTimeFormatted; }
            set { SetProperty(ref _DayTimeFormatted, value, nameof(DayTimeFormatted)); }
        }
    }

    /// <summary>
    /// Body of the "CurrentHeat" packet. It carries only the heat id, which may be null.
    /// </summary>
    public class LiveCurrentHeat : SimpleBindableBase
    {
        private Guid? _heatId;
        public Guid? HeatID
        {
            get { return _heatId; }
            set { SetProperty(ref _heatId, value, nameof(HeatID)); }
        }
    }

    /// <summary>
    /// Body of the "CurrentIntermediate" packet. Either id may be null.
    /// </summary>
    public class LiveCurrentIntermediate : SimpleBindableBase
    {
        private Guid? _heatId;
        public Guid? HeatID
        {
            get { return _heatId; }
            set { SetProperty(ref _heatId, value, nameof(HeatID)); }
        }

        private Guid? _intermediateID;
        public Guid? IntermediateID
        {
            get { return _intermediateID; }
            set { SetProperty(ref _intermediateID, value, nameof(IntermediateID)); }
        }
    }

    /// <summary>
    /// Listens on one local UDP port and raises a typed event for each recognised packet. The
    /// constructor connects at once through SetNewReceiver.
    /// </summary>
    public class LiveTransponderReceiver
    {
        UdpClient _udpClient;
        /// <summary>
        /// Handed to the UDP client so that it can marshal callbacks. It may be null when the
        /// one-argument constructor is used.
        /// </summary>
        private System.ComponentModel.ISynchronizeInvoke Sync;
        protected int _port;

        public LiveTransponderReceiver(int port, System.ComponentModel.ISynchronizeInvoke sync)
        {
            // Port and sync must be stored first, because SetNewReceiver reads both.
            _port = port;
            Sync = sync;

            SetNewReceiver();
        }

        public LiveTransponderReceiver(int port)
            : this(port, null)
        { }

        /// <summary>
        /// Rebuilds the UDP client, for example after the port or sync changes. The old client is
        /// unhooked before it is disconnected, so nothing it still delivers reaches the handler and
        /// it cannot raise duplicate events beside the new client.
        /// </summary>
        public void SetNewReceiver()
        {

            if (_udpClient != null)
            {
                _udpClient.DataReceived -= _udpClient_DataReceived;
                _udpClient.Disconnect();
                _udpClient = null;
            }

            UdpSettings settings = new UdpSettings();
            settings.Enabled = true;
            // Binds to every local address on the configured port.
            settings.LocalEndPoint = new NetEndPoint(System.Net.IPAddress.Any, _port);
            // String serialization is required here, because the DataReceived handler ignores any
            // payload that is not a string.
            settings.Serialisation = BRARETEC.Serialization.SerializationMode.String;
            settings.UseCompression = false;
            settings.Name = "LiveTimingReceiver";

            _udpClient = new UdpClient(settings);
            // Sync is set before the handler is attached and Connect is called, so the first
            // packet is already delivered through it.
            _udpClient.Sync = Sync;
            _udpClient.DataReceived += _udpClient_DataReceived;
            _udpClient.Connect();

        }
        /// <summary>
        /// Raised by ProcessPacket, one event per packet id. A packet whose event has no subscriber
        /// is deserialized and then dropped.
        /// </summary>
        public event Action<LiveTimelinePassing> PassingReceived;
        public event Action<LiveHeatTrackingState> TrackingStateReceived;
        public event Action<LiveIntermediateRanking> SingleRankingReceived;
        public event Action<LiveTeamIntermediateRanking> TeamRankingReceived;
        public event Action<LiveIntermediateFirstPassing> FirstPassingReceived;

        public event Action<LiveHeatClockState> ClockStateReceived;
        public event Action<LiveCurrentHeat> CurrentHeatReceived;
        public event Action<LiveCurrentIntermediate> CurrentIntermediateReceived;

        public void Disconnect()
        {
            // After construction _udpClient is never left null, so these calls reach the current
            // client.
            _udpClient?.Disconnect();
        }

        public void Connect()
        {
            _udpClient?.Connect();
        }

        void _udpClient_DataReceived(UdpClient client, object o, NetEndPoint from)
        {
            string aString = o as string;
            // Non-string payloads are dropped without logging.
            if (aString == null) return;

            DoProcessProtocol(aString);
        }

        /// <summary>
        /// Extracts one framed message. For a received string "junk" + PREFIX + "CurrentHeat" +
        /// SEPARATOR + "{...}" + POSTFIX + "more", the junk is cut off, the prefix and postfix are
        /// removed, and "CurrentHeat" and "{...}" go to ProcessPacket. Only the first framed
        /// message is handled; text after the first postfix is ignored.
        /// </summary>
        private void DoProcessProtocol(string content)
        {
            if (string.IsNullOrWhiteSpace(content))
                return;

            try
            {

                //Check if still valid protocol message
                if (content[0] != LiveCommunicatorDefinitions.PREFIX)
                {
                    //Protocol has been messed up, find new protocol message start
                    int startPos = content.IndexOf(LiveCommunicatorDefinitions.PREFIX);
                    // A string with no prefix at all cannot be resynchronised and is dropped.
                    if (startPos < 0)
                    {
                        //no chance, no new protocol message found
                        return;
                    }
                    // After this cut, index 0 always holds the prefix, and the Substring(1, ...)
                    // below relies on that.
                    content = content.Substring(startPos);
                }

                //check if Packet end received
                int endPos = content.IndexOf(LiveCommunicatorDefinitions.POSTFIX);
                // A value below 1 means no postfix was found. The string is dropped, because
                // nothing is kept for a later datagram.
                if (endPos < 1)
                {
                    //No end found, wait for next packet part
                    return;
                }
                //remove postfix
                content = content.Substring(1, endPos - 1);

                // Everything before the first separator is the packet id. A separator inside the
                // JSON body does not split it again.
                int posHeader = content.IndexOf(LiveCommunicatorDefinitions.HEADERSEPERATOR);
                if (posHeader < 0)
                {
                    //no seperation found no value
                    //handle empty content message packet
                    ProcessPacket(content, null);
                    return;
                }

                string packetId = content.Substring(0, posHeader);
                string packetContent = "";
                // A separator at the very end, as in "CurrentHeat" + SEPARATOR, leaves the body
                // empty, and ProcessPacket ignores an empty body.
                if (content.Length > posHeader + 1)
                {
                    packetContent = content.Substring(posHeader + 1, content.Length - posHeader - 1);
                }

                //Interpret received packet
                ProcessPacket(packetId, packetContent);
            }
            catch (Exception ex)
            {
                // Event handlers run inside this try as well, so deserialization errors and
                // subscriber exceptions both end up here. Only the message text is logged, and the
                // packet is lost.
                GlobalListener.Instance.NotifyGlobalLog(this, ex.Message, GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Matches the id by exact, case-sensitive string comparison and ignores unknown ids. Each
        /// case follows the same steps: skip a blank body, deserialize, skip a null result (the
        /// JSON literal null), then raise the event.
        /// </summary>
        private void ProcessPacket(string id, string content)
        {
            switch (id)
            {
                case "HeatClockState":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveHeatClockState clockState = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveHeatClockState>(content);
                        if (clockState == null) return;

                        ClockStateReceived?.Invoke(clockState);
                        return;
                    }
                case "CurrentHeat":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveCurrentHeat data = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveCurrentHeat>(content);
                        if (data == null) return;

                        CurrentHeatReceived?.Invoke(data);
                        return;
                    }
                case "CurrentIntermediate":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveCurrentIntermediate data = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveCurrentIntermediate>(content);
                        if (data == null) return;

                        CurrentIntermediateReceived?.Invoke(data);
                        return;
                    }
                case "HeatTrackingState":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveHeatTrackingState trackingState = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveHeatTrackingState>(content);
                        if (trackingState == null) return;

                        TrackingStateReceived?.Invoke(trackingState);
                        return;
                    }
                case "Passing":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveTimelinePassing currentPassing = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveTimelinePassing>(content);
                        if (currentPassing == null) return;

                        PassingReceived?.Invoke(currentPassing);
                        return;
                    }
                case "IntermediateRanking":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveIntermediateRanking intermediateRanking = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveIntermediateRanking>(content);
                        if (intermediateRanking == null) return;

                        SingleRankingReceived?.Invoke(intermediateRanking);
                        return;
                    }
                case "TeamIntermediateRanking":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveTeamIntermediateRanking teamIntermediateRanking = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveTeamIntermediateRanking>(content);
                        if (teamIntermediateRanking == null) return;

                        TeamRankingReceived?.Invoke(teamIntermediateRanking);
                        return;
                    }
                case "IntermediateFirstPassing":
                    {
                        if (string.IsNullOrWhiteSpace(content)) return;

                        LiveIntermediateFirstPassing intermediateFirstpassing = Newtonsoft.Json.JsonConvert.DeserializeObject<LiveIntermediateFirstPassing>(content);
                        if (intermediateFirstpassing == null) return;

                        FirstPassingReceived?.Invoke(intermediateFirstpassing);
                        return;
                    }
            }
        }

        /// <summary>
        /// Writes an int as a JSON string, so 42 becomes "42". Reading goes through
        /// Convert.ToInt32, which accepts either a number or a numeric string. A null token reads
        /// as 0, and a non-numeric string throws.
        /// </summary>
        public class CustomIntConverter : JsonConverter<int>
        {
            //Customization that serializes all integer numbers as strings
            public override void WriteJson(JsonWriter writer, int value, JsonSerializer serializer)
            {
                writer.WriteValue(value.ToString());
            }

            public override int ReadJson(JsonReader reader, Type objectType, int existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                return Convert.ToInt32(reader.Value);
            }
        }
    }
    #endregion

    #region LiveWind Receiver

    /// <summary>
    /// String constants used as packet ids for wind data.
    /// </summary>
    public class LiveWindPacketIDs
    {
        public const string Wind = "Wind";
        public const string ResetWind = "ResetWind";
    }
    #endregion

    #region Non-Stadium Ranking Display Buffers

/// <summary>
/// Per-heat ranking buffers for non-stadium live displays, one paging window for single
/// athletes and one for teams.  Both are reset whenever the heat or intermediate changes.
/// </summary>
public sealed class NonStadiumRankingDisplayBuffer
{
    /// <summary>
    /// The heat and intermediate ids from the previous SetIntermediate call. Comparing against them
    /// decides whether the windows are reset.
    /// </summary>
    private Guid? heatId;
    private Guid? intermediateId;

    /// <summary>
    /// Replaced on every call, even when the heat and intermediate are unchanged.
    /// </summary>
    public LiveTransponderHandlerIntermediateData Intermediate { get; private set; }
    public NonStadiumRankingDisplayWindow Single { get; } = new NonStadiumRankingDisplayWindow();
    public NonStadiumRankingDisplayWindow Team { get; } = new NonStadiumRankingDisplayWindow();
    /// <summary>
    /// Set to false while the latest team ranking is null or has duplicate keys. This lets the
    /// warning be logged once per run of unusable rankings instead of on every update.
    /// </summary>
    public bool CanBufferTeam { get; private set; } = true;

    public NonStadiumRankingDisplayWindow For(bool isTeam) => isTeam ? Team : Single;

    /// <summary>Returns true when the intermediate/heat changed and both buffers were reset.</summary>
    public bool SetIntermediate(LiveTransponderHandlerIntermediateData data)
    {
        // Lifted nullable Guid comparison. Null data gives null ids, so a change is reported only
        // if ids were stored before.
        bool changed = heatId != data?.Intermediate?.HeatId || intermediateId != data?.Intermediate?.IntermediateId;
        Intermediate = data;
        // Null data resets the windows even when nothing changed. For example, a second null call
        // in a row returns false but still clears both windows.
        if (changed || data == null)
        {
            heatId = data?.Intermediate?.HeatId;
            intermediateId = data?.Intermediate?.IntermediateId;
            Single.Reset();
            Team.Reset();
            CanBufferTeam = true;
        }
        return changed;
    }

    public void UpdateRanking(LiveTransponderHandlerIntermediateData data, bool isTeam)
    {
        // Runs first so that a heat or intermediate switch wipes the old pages before the new
        // ranking is applied.
        SetIntermediate(data);
        if (isTeam)
        {
            // Team key example: ClubId formatted as 32 hex digits without hyphens, then ":2" for
            // ClubOrder 2, so two teams from one club stay distinct. Team entries never carry a
            // photo flag.
            var entries = data?.TeamRanking?.Select(e => new NonStadiumRankingDisplayWindow.Entry(e.StateItem.ClubId.ToString("N") + ":" + e.StateItem.ClubOrder, false)).ToList();
            // The window throws ArgumentException on duplicate ids. Checking here clears the team
            // window instead, and the caller can fall back to the unbuffered ranking through
            // CanBufferTeam.
            if (entries == null || entries.Select(e => e.Id).Distinct().Count() != entries.Count)
            {
                if (CanBufferTeam)
                    GlobalListener.Instance.NotifyGlobalLog(this, "Non-stadium team display buffer requires unique ClubId/ClubOrder values; displaying the unbuffered ranking.", GlobalLogLevel.Warning);
                CanBufferTeam = false;
                Team.Reset();
            }
            else { CanBufferTeam = true; Team.UpdateRanking(entries); }
        }
        else Single.UpdateRanking(data?.SingleRanking?.Select(e => new NonStadiumRankingDisplayWindow.Entry(e.StateItem.Entry.ToString("N"), e.StateItem.Photo)));
    }

    /// <summary>
    /// Uses one hold time for both windows.
    /// </summary>
    public void Configure(int singleLines, int teamLines, bool firstEntryCountsToWindow, double holdSeconds, bool holdPhoto) =>
        Configure(singleLines, teamLines, firstEntryCountsToWindow, holdSeconds, holdSeconds, holdPhoto);

    /// <summary>Configures each display family with its own current page size and hold time.</summary>
    public void Configure(int singleLines, int teamLines, bool firstEntryCountsToWindow, double singleHoldSeconds, double teamHoldSeconds, bool holdPhoto)
    {
        Single.Configure(singleLines, firstEntryCountsToWindow, Hold(singleHoldSeconds), holdPhoto);
        // The team window never pauses on a photo finish, whatever holdPhoto says.
        Team.Configure(teamLines, firstEntryCountsToWindow, Hold(teamHoldSeconds), false);
    }

    /// <summary>
    /// NaN or infinity becomes 5 s, and negative values become 0 (-3 gives 0 s).
    /// TimeSpan.FromSeconds still throws OverflowException for finite values beyond the TimeSpan
    /// range.
    /// </summary>
    private static TimeSpan Hold(double seconds) => TimeSpan.FromSeconds(double.IsNaN(seconds) || double.IsInfinity(seconds) ? 5 : Math.Max(0, seconds));

    /// <summary>
    /// Pausing a window that is not running only brings its time accounting up to date.
    /// </summary>
    public void Pause() { Single.Pause(); Team.Pause(); }
}

    /// <summary>
    /// Competition-level paging, independent of the stadium display/WPF.
    /// Times are measured with the local clock.
    /// </summary>
    public sealed class NonStadiumRankingDisplayWindow
    {
        /// <summary>
        /// Immutable ranking row. Id must be unique within one UpdateRanking call.
        /// </summary>
        public sealed class Entry
        {
            public string Id { get; }
            public bool Photo { get; }
            public Entry(string id, bool photo = false) { Id = id; Photo = photo; }
        }

        /// <summary>
        /// Time an entry has spent on screen while the window was running, and whether it is
        /// currently flagged as a photo finish.
        /// </summary>
        private sealed class EntryState { public TimeSpan TimeShown; public bool Photo; }

        /// <summary>
        /// Clock source that returns elapsed time. It can be injected, for example for tests. By
        /// default it reads a stopwatch started in the constructor.
        /// </summary>
        private readonly Func<TimeSpan> now;
        private readonly Dictionary<string, EntryState> states = new Dictionary<string, EntryState>();
        /// <summary>
        /// ranking holds the ids in ranking order, visible holds the current page, and
        /// visibleLeader is the separately shown leader as of the last Recalculate. Every id in
        /// ranking or visible has an entry in states.
        /// </summary>
        private List<string> ranking = new List<string>();
        private List<string> visible = new List<string>();
        private string visibleLeader;
        private TimeSpan lastTime;
        /// <summary>
        /// The status Resume restores. It starts as Live after Reset and is overwritten by Pause
        /// and Start.
        /// </summary>
        private RankingDisplayStatus resumeStatus;
        /// <summary>
        /// lines is the page size and is at least 1. start is the ranking index of the first paged
        /// entry.
        /// </summary>
        private int lines = 3, start;
        /// <summary>
        /// When separateFirst is set, ranking[0] is shown apart from the page and paging starts at
        /// index 1. holdPhoto stops both timing and advancing for photo-flagged entries.
        /// </summary>
        private bool separateFirst, holdPhoto = true;
        private TimeSpan holdTime = TimeSpan.FromSeconds(5);

        public RankingDisplayStatus Status { get; private set; } = RankingDisplayStatus.NotStarted;
        /// <summary>
        /// Exclusive end index of the page, so visible covers ranking[start..MaxEntry).
        /// </summary>
        public int MaxEntry { get; private set; }
        public IReadOnlyList<string> VisibleIds => visible.AsReadOnly();
        public int Count => ranking.Count;
        /// <summary>
        /// Returns null for ids that are not in the current ranking.
        /// </summary>
        public TimeSpan? GetTimeShown(string id) => states.TryGetValue(id, out var state) ? (TimeSpan?)state.TimeShown : null;
        public event Action WindowChanged;

        public NonStadiumRankingDisplayWindow(Func<TimeSpan> clock = null)
        {
            var stopwatch = Stopwatch.StartNew();
            this.now = clock ?? (() => stopwatch.Elapsed);
            // Starting lastTime here keeps the first AccountTime from counting time from before
            // construction.
            this.lastTime = this.now();
        }

        /// <summary>
        /// 1 only when the leader is shown separately and the ranking is not empty, so an empty
        /// ranking never indexes ranking[0].
        /// </summary>
        private int First => separateFirst && ranking.Count > 0 ? 1 : 0;
        /// <summary>
        /// Only Browsing and Live count as running: they gain display time and may advance.
        /// </summary>
        private bool Running => Status == RankingDisplayStatus.Browsing || Status == RankingDisplayStatus.Live;

        public void Configure(int numLines, bool firstEntryCountsToWindow, TimeSpan hold, bool holdOnPhotofinish)
        {
            // Elapsed time is credited under the old settings first. Recalculate(start) then
            // clamps the current page to the new size.
            AccountTime(); lines = Math.Max(1, numLines); separateFirst = firstEntryCountsToWindow;
            holdTime = hold < TimeSpan.Zero ? TimeSpan.Zero : hold; holdPhoto = holdOnPhotofinish;
            Recalculate(start);
        }

        /// <summary>
        /// Returns to NotStarted without raising WindowChanged. Start must be called before any
        /// page is shown.
        /// </summary>
        public void Reset()
        {
            states.Clear(); ranking.Clear(); visible.Clear(); visibleLeader = null;
            start = MaxEntry = 0; Status = RankingDisplayStatus.NotStarted; resumeStatus = RankingDisplayStatus.Live;
            lastTime = now();
        }

        public void UpdateRanking(IEnumerable<Entry> entries)
        {
            // Credits elapsed time to the outgoing page before the ranking changes under it.
            AccountTime();
            var current = entries?.ToList() ?? new List<Entry>();
            var ids = new HashSet<string>(current.Select(e => e.Id));
            // Validation happens before any state is changed, so a rejected ranking leaves the
            // window as it was.
            if (ids.Count != current.Count) throw new ArgumentException("Ranking entries must have unique identities.", nameof(entries));
            var oldVisible = visible;
            var oldStart = start;

            // Ids that left the ranking lose their times. Ids that rejoin later start again from
            // zero.
            foreach (var id in states.Keys.Where(id => !ids.Contains(id)).ToList()) states.Remove(id);
            foreach (var entry in current)
            {
                if (!states.TryGetValue(entry.Id, out var state)) states.Add(entry.Id, state = new EntryState());
                state.Photo = entry.Photo;
            }
            ranking = current.Select(e => e.Id).ToList();
            var firstVisibleIndex = oldVisible.Where(ids.Contains).Select(id => ranking.IndexOf(id)).Where(index => index >= First).DefaultIfEmpty(-1).Min();
            Recalculate(firstVisibleIndex >= First ? firstVisibleIndex : oldStart);
        }

        /// <summary>
        /// Starts/restarts paging.  Pause/Resume preserves a still-valid set and each shown entry's time.
        /// `active=false` means the selected display is deactivated: the window is valid, but its timer does
        /// not accumulate and its photo-finish hold is not consumed.
        /// </summary>
        public void Start(RankingDisplayStartMode mode, bool active = true)
        {
            // In Resume mode a started window keeps its page and only gets its visible times
            // zeroed. When inactive it stays Paused. A window that has not started falls through
            // to a full start.
            if (mode == RankingDisplayStartMode.Resume && Status != RankingDisplayStatus.NotStarted)
            { Pause(); if (active) Resume(); else ResetVisibleTimes(); WindowChanged?.Invoke(); return; }
            bool live = mode != RankingDisplayStartMode.Browse;
            // A full start clears every entry's time, not only the visible ones.
            foreach (var state in states.Values) state.TimeShown = TimeSpan.Zero;
            lastTime = now();
            resumeStatus = live ? RankingDisplayStatus.Live : RankingDisplayStatus.Browsing;
            // Status has to be set before Recalculate, because Recalculate empties the page while
            // the window is NotStarted.
            Status = active ? resumeStatus : RankingDisplayStatus.Paused;
            // Live opens on the last page and Browse on the first. Example: 10 entries, 3 lines,
            // no separate leader: Live gives start 7 and shows indexes 7 to 9, Browse gives start
            // 0.
            Recalculate(live ? Math.Max(First, ranking.Count - lines) : First);
            WindowChanged?.Invoke();
        }

        public void Pause()
        {
            // Time up to the pause is credited before the status stops accumulation.
            AccountTime();
            if (!Running) return;
            resumeStatus = Status;
            Status = RankingDisplayStatus.Paused;
        }

        /// <summary>
        /// Only a paused window resumes. Visible entries and the leader restart their hold from
        /// zero, and the page itself is kept.
        /// </summary>
        public void Resume()
        {
            if (Status != RankingDisplayStatus.Paused) return;
            ResetVisibleTimes();
            lastTime = now();
            Status = resumeStatus;
        }

        private void ResetVisibleTimes()
        {
            // The leader is reset separately because it is not part of visible.
            foreach (var id in visible) states[id].TimeShown = TimeSpan.Zero;
            if (First == 1) states[ranking[0]].TimeShown = TimeSpan.Zero;
        }

        /// <summary>Advances the page while the first visible entry has been shown for the hold time.</summary>
        public void Tick()
        {
            AccountTime();
            bool moved = false;
            while (Running && visible.Count > 0 && MaxEntry < ranking.Count)
            {
                var state = states[visible[0]];
                // A photo-flagged top entry blocks advancing until UpdateRanking clears its flag.
                if ((holdPhoto && state.Photo) || state.TimeShown < holdTime) break;
                Recalculate(start + 1); moved = true;
            }
            if (moved) WindowChanged?.Invoke();
        }

        private void AccountTime()
        {
            // lastTime moves forward even when the window is not running, so time spent paused is
            // never credited later. A clock that goes backwards adds nothing.
            TimeSpan current = now();
            TimeSpan elapsed = current - lastTime;
            lastTime = current;
            if (!Running || elapsed <= TimeSpan.Zero) return;
            if (First == 1)
            {
                var leader = states[ranking[0]];
                if (!holdPhoto || !leader.Photo) leader.TimeShown += elapsed;
            }
            foreach (var id in visible)
            {
                var state = states[id];
                if (!holdPhoto || !state.Photo) state.TimeShown += elapsed;
            }
        }

        private void Recalculate(int anchor)
        {
            if (Status == RankingDisplayStatus.NotStarted)
            {
                start = First;
                MaxEntry = 0;
                visible = new List<string>();
                return;
            }
            start = Math.Max(First, Math.Min(anchor, Math.Max(First, ranking.Count - lines)));
            MaxEntry = Math.Min(ranking.Count, start + lines);
            var next = ranking.Skip(start).Take(MaxEntry - start).ToList();
            var previousVisible = new HashSet<string>(visible);
            // Includes the previous leader, so an entry moving between the leader slot and the
            // page keeps its time.
            if (visibleLeader != null) previousVisible.Add(visibleLeader);

            string leader = First == 1 ? ranking[0] : null;
            foreach (var id in next.Where(id => !previousVisible.Contains(id))) states[id].TimeShown = TimeSpan.Zero;
            if (leader != null && !previousVisible.Contains(leader)) states[leader].TimeShown = TimeSpan.Zero;
            visibleLeader = leader; visible = next;
            // Reaching the end of the ranking turns Browsing into Live. For a paused window it
            // changes only the status to restore on resume.
            if (MaxEntry == ranking.Count)
            {
                if (Running) Status = RankingDisplayStatus.Live;
                else if (Status == RankingDisplayStatus.Paused) resumeStatus = RankingDisplayStatus.Live;
            }
        }
    }
    #endregion
}

namespace norririo.competition.SelleLixLink
{
    /// <summary>
    /// Sets the inherited Events list to an empty list, so callers can add to it without a null
    /// check.
    /// </summary>
    public class LiveCompetition : norririo.resources.Dto.LiveResultsLink.LiveCompetitionBase
    {
        public LiveCompetition()
        {
            Events = new List<norririo.resources.Dto.LiveResultsLink.LiveStartlistBase>();
        }
    }
}
