/*
 * A named fee item of a competition with a value and item type; a missing Value reads as 0.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonFeeItem : NetworkJsonEntity
    {
        public double Value { get; set; }
        public string Name { get; set; }
        public FeeItemType FeeItemType { get; set; }
        public Guid? Competition { get; set; }
    }
}
