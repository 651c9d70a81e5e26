/*
 * Records what a competitor paid for one fee item, with an amount and a paid flag.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetitorFeeItem : NetworkJsonEntity
    {
        public Guid? CompetitorID { get; set; }

        public Guid? FeeItemID { get; set; }

        public decimal AmountPayed { set; get; }

        public bool IsPayed { set; get; }
    }
}
