using SyvotoStructure.Enums;
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace SyvotoStructure
{
    /// <summary>
    /// This Object handles all deeper-level performances of disciplines, such as Combined Events, Team competitions or relays.
    /// It only has informational value, because perfomances and sub-performances are in the same table and won't be transmitted seperately
    /// </summary>
    public class SyvotoSubPerformance
    {



        /// <summary>
        /// Instatioantion of a child-arrangement that connects directly to a <see cref="SyvotoEntry"/> to be able to describe the subentries that belong to the parent entry.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("ID of Entry who participates in the parent entry with some performance. E.g. Team or Combined")]
        [CanBeNull]
        public string ChildEntryId { get; set; }

        /// <summary>
        /// Instatioantion of a child-arrangement that connects directly to a <see cref="SyvotoCompetitor"/> to be able to describe the subentries that belong to the parent entry.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("ID of Competitor who participates in the parent entry, but has no explcit entry. E.g. Relaymembers. If ChildEntryId is present, this is normally not needed")]
        [CanBeNull]
        public string ChildCompetitorId { get; set; }



        /// <summary>
        /// Number/Position of Performance within Performance, important for relays
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Order of appearance of this SubPerformance. E.g. Order of Relaymembers inside a relay. Start with 1")]
        public int? Order { get; set; }



        /// <summary>
        /// Timestamp of Performance (ISO Format: hh:mm:ss.ffff)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Value in ISO TimeSpan Format: hh:mm:ss.ffff. For endurance runs, this is brutto-time. This is supplied to the parent entry. E.g. Endurance-Team")]
        public TimeSpan? TimePerformance { get; set; }

        /// <summary>
        /// Netto-Timestamp of Performance (ISO Format: hh:mm:ss.ffff)
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Netto-Value in ISO TimeSpan Format: hh:mm:ss.ffff.")]
        public TimeSpan? NettoTimePerformance { get; set; }


        /// <summary>
        /// Score Value used for multi events 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Value in points that are supplied to the parent entry. E.g. Combined or Team")]
        public decimal? PointsPerformance { get; set; }

        /// <summary>
        /// Indicator if score value was part of official result calculation or not 
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [Description("Indicated if this subperformance finally participated in the entry. (E.g. Scratchresults will get 'false')")]
        [DefaultValue(true)]
        public bool? IsParticipating { get; set; }


        /// <summary>
        /// Value of this performance, preformatted for output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Value of this performance, preformatted for output.")]
        public string FormattedPerformance { get; set; }
        
    }


}
