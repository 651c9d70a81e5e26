using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace SyvotoStructure
{
    /// <summary>
    /// This is a timeslot for something to begin at. This could be a time for a heat to begin, or a time for a group to meet at another point. Competitors could assign themselves to some for "moving-up". 
    /// </summary>
    public class SyvotoTimeslot
    {

        /// <summary>
        /// ID inside Document or Database
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// Name or meaning of this timeslot
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Freetext name of this timeslot, in local language. If omitted the system should use the time of this slot")]
        public string Name { get; set; }

        /// <summary>
        /// DateTime when siggested to be start or at a certain point of job
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("DateTime of this Slot.")]
        public DateTime? Start { get; set; }
    }
}
