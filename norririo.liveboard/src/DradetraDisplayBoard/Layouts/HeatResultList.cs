namespace norririo.liveboard.DradetraDisplayBoard.Layouts
{
    /// <summary>Result list of a heat group (rank, result, qualification, records).</summary>
    public class HeatResultList : HeatListLayout
    {
        public HeatResultList(IDisplayBoardFeedHost host) : base(host, "HeatResultList")
        {
        }

        protected override string[] Columns => new[] { "Rank", "Result", "Qualification", "IRM", "Reaction", "Class", "Record", "Medal" };
    }
}
