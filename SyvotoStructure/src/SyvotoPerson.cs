/*
 * Plain data class for a person, serialized with Newtonsoft.Json; every property is a string, and
 * null ones are left out of the JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace SyvotoStructure
{
    public class SyvotoPerson
    {
        /// <summary>
        /// ID inside Document or Database
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database")]
        [CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// A null value omits this key entirely rather than writing null, as for every property in
        /// this class.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Firstname of Person")]
        public string Firstname { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Firstname of Person")]
        public string Lastname { get; set; }

        /// <summary>
        /// EMail of this Person
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Email Address of Person")]
        [CanBeNull]
        public string EMail { get; set; }

        /// <summary>
        /// Free-text name, held separately from the two organisation ID properties below, which may
        /// be set without it.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of Organization of Person")]
        [CanBeNull]
        public string OrganisationName { get; set; }

        /// <summary>
        /// Two organisation IDs sit side by side, so one person can carry both at once; either may
        /// be null on its own.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID of Organization of Person from Netherlands")]
        [CanBeNull]
        public string _NED_OrganisationID { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID of Organization of Person from Netherlands")]
        [CanBeNull]
        public string _GER_OrganisationID { get; set; }
    }
}
