using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DisplayBoard.Client;
using DisplayBoard.Communication;
using MoreLinq;
using norririo.competition;
using norririo.competition.ExternalDevices.DisplayOutput;
using norririo.liveboard.LiveBoardData;
using norririo.liveboard.LorvelioGS2;
using norririo.resources.Enums;
using norririo.resources.Language;

namespace norririo.liveboard.DradetraDisplayBoard
{
    /// <summary>
    /// A display board (the live board's default mode): the same DisplayBoard client layouts as the
    /// streaming-graphics feed, sent to one board channel. A board has no preview, so every layout
    /// goes on air directly. Reaction times, live heat results and top results, which the streaming
    /// feed leaves to the board, are list layouts here, and so are titles, records, victory and
    /// card inserts and the paging of round results, schedule and medal standing. The board mode
    /// needs no licence module (LiveBoardMode), so the streaming feed's layout-package check is
    /// not put on its clients.
    /// </summary>
    public class Feed : DradetraStreamingGraphics.Feed, IFeed
    {
        public FeedSetting BoardSetting { get; }

        public Feed(ISynchronizeInvoke sync, FeedSetting setting, DisplayBehaviour behaviour, TvBehaviour tvBehaviour)
            : base(sync, ToClientSettings(setting), behaviour, tvBehaviour)
        {
            BoardSetting = setting;
            Preview.CanSendLayoutCommand = null;
            Output1.CanSendLayoutCommand = null;
            Output2.CanSendLayoutCommand = null;
        }

        /// <summary>Reads the board's IP, port and channel as they stand now, so edits in the feed settings apply at the next connect.</summary>
        public new void Connect()
        {
            Settings = ToClientSettings(BoardSetting);
            base.Connect();
        }

        private static DradetraStreamingGraphics.FeedSetting ToClientSettings(FeedSetting setting)
        {
            return new DradetraStreamingGraphics.FeedSetting
            {
                IsActive = setting.IsActive,
                ShowDirectly = true,
                // No preview and no second output: a blank IP is never connected.
                Preview = new DradetraStreamingGraphics.FeedClientSetting(),
                Output1 = new DradetraStreamingGraphics.FeedClientSetting { IP = setting.IP, Port = setting.Port, ChannelID = setting.ChannelID },
                Output2 = new DradetraStreamingGraphics.FeedClientSetting()
            };
        }

        public new bool ShowReactionTimes(LiveBoardListDto dto) => ShowList(dto, "ReactionTimes", "Rank", "Reaction", "Position");
        public new bool UpdateReactionTimes(LiveBoardListDto dto) => UpdateList(dto, "Rank", "Reaction", "Position");
        public new bool ShowReactionTimesNext(HeatGroup hg) => NextPage(hg);

        /// <summary>Preview and output hold the same layout on a board, so Next pages the start list or heat results once, on air.</summary>
        public new bool ShowStartlistNext(HeatGroup hg) => OutputLayout is Layouts.HeatStartList ol && ol.ShowNext(hg);
        public new bool ShowHeatResultsNext(HeatGroup hg) => OutputLayout is Layouts.HeatResultList ol && ol.ShowNext(hg);

        public new bool ShowLiveHeatResults(LiveBoardListDto dto) => ShowList(dto, "LiveHeatResults", "Rank", "Result", "Position", "Qualification", "IRM");
        public new bool UpdateLiveHeatResults(LiveBoardListDto dto) => UpdateList(dto, "Rank", "Result", "Position", "Qualification", "IRM");

        public new bool ShowTopResults(LiveBoardListDto dto) => ShowList(dto, "TopResults", "Rank", "Result", "Class", "Record");

        public new bool ShowRoundResults(LiveBoardListDto dto)
        {
            base.ShowRoundResults(dto);
            return Remember(Tuple.Create(dto.Round, dto.ClassOnly), dto.Rows.Count);
        }
        public new bool ShowRoundResultsNext(Round round, Class classOnly) => NextPage(Tuple.Create(round, classOnly));

