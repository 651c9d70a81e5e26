/*
 * Holds one result value for the entry referenced by EntryID, with optional height, wind,
 * resolution, order and type.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonResult : NetworkJsonEntity
    {
        public Guid? EntryID { get; set; }
        public Guid? HeightID { get; set; }
        public double? Value { get; set; }
        /// <summary>
        /// Plain string; this class does not check its format.
        /// </summary>
        public string Highjumptries { get; set; }
        public int? Resolution { get; set; }
        public int? Order { get; set; }
        public decimal? Wind { get; set; }
        public ResultType? Type { get; set; }
    }
}
