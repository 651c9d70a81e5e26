/*
 * Payment of one extra fee for an entry; single and multi entry IDs are both nullable and neither
 * is required.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonEntryExtraFee : NetworkJsonEntity
    {
        public Guid? SingleEntryID { get; set; }

        public Guid? MultiEntryID { get; set; }

        public Guid? ExtraFeeID { get; set; }

        public decimal AmountPayed { get; set; }

        public bool IsPayed { get; set; }
    }
}
