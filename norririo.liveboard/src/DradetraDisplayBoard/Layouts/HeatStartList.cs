namespace norririo.liveboard.DradetraDisplayBoard.Layouts
{
    /// <summary>Start list of a heat group (lane or position, competitor, bests).</summary>
    public class HeatStartList : HeatListLayout
    {
        public HeatStartList(IDisplayBoardFeedHost host) : base(host, "HeatStartList")
        {
        }

        protected override string[] Columns => new[] { "Position", "Class", "SB", "SBLabel", "PB", "PBLabel", "Record" };
    }
}
