/*
 * One height within a heat group; unlike most records here, it holds its Results as objects
 * instead of Guid IDs.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonHeight : NetworkJsonEntity
    {
        public List<NetworkJsonResult> Results { get; set; }
        public Guid? HeatgroupID { get; set; }
        public decimal? Value { get; set; }
        public int? Order { get; set; }
        public bool? IsJumpOff { get; set; }
    }
}
