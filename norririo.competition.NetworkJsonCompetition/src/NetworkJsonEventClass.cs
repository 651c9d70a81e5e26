using System;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Per event settings for one class: result bounds, minimum value and implement data.
    /// </summary>
    public class NetworkJsonEventClass : NetworkJsonEntity
    {
        public Guid? CompetitionID { get; set; }

        /// <summary>
        /// ID of the event in which the class is used
        /// </summary>
        public Guid? EventID { get; set; }

        /// <summary>
        /// ID of the class (male U21, female U23, etc)
        /// </summary>
        public Guid? ClassID { get; set; }

        /// <summary>
        /// beste Zeit
        /// </summary>
        public double? Best { get; set; }

        /// <summary>
        /// schlechteste Zeit
        /// </summary>
        public double? Worst { get; set; }

        /// <summary>
        /// Minimum value for official participation
        /// </summary>
        public double? MinValue { get; set; }

        /// <summary>
        /// Decimal keeps implement weight and height exact; nullable for "not applicable".
        /// </summary>
        public decimal? Weight { get; set; }

        public decimal? Height { get; set; }

        /// <summary>
        /// Nullable, so "not set" differs from "no wind measurement".
        /// </summary>
        public bool? Wind { get; set; }
    }
}