        /// <summary>The schedule is told apart by competition and its caption, the formatted day or the session name.</summary>
        public new bool ShowSchedule(LiveBoardListDto dto)
        {
            base.ShowSchedule(dto);
            return Remember(Tuple.Create(dto.Competition, dto.GetText("SessionName")), dto.Rows.Count);
        }
        public new bool ShowScheduleNext(Competition competition, DateTime date) => NextPage(Tuple.Create(competition, DisplayHelper.GetDateFormatted(competition, date)));
        public new bool ShowScheduleNext(Competition competition, Session session) => NextPage(Tuple.Create(competition, session?.Name));

        public new bool ShowMedalStanding(LiveBoardListDto dto)
        {
            base.ShowMedalStanding(dto);
            return Remember(dto.Competition, dto.Rows.Count);
        }
        public new bool ShowMedalStandingNext(Competition competition) => NextPage(competition);

        /// <summary>
        /// The records of the round, one row each (as of the heat's start when a heat is given);
        /// nothing is shown when there are none.
        /// </summary>
        public new bool ShowRecordsList(HeatGroup hg, Round round)
        {
            if (round == null)
                return false;
            var records = (hg != null ? round.GetRecordsList(hg.StartDateTime, RecordTrackCaller.Gfx, false) : round.GetRecordsList(true, RecordTrackCaller.Gfx, false))
                .DistinctBy(r => r.Code).ToList();
            if (records.Count == 0)
                return false;

            var data = new ListData();
            foreach (var column in new[] { "Record", "Name", "Nation", "Value" })
                data.Table.Columns.Add(column, typeof(string));
            foreach (var record in records)
            {
                DataRow row = data.Table.NewRow();
                row["Record"] = record.ResolverTracker.PrintCode;
                row["Name"] = record.CompetitorFirstName + " " + (Behaviour.ShowListLastNameInUpper ? record.CompetitorLastName?.ToUpper() : record.CompetitorLastName);
                row["Nation"] = record.CompetitorNation?.Trim();
                row["Value"] = DisplayHelper.FormartValue(record.OutputValue(round.Event.ValueFormat), true);
                data.Table.Rows.Add(row);
            }

            var layout = new DisplayBoardClientLayout("RecordsList") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();
            layout.SetText("Header1", round.Event.DetailName);
            layout.SetText("ListTitle", DisplayLanguage.Instance.ListTitleRecords);
            PrepareListLayout(layout);
            layout.SetProperty("List", "Data", data);
            ShowLayout(layout);
            layout.TransactionEnd();
            return Remember(Tuple.Create(hg, round), records.Count);
        }

        public new void ShowEventTitle(Round round)
        {
            if (round?.Event == null) return;
            ShowTitle("EventTitle", DisplayHelper.GetSingleEventName(null, round, null, false, round.Event.HasNoParent));
        }

        public new void ShowEventTitle(HeatGroup hg)
        {
            if (hg == null) return;
            ShowTitle("EventTitle", DisplayHelper.GetSingleEventName(hg, hg.Round, null, false, true, Behaviour.ShowListHeatNameWithCount));
        }

        /// <summary>Award-ceremony title of a podium place (ranks 1 to 3 only).</summary>
        public new void ShowVictoryTitle(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            if (round == null || lesh == null || lesh.SelectedRank < 1 || lesh.SelectedRank > 3) return;
            ShowTitle("VictoryTitle", LorvelioHelper.GetNameEventSingleLine(round, lesh, classOnly) + " - " + DisplayLanguage.Instance.TitleAwardCeremony);
        }

