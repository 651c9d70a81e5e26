using System.Linq;
using DisplayBoard.Client;
using norririo.competition;
using norririo.liveboard.LiveBoardData;

namespace norririo.liveboard.DradetraDisplayBoard.Layouts
{
    /// <summary>
    /// A list layout of one heat group (start list, results): the list is filled from the DTO,
    /// prepared as a manual list by the host (the operator turns the pages) and shown through the
    /// host. HG remembers the heat so the feed can update or page the list it shows.
    /// </summary>
    public abstract class HeatListLayout : DisplayBoardClientLayout
    {
        protected IDisplayBoardFeedHost Host { get; }

        public HeatGroup HG { get; protected set; }

        protected HeatListLayout(IDisplayBoardFeedHost host, string filename) : base(filename)
        {
            Host = host;
        }

        /// <summary>The row columns of the list besides the competitor columns.</summary>
        protected abstract string[] Columns { get; }

        /// <summary>Shows the list and returns whether it has rows: the board, not the feed, knows its page size.</summary>
        public bool Show(LiveBoardListDto dto)
        {
            HG = dto.HeatGroup;
            if (!string.IsNullOrWhiteSpace(dto.LayoutName))
                FileName = dto.LayoutName;
            TransactionBegin();
            LoadAll();
            Fill(dto);
            Host.PrepareListLayout(this);
            Host.ShowLayout(this);
            TransactionEnd();
            return dto.Rows.Count > 0;
        }

        /// <summary>Refreshes texts and rows of the list already shown for the same heat group.</summary>
        public bool Update(LiveBoardListDto dto)
        {
            if (dto == null || dto.HeatGroup != HG)
                return false;
            TransactionBegin();
            Fill(dto);
            TransactionEnd();
            return true;
        }

        /// <summary>Turns the page on the side the list is shown on and returns whether more pages follow.</summary>
        public bool ShowNext(HeatGroup hg)
        {
            if (hg != HG)
                return false;
            if (IsShown)
                CallMethodOutput("List", "NextPage");
            else
                CallMethodPreview("List", "NextPage");
            return HasNextPage();
        }

        protected virtual void Fill(LiveBoardListDto dto)
        {
            DisplayBoardHelper.SetTexts(this, dto,
                "Header1", "Header2", "ListTitle", "ListTitleWithDate", "SessionName", "EventNameWithClass", "EventTitle",
                "EventDisplayName", "EventDisplayNameLong", "EventDisplayNameShort",
                "RoundDisplayName", "RoundDisplayNameLong", "RoundDisplayNameShort",
                "HeatGroupDisplayName", "HeatGroupDisplayNameLong", "HeatGroupDisplayNameShort");
            DisplayBoardHelper.SetRecords(this, dto);
            SetProperty("List", "Data", DisplayBoardHelper.ToCompetitorListData(dto, Columns));
        }

        private bool HasNextPage()
        {
            var client = (IsShown ? Outputs : Previews)?.FirstOrDefault(c => c?.LastPaginationInfo != null);
            var pagination = client?.LastPaginationInfo;
            return pagination != null && pagination.TotalPages > 1 && pagination.CurrentPage < pagination.TotalPages;
        }
    }
}
