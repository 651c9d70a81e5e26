using Newtonsoft.Json;
using System;

using System.ComponentModel;
using SyvotoStructure.Enums;

namespace SyvotoStructure
{
    /// <summary>
    /// Each kind of Performance of a Competitor inside an Event. This can be one attempt of a long jump or a multi event or a relay    
    /// </summary>
    public class SyvotoPerformance
    {
        /// <summary>
        /// Dradetra Object Identifier, globally unique
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Dradetra Object Identifier, globally unique")]
        [CanBeNull]
        public Guid? _Dradetra_Guid { get; set; }

        /// <summary>
        /// ID inside Document or Database 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// Timestamp of the current Performance-Score value. Use this only if a real time was measured.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Value of this timed performance in ISO TimeSpan Format: hh:mm:ss.ffff. For endurance runs, this is brutto-time")]
        public TimeSpan? TimePerformance { get; set; }

        /// <summary>
        /// Current Performance score of the current attempt (Length, Height, Points) 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Value of this performance in meters (height or distance). Use NULL or omit if no performance (x or -).")]
        public decimal? DistancePerformance { get; set; }

        /// <summary>
        /// Points Cummulation of multiple sub-performances (multis, relays)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Value of this performance in points")]
        public decimal? PointsPerformance { get; set; }

        /// <summary>
        /// Value of this performance, preformatted for output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Value of this performance, preformatted for output.")]
        public string FormattedPerformance { get; set; }

        /// <summary>
        /// Wind Value for this attempt (can be negative). 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Wind for this performance. Use 0.0 if no wind, but measured. Use NULL if not measured or not applicable")]
        public decimal? Wind { get; set; }

        /// <summary>
        /// Indicator if this result was current by Handtime, only relevant for timed events (sprint, run)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(false)]
        [Description("If this performance was captured by handtime-device, set to true. If omitted, will be treated as false")]
        public bool? Handtime { get; set; }

        /// <summary>
        /// Timestamp of the Netto-Time of current Performance (only available for TDR - Timed endurance races)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Netto Value of this timed performance in ISO TimeSpan Format: hh:mm:ss.ffff")]
        public TimeSpan? NettoTimePerformance { get; set; }

        /// <summary>
        /// Detail on this result (e.g. XXO for vertical jumps, x or - for invalid attempts)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("The detail on this result. In case of vertical jump it could be like XXO. For throws or horizontal jumps send x or - if Value is null. Can consist of X,x,O,o,-,r")]
        public string Detail { get; set; }

        /// <summary>
        /// Number of Attempt
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Number of this attempt. Begin with 1")]
        public int? Attempt { get; set; }

        /// <summary>
        /// TRUE when result for attempt is current best overall result
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        [DefaultValue(false)]
        [Description("Indication if this attempt was the best for the competitor. This is normally the highest result for this heat or round")]
        public bool? IsBest { get; set; }

        /// <summary>
        /// TRUE means that this result was used for ranking (e.g. for long jump the best mano)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        [DefaultValue(false)]
        [Description("Indication if this attempt was the one who is in charge for the rank of the competitor. This is normally the final result for this heat or round")]
        public bool? IsRanking { get; set; }

        /// <summary>
        /// Reaction Time measured by SIS
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("The reaction time from the SIS. (E.g. 0.123)")]
        public decimal? Reaction { get; set; }

        /// <summary>
        /// TRUE when result is from a jumpoff (e.g. High jump)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        [DefaultValue(false)]
        [Description("If this Attempt was part of a jump-off, only applies to vertical jumps")]
        public bool? JumpOff { get; set; }

        /// <summary>
        /// Date and time when this performance was captured.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]

        [DefaultValue(null)]
        [Description("Date and Time when this performance was captured")]
        public DateTime? PerformanceDateTime { get; set; }
    }
}