        private void ShowTitle(string layoutName, string title)
        {
            var layout = new DisplayBoardClientLayout(layoutName) { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();
            layout.SetText("Title", title);
            ShowLayout(layout);
            layout.TransactionEnd();
        }

        /// <summary>Name, result and medal of a podium place (ranks 1 to 3 only).</summary>
        public new void ShowNameVictory(Round round, LiveEntrySelectionHelper lesh, Class classOnly)
        {
            if (round == null || lesh == null || lesh.SelectedRank < 1 || lesh.SelectedRank > 3) return;
            var layout = new DisplayBoardClientLayout("NameVictory") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();
            FillNameResult(layout, lesh.Entry, round, lesh, classOnly, false);
            layout.SetText("Medal", new[] { "Gold", "Silver", "Bronze" }[lesh.SelectedRank - 1]);
            ShowLayout(layout);
            layout.TransactionEnd();
        }

        /// <summary>The competitor's name with the card shown to them (none clears it).</summary>
        public new void ShowCard(Entry entry, CardType card)
        {
            if (entry?.Competitor == null) return;
            var layout = new DisplayBoardClientLayout("Name") { Previews = Previews, Outputs = Outputs };
            layout.TransactionBegin();
            layout.LoadAll();
            SetCompetitorName(layout, entry.Competitor);
            layout.SetText("Card", card == CardType.None ? "" : card.ToString());
            layout.SetProperty("HasCard", "Value", card != CardType.None);
            ShowLayout(layout);
            layout.TransactionEnd();
        }

        private DisplayBoardClientLayout _listLayout;
        private object _listKey;

        private bool ShowList(LiveBoardListDto dto, string defaultLayoutName, params string[] columns)
        {
            var layout = new DisplayBoardClientLayout(string.IsNullOrWhiteSpace(dto.LayoutName) ? defaultLayoutName : dto.LayoutName)
            {
                Previews = Previews,
                Outputs = Outputs
            };
            layout.TransactionBegin();
            layout.LoadAll();
            FillList(layout, dto, columns);
            PrepareListLayout(layout);
            ShowLayout(layout);
            layout.TransactionEnd();
            return Remember(dto.HeatGroup, dto.Rows.Count);
        }

        /// <summary>Refreshes the list on air when it shows the same heat group.</summary>
        private bool UpdateList(LiveBoardListDto dto, params string[] columns)
        {
            if (_listLayout == null || OutputLayout != _listLayout || !Equals(dto.HeatGroup, _listKey))
                return false;
            _listLayout.TransactionBegin();
            FillList(_listLayout, dto, columns);
            _listLayout.TransactionEnd();
            return true;
        }

        /// <summary>
        /// Remembers the list layout just put on air and what it shows (heat group, round and
        /// class, competition and day or session), so a later Next pages that list only. Returns
        /// whether the list has rows: the board, not the feed, knows its page size.
        /// </summary>
        private bool Remember(object key, int rows)
        {
            _listLayout = OutputLayout;
            _listKey = key;
            return rows > 0;
        }

        /// <summary>Turns the page of the list on air when it still shows the same thing; returns whether more pages follow.</summary>
        private bool NextPage(object key)
        {
            if (_listLayout == null || OutputLayout != _listLayout || !Equals(key, _listKey))
                return false;
            _listLayout.CallMethodOutput("List", "NextPage");
            return HasNextPage();
        }

        /// <summary>The page count the board last reported for its channel.</summary>
        private bool HasNextPage()
        {
            var pagination = Output1.LastPaginationInfo;
            return pagination != null && pagination.TotalPages > 1 && pagination.CurrentPage < pagination.TotalPages;
        }

        private static void FillList(DisplayBoardClientLayout layout, LiveBoardListDto dto, string[] columns)
        {
            DisplayBoardHelper.SetTexts(layout, dto,
                "Header1", "Header2", "ListTitle", "ListTitleWithDate", "SessionName", "EventNameWithClass", "EventTitle",
                "EventDisplayName", "EventDisplayNameLong", "EventDisplayNameShort",
                "RoundDisplayName", "RoundDisplayNameLong", "RoundDisplayNameShort");
            DisplayBoardHelper.SetRecords(layout, dto);
            layout.SetProperty("List", "Data", DisplayBoardHelper.ToCompetitorListData(dto, columns));
        }
    }
}
