namespace norririo.UI
{
    /// <summary>
    /// One lane row of the lane block screen: whether the lane is blocked for single, double and
    /// hurdle use (sprint rows use only Single and Hurdle).
    /// </summary>
    public class LaneBlockItem
    {
        public int Lane { get; set; }
        public bool Single { get; set; }
        public bool Double { get; set; }
        public bool Hurdle { get; set; }
    }
}
