/*
 * Stores one points value tied to entries through three nullable Guid references.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonMultiPoint : NetworkJsonEntity
    {
        public Guid? MultiEntryId { get; set; }
        public Guid? SingleEntryId { get; set; }
        public Guid? MultiEntryChildId { get; set; }
        /// <summary>
        /// Not nullable, so a missing value reads as 0 and cannot be told apart from a real zero.
        /// </summary>
        public double Points { get; set; }
    }
}
