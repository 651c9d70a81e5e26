namespace norririo.competition
{
    public partial class SingleEntry
    {
        /// <summary>
        /// The points this entry scored for a combined/team entry (as stored on the link by
        /// getMultiPoints); the name the print and team code use.
        /// </summary>
        public double MultiPoints(MultiEntry parent) => MultiPointsValue(parent);
    }
}
