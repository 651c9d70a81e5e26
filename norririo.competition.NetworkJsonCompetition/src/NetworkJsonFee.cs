/*
 * A fee of a given type and value attached to one events-class record by its Guid.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonFee : NetworkJsonEntity
    {
        public Guid? EventsClassID { get; set; }

        public FeeType? FeeType { get; set; }

        public double? Value { get; set; }
    }
}
