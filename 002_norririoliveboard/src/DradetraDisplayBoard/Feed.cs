using System.ComponentModel;
using DisplayBoard.Client;
using norririo.competition;
using norririo.liveboard.LiveBoardData;

namespace norririo.liveboard.DradetraDisplayBoard
{
    /// <summary>
    /// A display board (the live board's default mode): the same DisplayBoard client layouts as the
    /// streaming-graphics feed, sent to one board channel. A board has no preview, so every layout
    /// goes on air directly. Reaction times, live heat results and top results, which the streaming
    /// feed leaves to the board, are list layouts here.
    /// </summary>
    public class Feed : DradetraStreamingGraphics.Feed, IFeed
    {
        public FeedSetting BoardSetting { get; }

        public Feed(ISynchronizeInvoke sync, FeedSetting setting, DisplayBehaviour behaviour, TvBehaviour tvBehaviour)
            : base(sync, ToClientSettings(setting), behaviour, tvBehaviour)
        {
            BoardSetting = setting;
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

        public new bool ShowLiveHeatResults(LiveBoardListDto dto) => ShowList(dto, "LiveHeatResults", "Rank", "Result", "Position", "Qualification", "IRM");
        public new bool UpdateLiveHeatResults(LiveBoardListDto dto) => UpdateList(dto, "Rank", "Result", "Position", "Qualification", "IRM");

        public new bool ShowTopResults(LiveBoardListDto dto) => ShowList(dto, "TopResults", "Rank", "Result", "Class", "Record");

        private DisplayBoardClientLayout _listLayout;
        private HeatGroup _listHeatGroup;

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
            _listLayout = layout;
            _listHeatGroup = dto.HeatGroup;
            return false;
        }

        /// <summary>Refreshes the list on air when it shows the same heat group.</summary>
        private bool UpdateList(LiveBoardListDto dto, params string[] columns)
        {
            if (_listLayout == null || OutputLayout != _listLayout || dto.HeatGroup != _listHeatGroup)
                return false;
            _listLayout.TransactionBegin();
            FillList(_listLayout, dto, columns);
            _listLayout.TransactionEnd();
            return true;
        }

        private bool NextPage(HeatGroup hg)
        {
            if (_listLayout == null || OutputLayout != _listLayout || hg != _listHeatGroup)
                return false;
            _listLayout.CallMethodOutput("List", "NextPage");
            return false;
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
