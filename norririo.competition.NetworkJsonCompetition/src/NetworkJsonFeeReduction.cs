using System;


namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Reduction rule for a number of entries; both a percentage and an absolute amount are
    /// carried, and how they combine is left to the reader.
    /// </summary>
    public class NetworkJsonFeeReduction : NetworkJsonEntity
    {
        ///   ID of the competition in which the competition is used
        public Guid? CompetitionID { get; set; }
        /// <summary>
        /// Whole numbers, 0 when absent.
        /// </summary>
        public int EntryCount { get; set; }
        public int Percentage { get; set; }
        /// <summary>
        /// Decimal for an exact money amount.
        /// </summary>
        public decimal Absolute { get; set; }
    }
}
