/*
 * Describes one guide linked to a single entry by SingleEntryId, with name, bib, nation and
 * birth-year fields.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonParaGuide : NetworkJsonEntity
    {
        public Guid? SingleEntryId { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Bib { get; set; }
        public string Nation { get; set; }
        public int? Yob { get; set; }
        /// <summary>
        /// Plain int, so an unset order reads as 0.
        /// </summary>
        public int Order { get; set; }
    }
}
