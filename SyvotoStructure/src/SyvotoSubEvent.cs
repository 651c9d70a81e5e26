using System.ComponentModel;
using SyvotoStructure.Enums;
using Newtonsoft.Json;

namespace SyvotoStructure
{
    /// <summary>
    /// Links a parent event to exactly one child event through ChildEventId, with Order starting at
    /// 1. Multi-events have several child events, so they do not fit this one-to-one shape.
    /// </summary>
    public class SyvotoSubEvent
    {
        /// <summary>
        /// ID inside Document or Database.  
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// ID of Child (e.g. when this is a event for a heat, insert the id of the corresponding event. But be sure that this is a 1:1 relation. This will not work for multi-events since they have multiple child-events.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("ID reference to child Event")]
        [CanBeNull]
        public string ChildEventId { get; set; }

        /// <summary>
        /// Order of appearance of this SubEvent
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]

        [Description("Order of appearance of this SubEvent. Start with 1")]
        public int? Order { get; set; }

    }
}
