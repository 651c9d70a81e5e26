/*
 * Holds one postal address with optional GPS coordinates as a plain data object for JSON through
 * Newtonsoft.Json. Every property is optional and is left out of the output while null, so an
 * address with only Town set serializes to a one-member object.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace SyvotoStructure
{
    public class SyvotoAddress
    {
        /// <summary>
        /// Ignore drops the member from written JSON while it is null. When reading, a JSON null is
        /// skipped and the property keeps its current value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Street including street number")]
        public string Street { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ZIP code")]
        public string Zip { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of Town")]
        public string Town { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("3 Letter IOC/ISO Code for Nation. E.g. GER")]
        public string Nation { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("The national region. (In Germany Landesverbände). If possible send the national region Code, otherwise fullname")]
        public string Region { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("The national area (a sub region). (In Germany Kreise) ")]
        public string Area { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("The national political district (a sub region). (In Germany Bezirke) ")]
        public string District { get; set; }

        /// <summary>
        /// Nullable, so an address without coordinates omits both members instead of writing 0,
        /// which would be a real point on the map.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Latitude of GPS for this Address")]
        public decimal? GPS_Lat { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Longitude of GPS for this Address")]
        public decimal? GPS_Lon { get; set; }
    }
}
