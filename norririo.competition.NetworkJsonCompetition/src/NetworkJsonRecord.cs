/*
 * Holds one record as self-contained values: competitor, event, place, date, environment, gender
 * and value. Optional Guids tie it to a competition and to a multi or single entry.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRecord : NetworkJsonEntity
    {
        public string ClassShort { get; set; }
        public string Code { get; set; }
        public string CompetitorFirstName { get; set; }
        public string CompetitorLastName { get; set; }
        public string CompetitorNation { get; set; }
        /// <summary>
        /// CompetitorYob, Date and Value are not nullable, so missing data shows up as 0 or
        /// DateTime.MinValue instead of null.
        /// </summary>
        public int CompetitorYob { get; set; }
        public DateTime Date { get; set; }
        public CompetitionEnvironment Environment { get; set; }
        public string EventShort { get; set; }
        public string EventShortInternational { get; set; }
        public Gender Gender { get; set; }
        public string LocationTown { get; set; }
        public string LocationNation { get; set; }
        public string TypeValue { get; set; }
        public double Value { get; set; }
        /// <summary>
        /// Wind is a nullable decimal, while Value is a plain double.
        /// </summary>
        public decimal? Wind { get; set; }
        public Guid? CompetitionID { get; set; }
        public Guid? MultiEntryId { get; set; }
        public Guid? SingleEntryId { get; set; }
    }
}
