/*
 * An extra fee amount tied by optional Guids to a fee item, class, event, alternative evaluation
 * and competition; any of them may be null.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonExtraFee : NetworkJsonEntity
    {
        public double Value { get; set; }
        public Guid? FeeItem { get; set; }
        public Guid? Class { get; set; }
        public Guid? Event { get; set; }
        public Guid? AlternativeEvaluation { get; set; }
        public Guid? Competition { get; set; }
    }
}
