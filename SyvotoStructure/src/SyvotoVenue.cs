/*
 * Describes a venue as a JSON data object with its name, lane counts, address, contact and
 * identifiers; the nested address and person objects are serialized inline, and null members are
 * omitted.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace SyvotoStructure
{
    public class SyvotoVenue
    {
        /// <summary>
        /// ID inside Document or Database
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of venue")]
        public string Name { get; set; }

        /// <summary>
        /// Nullable so an unknown lane count is left out instead of being sent as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Number of sprintlanes for this venue")]
        public int? Sprintlanes { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Number of roundlanes for this venue")]
        public int? Roundlanes { get; set; }

        /// <summary>
        /// Nested object; when it is null, the whole address key is left out of the output.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Address of this venue")]
        [CanBeNull]
        public SyvotoAddress Address { get; set; }

        /// <summary>
        /// Nullable so the key is only written when a GUID is known.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Inter/National GUID of this venue")]
        public Guid? NationalVenueGuid { get; set; }

        /// <summary>
        /// Reuses SyvotoPerson, so the contact carries the same optional fields.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Main contact of this venue (e.g. Janitor)")]
        [CanBeNull]
        public SyvotoPerson MainContact { get; set; }

        /// <summary>
        /// With DefaultValueHandling.Ignore and a default of null, the key is skipped when unset,
        /// in line with the null handling.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [Description("World Athletics ID of Venue")]
        [CanBeNull]
        [DefaultValue(null)]
        public string _WA_Id { get; set; }
    }
}
