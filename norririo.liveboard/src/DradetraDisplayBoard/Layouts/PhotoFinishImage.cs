using DisplayBoard.Client;
using norririo.competition;

namespace norririo.liveboard.DradetraDisplayBoard.Layouts
{
    /// <summary>Shows the photo-finish image of a heat group (the image path as the layout's image source).</summary>
    public class PhotoFinishImage : DisplayBoardClientLayout
    {
        private readonly IDisplayBoardFeedHost _host;

        public HeatGroup HG { get; private set; }

        public PhotoFinishImage(IDisplayBoardFeedHost host) : base("PhotoFinishImage")
        {
            _host = host;
        }

        public void Show(HeatGroup hg, string imagePath)
        {
            HG = hg;
            TransactionBegin();
            LoadAll();
            SetText("Title", hg?.ToString() ?? "");
            SetProperty("Image", "Source", imagePath);
            _host.ShowLayout(this);
            TransactionEnd();
        }
    }
}
