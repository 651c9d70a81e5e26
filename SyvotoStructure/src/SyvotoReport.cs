/*
 * Holds free-text device labels for a report; null values are dropped from the serialized JSON.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace SyvotoStructure
{
    public class SyvotoReport
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name and serial of fotofinish device")]
        public string Fotofinish_Device { get; set; }

        /// <summary>
        /// Independent of the fotofinish entry; either can be set alone.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name and serial of scale")]
        public string Scale_Device { get; set; }


    }
}
